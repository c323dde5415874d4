/*
 * Kinds of in-race events, valued 0 to 12 without gaps; NONE is 0 and so the default value.
 */
using UnityEngine;

public enum EventPackageType : int
{
    NONE=0,
    START_RUN=1,
    JUMP=2,
    JUMP2=3,
    ONHIT_VER_TRAP=4,
    ONHIT_HOR_TRAP=5,
    ONHIT_ITEM=6,
    ITEM_GET=7,
    ITEM_FIRE=8,
    RESPAWN=9,
    EMOTION=10,
    CHARACTER_SKILL=11,
    ONHIT_SKILL=12
}
