/*
 * Names easing curves, from quadratic to quintic, sine, exponential, circular, bounce, back and
 * elastic, each with in, out and in-out forms, plus linear, spring and punch; easeInQuad is first,
 * so it is the default value.
 */
using UnityEngine;

// The method used to interpolate between the Vector3 values.
public enum EaseType{
    easeInQuad,
    easeOutQuad,
    easeInOutQuad,
    easeInCubic,
    easeOutCubic,
    easeInOutCubic,
    easeInQuart,
    easeOutQuart,
    easeInOutQuart,
    easeInQuint,
    easeOutQuint,
    easeInOutQuint,
    easeInSine,
    easeOutSine,
    easeInOutSine,
    easeInExpo,
    easeOutExpo,
    easeInOutExpo,
    easeInCirc,
    easeOutCirc,
    easeInOutCirc,
    linear,
    spring,
    easeInBounce,
    easeOutBounce,
    easeInOutBounce,
    easeInBack,
    easeOutBack,
    easeInOutBack,

    easeInElastic,
    easeOutElastic,
    easeInOutElastic,
    punch
}
