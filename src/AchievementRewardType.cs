/// <summary>
/// Achievement reward kinds valued 0 to 6 without gaps; NONE is 0 and so the default.
/// </summary>
public enum AchievementRewardType : int
{
    NONE=0,
    COINS=1,
    GEMS=2,
    FAIRY_DRAW=3,
    OUTLOOK=4,
    TITLE=5,
    QUALITY_FAIRY_DRAW = 6
}
