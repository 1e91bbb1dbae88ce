using UnityEngine;

public enum Platform {
    /// <summary>
    /// Zero is left unnamed, so a default value matches no platform.
    /// </summary>
    iPhone = 1, // has to start at 1 because default value is not defined
    WebPlayer = 2,
    iPad = 3,
    iPhoneRetina = 4,
    Standalone = 5,
    Android = 6,
    FlashPlayer = 7,
    NaCl = 8,
    iPadRetina = 9,
    iPhone5 = 10,
    WP8 = 11
    , Windows8 = 12
    , iOS = 13
}
