/// <summary>
/// Screen ids valued 0 to 5 without gaps; LANDING is 0 and so the default value.
/// </summary>
public enum GoogleAnalyticsScreen : int
{
    LANDING=0,
    MENU=1,
    BATTLE=2,
    PRIVATE_ROOM=3,
	RESULT=4,
	LOBBY=5
}
