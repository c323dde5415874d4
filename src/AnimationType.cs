/*
 * Three animation kinds valued 1 to 3; no member is 0, so a default value names none of them.
 */
using UnityEngine;

public enum AnimationType : int
{
    NORMAL = 1,
    RUN=2,
    IN_GAME=3
}
