using UnityEngine;

/// <summary>
/// NONE is 0 and is the default. The ids run without gaps from 1 to 71 across groups: UI sounds at
/// 1 to 20, movement effects at 21 to 27, item sounds at 28 to 56, character skills at 57 to 63 and
/// egg sounds at 64 to 68, then CLEAR (no sound) and the buy sounds at 69 to 71.
/// </summary>
public enum SfxIds : int
{
    NONE=0,

    UI_TAP=1,
    UI_TAP_BACK=2,
    UI_TAP_LIGHT=3,
    UI_TAP_BLOCK=4,
    UI_ROLL=5,
    UI_OUTLOOK_WEAR=6,
    UI_OUTLOOK_UNWEAR=7,
    UI_COIN_USE=8,
    UI_GEM_USE=9,
    UI_UNBOX=10,
    UI_MATCH_MAKE=11,
    UI_MATCH_CANCEL=12,
    UI_COUNT_DOWN_321=13,
    UI_COUNT_DOWN_GO=14,
    UI_LEVEL_UP=15,
    UI_GAME_FINISH=16,
    DIALOG_POPUP=17,
    DIALOG_POPDOWN=18,
    UI_PLAYER_JOIN=19,
    EMOTION_POP=20,

    /// <summary>
    /// The movement and pickup effects continue directly from the UI sounds at 21.
    /// </summary>
    FX_JUMP_01=21,
    FX_JUMP_02=22,
    FX_LAND_01=23,
    FX_DIVE_01=24,
    FX_DIVE_02=25,
    FX_ITEMBOX_GET=26,
    FX_GEM_GET=27,

    ITEM_MAGICARROW_HIT=28,
    ITEM_MAGICARROW_FIRE=29,
    ITEM_AXE_HIT=30,
    ITEM_AXE_FLY=31,
    ITEM_SHIELD_ACTIVE=32,
    ITEM_SHIELD_BLOCK=33,
    ITEM_BOOTS_SPEEDUP=34,
    ITEM_FIRESPITTER_FIRE=35,
    ITEM_FIRESPITTER_HIT=36,
    ITEM_LIGHTEN_FIRE=37,
    ITEM_LIGHTEN_HIT=38,
    ITEM_LIGHTEN_LOAD=39,
    ITEM_FLOWER_GROWTH=40,
    ITEM_FLOWER_BACK=41,
    ITEM_FLOWER_HIT=42,
    ITEM_FLOWER_FIRE=43,
    ITEM_FLOWER_LANDED=44,
    ITEM_BOMB_BOMB=45,
    ITEM_BOMB_FIRE=46,
    ITEM_OCTOPUS_FIRE=47,
    ITEM_OCTOPUS_RECEIVE=48,
    ITEM_OCTOPUS_SPLASH=49,
    ITEM_ROCKET_FLY=50,
    ITEM_ROCKET_BOMB=51,
    ITEM_ROCKET_LAUNCH=52,
    ITEM_ROCKET_SIGNAL=53,
    ITEM_FINALMISSILE_FLY=54,
    ITEM_FINALMISSILE_BOMB=55,
    ITEM_FINALMISSILE_LAUNCH=56,

    /// <summary>
    /// The skill sounds follow the items at 57. PAGO's sounds use 62 and 63, so the egg sounds
    /// start at 64.
    /// </summary>
    SKILL_DESMOND_ACTIVE=57,
    SKILL_DESMOND_HIT=58,
    SKILL_KAPU_ACTIVE=59,
    SKILL_KAPU_CLOUD=60,
    SKILL_LIZ_ACTIVE=61,
	SKILL_PAGO_ACTIVE = 62,
	SKILL_PAGO_RUNNING = 63,


    /// <summary>
    /// The egg sounds come after the skills. A new sound should take the next free number, 72, so
    /// that existing ids keep their meaning.
    /// </summary>
    UI_EGG_DRAW=64,
    UI_EGG_GROUND=65,
    UI_EGG_OPEN=66,
    UI_EGG_RAISE=67,
    UI_EGG_SHAKE=68,
    CLEAR=69,
    UI_BUY_COIN=70,
    UI_BUY_DIAMOND=71
}
