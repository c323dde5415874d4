using UnityEngine;

/// <summary>
/// The values are implicit, from TAP=0 to ENABLE=9. TAP is the default, and inserting a
/// member renumbers the ones after it.
/// </summary>
public enum ButtonEventId : int
{
    TAP,
    LONG_TAP,
    DOUBLE_TAP,
    DOWN,
    UP,
    MOVE,
    MOVE_OVER,
    POTENIAL_MOVE,
    POTENIAL_END,
    ENABLE
}
