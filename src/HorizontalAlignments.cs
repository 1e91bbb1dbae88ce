using UnityEngine;

/// <summary>
/// Horizontal placement options: left, right or center.
/// </summary>
public enum HorizontalAlignments
{
    Left,
    Right,
    Center,
} // end public enum HorizontalAlignments
