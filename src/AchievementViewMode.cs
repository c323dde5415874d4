/// <summary>
/// Achievement view modes valued 0 to 3 without gaps; NONE is 0, the default value.
/// </summary>
public enum AchievementViewMode : int
{
	NONE=0,
	OVERVIEW=1,
	BASIC=2,
	SPECIAL=3
}
