/// <summary>
/// Social view modes valued 0 to 6 without gaps; NONE is 0 and the default.
/// </summary>
public enum SocialViewMode : int
{
	NONE=0,
	FRIENDS=1,
	FACEBOOK_FRIENDS=2,
	SEARCH_FRIEND=3,
	FRIEND_REQUEST=4,
	RENAME=5,
    REDEEM=6
}
