/*
 * Names screen aspect ratios; AspectOthers is zero, so it is the default value of the enum.
 */
using UnityEngine;

public enum AspectRatio
{
    Aspect4by3 = 43,
    Aspect5by4 = 54,
    Aspect5by3 = 53,
    Aspect16by9 = 169,
    Aspect16by10 = 1610,
    Aspect3by2 = 32,
    AspectCustom1024x600 = 1024600,
    AspectCustom800x480 = 800480,
    AspectOthers = 0,
}
