using UnityEngine;

/// <summary>
/// Swipe directions; None means no swipe and Other any other direction.
/// </summary>
public enum SwipeType {
    None,
    Left,
    Right,
    Up,
    Down,
    Other
}
