namespace Data
{
	/// <summary>
	/// A player in a league list.
	/// </summary>
	public class LeagueUser
	{
		public string name;
		public int groupLifting;
		public Rank rank;
		public FacebookUser facebook;
		ApiJson.GameApi.LeagueUser json;

		public LeagueUser (ApiJson.GameApi.LeagueUser json, int season)
		{
			this.json = json;
			name = json.name;
			groupLifting = json.groupLifting;
			// Built from the list's season. A league row carries no group or promotion series.
			rank = new Rank(season, json.currentPoint, json.peakPoint);
			// The league row carries no Facebook name.
			facebook = new FacebookUser(json.facebookUid, string.Empty);
		}

		public GameSearchKey searchKeyObject { get { return new GameSearchKey(json.searchKey); } }

		public GameLevel gameLevel { get { return new GameLevel(json.exp); } }

		public bool isMe { get { return Game.runtimeData.user != null && Game.runtimeData.user.searchKey == json.searchKey; } }

		/// <summary>
		/// Same rule as BaseUser.isElite.
		/// </summary>
		public bool isElite { get { return json.eliteSeason > 0 && json.eliteSeason >= Game.runtimeData.leagueData.currentSeason - 1; } }
	}
}
