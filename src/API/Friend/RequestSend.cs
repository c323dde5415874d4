/*
 * Sends a friend invitation to another player. If the target is already in ownedFriends, it skips
 * the server call and reports onAlreadyFriend instead. After a successful call, the target's
 * searchKey is recorded in sentfriendRequestIds, OnUserInfoUpdateBC is broadcast and IdleHandler
 * is notified, all before onSuccess runs.
 */
using static ApiJson.GameApi;
using Data;
using System;
using UnityEngine;

namespace API.Friend
{
    /// <summary>
    ///		玩家發送好友邀請
    /// </summary>
    public class RequestSend : APIBase
    {
        private Data.BaseUser targetFriend;
        private Action onSuccess = null;
        private Action onAlreadyFriend= null;

        public RequestSend(Data.BaseUser baseUser, Action onSuccess, Action onAlreadyFriend)
        {
            this.onSuccess = onSuccess;
            this.targetFriend = baseUser;
            this.onAlreadyFriend = onAlreadyFriend;
            this.AddParam("searchKey", baseUser.searchKey);
        }

        protected override string GetApiPath() { return "/friend/request/send"; }

        public override void Request(bool haveWaitingDialog)
        {
            // 本地登入了解是否為好友狀態
            if (Game.runtimeData.ownedFriends.ContainsKey(targetFriend.searchKey))
            {
                onAlreadyFriend();
            }
            else
                base.Request(haveWaitingDialog);
        }

        protected override void OnAPICallback(string apiResult)
        {
            // The Contains check keeps the list of sent requests free of duplicates when the same
            // player is invited again.
            if (!Game.runtimeData.sentfriendRequestIds.Contains(targetFriend.searchKey))
                Game.runtimeData.sentfriendRequestIds.Add(targetFriend.searchKey);

            Game.GetActivity().BroadcastMessage("OnUserInfoUpdateBC", SendMessageOptions.DontRequireReceiver);

            IdleHandler.instance.SendFriendInvitation(targetFriend);

            onSuccess();
        }

        /// <summary>
        /// Server errors call no callback, so neither onSuccess nor onAlreadyFriend runs.
        /// </summary>
        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        }
    }
}
