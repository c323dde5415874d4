/*
 * Music track ids valued 0 to 5 without gaps; NONE is 0 and the default value.
 */
using UnityEngine;

public enum BgmIds : int
{
    NONE=0,
    MAIN_THEME=1,
    BATTLE_INTRO=2,
    BATTLE_LOOP=3,
    SHOPPING=4,
    MATCH_MAKING=5

}
