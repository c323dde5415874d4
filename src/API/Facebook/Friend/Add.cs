/*
 * Adds a Facebook user as a friend. Request refuses locally, without a network call, when the
 * target is the player's own account or the friend list is already full. A successful response is
 * turned into a Data.Friend, stored in ownedFriends under its search key, and broadcast as a
 * user-info update before onSuccess receives the target and the new friend. Server error codes map
 * to the same refusals, plus "target not set up" and "target's list full".
 */
using System.Collections.Generic;
using static ApiJson;
using static ApiJson.GameApi;

namespace API.Facebook.Friend
{
    public class Add : APIBase
    {
        private System.Action<Data.FacebookUser, Data.Friend> onSuccess = null;
        private System.Action onAddMySelf = null;
        private System.Action onTargetNotSetup = null;
        private System.Action onFriendListFull = null;
        private System.Action onTargetFriendListFull = null;

        private Data.FacebookUser targetFacebookUser = null;

        public Add(Data.FacebookUser facebookUser, System.Action<Data.FacebookUser, Data.Friend> onSuccess, System.Action onTargetNotSetup, System.Action onAddMySelf, System.Action onFriendListFull, System.Action onTargetFriendListFull)
        {
            this.onSuccess = onSuccess;
            this.onTargetNotSetup = onTargetNotSetup;
            this.onAddMySelf = onAddMySelf;
            this.onFriendListFull = onFriendListFull;
            this.onTargetFriendListFull = onTargetFriendListFull;

            targetFacebookUser = facebookUser;

            AddParam("facebookId", facebookUser.facebookUid);
        }

        protected override string GetApiPath()
        {
            return "/facebook/friend/add";
        }

        protected override void OnAPICallback(string apiResult)
        {
            Dictionary<string, object> jsonDict = (Dictionary<string, object>)MiniJSON.Json.Deserialize(apiResult);

            // The "friend" entry is read as a JSON array, not an object, and SimpleUser is built
            // from that list.
            SimpleUser simpleUser = new SimpleUser((List<object>)jsonDict["friend"]);

            Data.Friend friend = new Data.Friend(simpleUser);

            // The add is skipped when the search key already exists, so a repeated success does
            // not throw on a duplicate key.
            if (!Game.runtimeData.ownedFriends.ContainsKey(friend.searchKey))
            {
                Game.runtimeData.ownedFriends.Add(friend.searchKey, friend);
            }

            Game.GetActivity().BroadcastMessage("OnUserInfoUpdateBC", UnityEngine.SendMessageOptions.DontRequireReceiver);

            onSuccess(targetFacebookUser, friend);
        }

        public override void Request(bool haveWaitingDialog)
        {
            // Compares Facebook uids against the player's own account before anything is sent.
            if(targetFacebookUser.facebookUid == Game.runtimeData.user.facebook.facebookUid)
            {
                onAddMySelf();
                return;
            }

            if (Game.runtimeData.isFriendListFull)
            {
                onFriendListFull();
                return;
            }

            base.Request(haveWaitingDialog);
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            // Code 6 means adding yourself, 9 means the target is not set up, 12 means your list
            // is full and 13 means the target's list is full. Other codes call nothing.
            if (errorCode == 6)
            {
                onAddMySelf();
            }

            if(errorCode == 9)
            {
                onTargetNotSetup();
            }

            if(errorCode == 12)
            {
                onFriendListFull();
            }

            if(errorCode == 13)
            {
                onTargetFriendListFull();
            }
        }
    }
}
