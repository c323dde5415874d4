/*
 * Item kinds valued 1 to 11 without gaps with NONE at 0, plus Receipt set apart at 1001, far
 * outside that range.
 */
using UnityEngine;

public enum ItemType : int
{
    NONE=0,
    FinalMissile=1,
    MagicArrow=2,
    Rocket=3,
    FireSpitter=4,
    Lightning=5,
    BattleAxe=6,
    BootsOfAcceleration=7,
    Octopus=8,
    Bomb=9,
    Shield=10,
    ManEatingFlower=11,
    Receipt=1001
}
