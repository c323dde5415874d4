/*
 * Accepts or rejects a pending friend invitation through the server and mirrors the outcome in
 * Game.runtimeData. RequestAccept checks locally whether its own friend list is full and calls the
 * server only if it is not. On success it adds the returned friend to ownedFriends, drops the
 * matching entry from friendRequests, broadcasts OnUserInfoUpdateBC and notifies IdleHandler.
 * RequestReject only removes the request and broadcasts. In both, the runtime data is changed
 * before the broadcast so that listeners read the new state.
 */
using static ApiJson.GameApi;
using Data;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace API.Friend
{
	/// <summary>
	///		玩家接受好友邀請
	/// </summary>
	public class RequestAccept : APIBase
	{
		private Action<Data.Friend> onSuccess = null;
		private Action onFriendListFull = null;			///< 自己的好友清單已滿
		private Action onTargetFriendListFull = null;	///< (被申請方)的好友清單已滿

		public RequestAccept(Data.BaseUser friend, Action<Data.Friend> onSuccess, Action onFriendListFull, Action onTargetFriendListFull)
		{
			this.onSuccess = onSuccess;
			this.onFriendListFull = onFriendListFull;
			this.onTargetFriendListFull = onTargetFriendListFull;

			// The server identifies the invitation only by the sender's searchKey.
			this.AddParam("searchKey", friend.searchKey);
		}

		protected override string GetApiPath() { return "/friend/request/accept"; }

		protected override void OnAPICallback(string apiResult)
		{
			Dictionary<string, object> result = (Dictionary<string, object>)MiniJSON.Json.Deserialize(apiResult);
			// The server returns the new friend as a JSON array, so it is wrapped as a list-based
			// SimpleUser rather than read from a dictionary.
			ApiJson.GameApi.SimpleUser simpleUser = new ApiJson.GameApi.SimpleUser((List<object>)result["friend"]);
			Data.Friend friend = new Data.Friend(simpleUser);

			// The key comes from the server's friend record, not from the constructor argument.
			// The ContainsKey guard stops a repeated accept from adding the same key twice.
			if (!Game.runtimeData.ownedFriends.ContainsKey(friend.searchKey))
				Game.runtimeData.ownedFriends.Add(friend.searchKey, friend);

			if (Game.runtimeData.friendRequests.ContainsKey(friend.searchKey))
				Game.runtimeData.friendRequests.Remove(friend.searchKey);

			Game.GetActivity().BroadcastMessage("OnUserInfoUpdateBC", SendMessageOptions.DontRequireReceiver);

			IdleHandler.instance.AcceptFriendInvitation(friend);

			onSuccess(friend);
		}

		/// <summary>
		///		本地快速包含好友清單已滿的情況
		/// </summary>
		public override void Request(bool haveWaitingDialog)
		{
			// A list that is already full locally reports onFriendListFull with no network call.
			// Otherwise the server can still answer OWN_FRIENDS_IS_FULL, which is handled below.
			if (Game.runtimeData.isFriendListFull)
			{
				onFriendListFull();
			}
			else
				base.Request(haveWaitingDialog);
		}

		protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
		{
			switch((Common.ErrorCode)errorCode){
				case Common.ErrorCode.OWN_FRIENDS_IS_FULL:	// 好友邀請的自方有錯誤
					onFriendListFull();
					break;
				case Common.ErrorCode.TAEGET_FRIENDS_IS_FULL:	// 好友邀請的對方有錯誤
					onTargetFriendListFull();
					break;
				// Any other error code invokes none of the three callbacks.
				default:
					break;
			}
		}
	}

	/// <summary>
	///		拒絕好友邀請
	/// </summary>
	public class RequestReject : APIBase
	{
		private Action onSuccess = null;

		private Data.BaseUser targetFriend;
		public RequestReject(Data.BaseUser friend, Action onSuccess)
		{
			this.onSuccess = onSuccess;
			this.targetFriend = friend;

			this.AddParam("searchKey", friend.searchKey);
		}

		protected override string GetApiPath() { return "/friend/request/reject"; }

		protected override void OnAPICallback(string apiResult)
		{
			// This uses the key passed to the constructor, because the reject response is never
			// parsed.
			if (Game.runtimeData.friendRequests.ContainsKey(targetFriend.searchKey))
				Game.runtimeData.friendRequests.Remove(targetFriend.searchKey);

			Game.GetActivity().BroadcastMessage("OnUserInfoUpdateBC", SendMessageOptions.DontRequireReceiver);

			onSuccess();
		}

		protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
		{
		}
	}
}
