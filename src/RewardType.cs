/// <summary>
/// Reward kinds valued 0 to 5 with NONE at -1, so the default value 0 is GEMS, not NONE.
/// </summary>
public enum RewardType : int
{
    NONE=-1,
    GEMS=0,
    COINS=1,
    OUTLOOK=2,
    FAIRY=3,
    QUALITY_EGG=4,
    FAIRY_EGG=5
	
}
