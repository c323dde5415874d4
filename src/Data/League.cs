using System.Collections.Generic;
using System.Linq;

namespace Data
{
	/// <summary>
	/// The current season: its end, tier rewards, the player's group and the top players. The lists
	/// come from /league/refresh and are refetched after a minute.
	/// </summary>
	public class League
	{
		public int currentSeason;
		public ITime seasonEndTime = new ITime(0);
		public ITime leagueDataRefreshTime;
		public bool isForceUpdateNeed;
		public NewLeagueData newLeagueData;
		public Reward rewardWood, rewardBronze, rewardSliver, rewardGold, rewardPlatinum, rewardDiamond, rewardElite;
		public List<LeagueUser> groupPlayers = new List<LeagueUser>();
		public List<LeagueUser> topPlayers = new List<LeagueUser>();

		public bool haveNewLeagueData { get { return newLeagueData != null; } }

		/// <summary>
		/// The season being shown, which stays the same after it has ended.
		/// </summary>
		public int fixedCurrentSeason { get { return currentSeason; } }

		public void UpdateFromLogin (API.User.Login.UserLoginResult loginResult)
		{
			UpdateSetting(loginResult.leagueSetting);
		}

		public void UpdateFromApi (API.League.Refresh.LeagueRefreshResult refreshResult)
		{
			UpdateSetting(refreshResult.leagueSetting);
			groupPlayers = refreshResult.myLeagues.Select(u => new LeagueUser(u, currentSeason)).ToList();
			topPlayers = refreshResult.topPlayers.Select(u => new LeagueUser(u, currentSeason)).ToList();
			leagueDataRefreshTime = new ITime();
			leagueDataRefreshTime.AddSecond(60);
		}

		void UpdateSetting (ApiJson.GameApi.LeagueSetting setting)
		{
			currentSeason = setting.season;
			seasonEndTime = new ITime(setting.seasonEndTime);
			rewardWood = ToReward(setting.rewardWood);
			rewardBronze = ToReward(setting.rewardBronze);
			rewardSliver = ToReward(setting.rewardSliver);
			rewardGold = ToReward(setting.rewardGold);
			rewardPlatinum = ToReward(setting.rewardPlatinum);
			rewardDiamond = ToReward(setting.rewardDiamond);
			rewardElite = ToReward(setting.rewardElite);
		}

		static Reward ToReward (ApiJson.GameApi.Reward json)
		{
			return json != null ? new Reward(json) : null;
		}
	}
}
