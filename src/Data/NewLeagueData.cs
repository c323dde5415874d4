using System.Collections.Generic;
using System.Linq;

namespace Data
{
	/// <summary>
	/// Sent at the first login of a season: the season the player comes from and its rewards.
	/// </summary>
	public class NewLeagueData
	{
		public int fromSeason;
		public List<Reward> rewards;

		public NewLeagueData (ApiJson.GameApi.NewLeague newLeague)
		{
			fromSeason = newLeague.fromSeason;
			rewards = newLeague.rewards.Select(r => new Reward(r)).ToList();
		}

		public bool isNewPlayer { get { return fromSeason <= 0; } }
	}
}
