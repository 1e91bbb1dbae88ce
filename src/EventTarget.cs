/*
 * Chooses between the object itself and its parent; Self is the default value.
 */
using UnityEngine;
using System;

[System.Serializable]
public enum EventTarget{
    Self,Parent
}
