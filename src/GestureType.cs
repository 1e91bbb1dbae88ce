/*
 * Lists gesture kinds such as tap, drag, swipe, pinch and twist; Tap is the default value.
 */
using UnityEngine;

public enum GestureType {
    Tap,Drag,Swipe,None,LongTap,Pinch,Twist,Cancel,Acquisition
}
