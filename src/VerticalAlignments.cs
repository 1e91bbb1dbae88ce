using UnityEngine;

/// <summary>
/// Vertical placement options: top, bottom or center.
/// </summary>
public enum VerticalAlignments
{
    Top,
    Bottom,
    Center,
}
