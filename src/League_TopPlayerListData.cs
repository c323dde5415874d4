/// <summary>
/// Holds one league user for the top-player list, with a width set by the caller and a fixed row
/// height of 100.
/// </summary>
public class League_TopPlayerListData : ListAreaItemData
{
	public Data.LeagueUser leagueUser;

	private float width;
	
	public League_TopPlayerListData(Data.LeagueUser leagueUser, float width)
	{
		this.leagueUser = leagueUser;
		this.width = width;
	}

	public override float GetWidth() 		{ return this.width;  }
	public override float GetHeight() 		{ return 100f; }
}
