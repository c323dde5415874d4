/// <summary>
/// Outlook slots valued 0 to 3 with NONE declared last at 4 rather than 0, so the default value is
/// UPPER.
/// </summary>
public enum OutlookPosition : int
{
    UPPER=0,
    LOWER=1,
    EFFECT=2,
	ACCESSORIE=3,
	NONE=4,
}
