/// <summary>
/// Two collection kinds valued 1 and 2; no member is 0, so a default value matches neither.
/// </summary>
public enum AchievementCollectionType : int
{
	NORMAL=1,
	SPECIAL=2
}
