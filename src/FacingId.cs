/*
 * Each value equals the number in its name (TURN_90 is 90), so casting to int gives that number;
 * TURN_0 is the default.
 */
using UnityEngine;

public enum FacingId : int
{
    TURN_0=0,
    TURN_90=90,
    TURN_180=180,
    TURN_270=270
}
