/*
 * Chooses between the loop and pingPong modes; loop is first, so it is the default value.
 */
using UnityEngine;

public enum LoopType{
    loop,
    pingPong
}
