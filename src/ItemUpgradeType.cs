/// <summary>
/// Two upgrade kinds valued 1 and 2; no member is 0, the default value.
/// </summary>
public enum ItemUpgradeType : int
{
	POWER=1,
	DURATION=2
}
