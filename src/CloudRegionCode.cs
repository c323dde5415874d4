using System;

/// <summary>
/// A region is a geographic location, hosted by Photon. PUN uses a specific region or a "best" one.
/// </summary>
public enum CloudRegionCode
{
    /// <summary>
    /// eu to jp take 0 to 3 implicitly. au is set to 5 and none to 4, so the numeric order differs
    /// from the declaration order.
    /// </summary>
    eu,
    us,
    asia,
    jp,
    au=5,
    none=4
}

/// <summary>
/// Flags for easier composition of multiple cloud regions than in CloudRegionCode.
/// </summary>
[Flags]
public enum CloudRegionFlag
{
    /// <summary>
    /// Each region is its own bit, so regions combine with |. For example, eu|jp is 9.
    /// </summary>
    eu=1,
    us=2,
    asia=4,
    jp=8,
    au=16,
}
