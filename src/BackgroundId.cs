/*
 * Background ids valued 0 to 5 without gaps; NONE is 0 and so the default.
 */
using UnityEngine;

public enum BackgroundId : int
{
    NONE=0,
    MAIN_THEME_BRIGHT=1,
    MAIN_THEME_DARK=2,
    LANDING=3,
    THEME01=4,
    THEME02=5
}
