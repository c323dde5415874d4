/// <summary>
/// League view modes valued 0 to 4 without gaps; NONE is 0 and the default.
/// </summary>
public enum LeagueViewMode : int
{
	NONE=0,
	OVERVIEW=1,
	MY_LEAGUE=2,
	TOP_PLAYERS=3,
	FREINDS_LEAGUE=4
}
