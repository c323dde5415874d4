/*
 * Stores game tuning values as a Unity ScriptableObject asset, so they can be edited in the
 * Inspector, where each Header attribute starts a labelled group of the fields after it.
 */
using UnityEngine;

public class ConfigData : ScriptableObject
{
    [Header ("General")]
    public int httpTimeOut;
    //knock down
    public float knockDownStartSpeed;
    public float knockDownSpeedDeline;
    //knock back
    public float knockBackStartSpeed;
    public float knockBackUpForce;
    public float knockBackSpeedDeline;
    //stuff
    public float trapImmunityTime;

    //drink item
    public float baseSlowAndFastDuration;
    public float baseKnockDownDuration;
    public float baseKnockBackDuration;
    public float baseDiveDuration;

    // lost item cost
    public float mpFromGem;
    public float mpFromDiamond;

    [Header ("player config")]
    public float playerConstantGravity;

    /// <summary>
    /// Jump 1 and jump 2 each pair an upward force with their own gravity value, separate from
    /// playerConstantGravity.
    /// </summary>
    public float playerJump1Upforce;
    public float playerJump1Gravity;

    public float playerJump2Upforce;
    public float playerJump2Gravity;

    [Header ("Udon config")]
    public float playerItemReadyTime;

    public int maxInvitation;

    [Header ("Jewel Reward")]
    public JewelConfig jewelConfig;
    public float gemPerSecond;
}
