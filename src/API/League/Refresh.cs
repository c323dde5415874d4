/*
 * Loads league data from the server into Game.runtimeData.leagueData, but only when the local copy
 * is stale. Request calls the server if there is no refresh time yet, the refresh time has
 * expired, or isForceUpdateNeed is set. Otherwise onSuccess runs at once with the data already
 * held. The nested LeagueRefreshResult parses the response into the league setting plus two arrays
 * of league users, and UpdateFromApi applies them.
 */
using static ApiJson.GameApi;
using System;
using System.Collections.Generic;

namespace API.League
{
	/// <summary>
	///		刷新聯賽資料
	/// </summary>
	public class Refresh : APIBase
	{
		private Action onSuccess = null;

		/// <summary>
		///		構造
		/// </summary>
		/// <param name="onSuccess">獲得成功</param>
		public Refresh(Action onSuccess)
		{
			this.onSuccess = onSuccess;
		}

		protected override string GetApiPath() { return "/league/refresh"; }

		protected override void OnAPICallback(string apiResult)
		{
			LeagueRefreshResult lrefreshRes = new LeagueRefreshResult(apiResult);
			Game.runtimeData.leagueData.UpdateFromApi(lrefreshRes);
			// Clearing the force flag after the update lets later Requests use the local data
			// until the refresh time expires.
			Game.runtimeData.leagueData.isForceUpdateNeed = false;
			// onSuccess is called with no arguments; callers read the refreshed values from
			// leagueData.
			onSuccess();
		}

		public override void Request(bool haveWaitingDialog)
		{
			if (Game.runtimeData.leagueData.leagueDataRefreshTime == null ||
				Game.runtimeData.leagueData.leagueDataRefreshTime.isExpired ||
				Game.runtimeData.leagueData.isForceUpdateNeed)
				base.Request(haveWaitingDialog);
			else
				onSuccess();
		}

		protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
		{
		}

		public class LeagueRefreshResult : JsonObject
		{
			public LeagueSetting leagueSetting;
			public LeagueUser[] myLeagues;
			public LeagueUser[] topPlayers;

			public LeagueRefreshResult(string jsonString) : base(jsonString)
			{
			}
			public LeagueRefreshResult(Dictionary<string, object> jsonObject) : base(jsonObject)
			{
			}

			public override void DeserializeFromDict(Dictionary<string, object> dict)
			{
				// The leagueSetting key is read by indexer, so the response must contain it.
				leagueSetting = new LeagueSetting((Dictionary<string, object>)dict["leagueSetting"]);

				List<LeagueUser> tempLeagueUsers = new List<LeagueUser>();
				// Each entry arrives as a JSON array and is built into a LeagueUser. A new list is
				// created for topPlayers so the two arrays do not share entries.
				TryGetObjectList("myLeagues").ForEach(o => { tempLeagueUsers.Add(new LeagueUser((List<object>)o)); });
				myLeagues = tempLeagueUsers.ToArray();
				tempLeagueUsers = new List<LeagueUser>();
				TryGetObjectList("topPlayers").ForEach(o => { tempLeagueUsers.Add(new LeagueUser((List<object>)o)); });
				topPlayers = tempLeagueUsers.ToArray();
			}

			public override Dictionary<string, object> SerializeToDict()
			{
				return new Dictionary<string, object>();
			}
		}
	}
}
