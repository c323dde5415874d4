/*
 * Looks up a player by search key, answering from Game.runtimeData.cachedBaseUsers when it can and
 * asking the server otherwise. Request tries four things in order: the cache, a match with the
 * user's own key, the key's isValid flag, and only then the network. A successful server answer is
 * stored in the cache, so a later search for the same key needs no call. Server errors for an
 * unknown user or a self search reach the same callbacks as the local checks.
 */
using static ApiJson.GameApi;
using Data;
using System;
using System.Collections.Generic;

namespace API.Friend
{
	using BaseUser = Data.BaseUser;
	/// <summary>
	///		玩家搜尋
	/// </summary>
	public class Search : APIBase
	{
		private Action<BaseUser> onSuccess = null;
		private Action onUserNotExist = null;
		private Action onResultYourself = null;
		
		private GameSearchKey searchKey;

		/// <summary>
		///		建構
		/// </summary>
		/// <param name="searchKey">玩家搜尋碼</param>
		/// <param name="onSuccess">傳回的玩家資訊</param>
		/// <param name="onUserNotExist">查無玩家的回呼</param>
		/// <param name="onResultYourself">搜尋結果為自己的回呼</param>
		public Search(GameSearchKey searchKey, Action<BaseUser> onSuccess, Action onUserNotExist, Action onResultYourself)
		{
			this.onSuccess = onSuccess;
			this.onUserNotExist = onUserNotExist;
			this.onResultYourself = onResultYourself;

			this.searchKey = searchKey;
			this.AddParam("searchKey", searchKey.key.ToString());
		}

		protected override string GetApiPath() { return "/friend/search"; }

		protected override void OnAPICallback(string apiResult)
		{
			Dictionary<string, object> result = (Dictionary<string, object>)MiniJSON.Json.Deserialize(apiResult);
			// The server sends the player as a JSON object, which is parsed as
			// ApiJson.GameApi.Friend and then turned into a Data.Friend.
			ApiJson.GameApi.Friend friend = new ApiJson.GameApi.Friend((Dictionary<string, object>)result["friend"]);

			Data.Friend searchUser = new Data.Friend(friend);
			// 緩存搜尋的玩家結果
			Game.runtimeData.cachedBaseUsers.Add(searchUser.searchKey, searchUser);

			onSuccess(searchUser);
		}

		/// <summary>
		///		緩存檢查玩家是否有緩存過搜尋結果
		/// </summary>
		public override void Request(bool haveWaitingDialog)
		{
			// Because the cache is tried first, a cached key never reaches the self or validity
			// checks.
			if (Game.runtimeData.cachedBaseUsers.ContainsKey(searchKey.key))
			{
				onSuccess(Game.runtimeData.cachedBaseUsers[searchKey.key]);
			}
			else if (searchKey.key == Game.runtimeData.user.searchKey)
			{
				onResultYourself();
			}
			else if(searchKey.isValid)
			{
				base.Request(haveWaitingDialog);
			}
			else
			{
				// An invalid key is reported as a missing user without contacting the server.
				onUserNotExist();
			}
		}

		protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
		{
			switch ((Common.ErrorCode)errorCode)
			{
				case Common.ErrorCode.FRIEND_SEARCH_USER_NOT_EXIST:
					onUserNotExist();
					break;
				case Common.ErrorCode.FRIEND_CAN_NOT_SEARCH_SELF:
					onResultYourself();
					break;
				// Other error codes reach no callback.
				default:	// 未預期的錯誤
					break;
			}
		}
	}
}
