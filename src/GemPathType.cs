/*
 * Gem path shapes with implicit values 0 to 4 in declaration order, so HORIZONTAL is the default
 * and inserting a member renumbers those after it.
 */
using UnityEngine;

public enum GemPathType : int
{
    HORIZONTAL, // -
    VERTICAL, // |
    SLOPE_UP, // ^
    SLOPE_DOWN, // \
    FREE_FALL, // /
}
