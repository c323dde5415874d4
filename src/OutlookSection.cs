/// <summary>
/// Two sections, UPPER at 0 and LOWER at 1, the same values as the first two members of
/// OutlookPosition.
/// </summary>
public enum OutlookSection : int
{
	UPPER=0,
	LOWER=1
}
