/*
 * Loads the friend list and friend requests into Game.runtimeData and broadcasts a user-info
 * update. Request skips the network and calls onSuccess directly when the last update is recent,
 * unless a force update was asked for.
 */
using static ApiJson;
using static ApiJson.GameApi;

namespace API.Friend
{
    public class List : APIBase
    {
        private System.Action onSuccess = null;

        private bool isForceUpdate = false;

        public List(System.Action onSuccess, bool isForceUpdate = false)
        {
            this.isForceUpdate = isForceUpdate;
            this.onSuccess = onSuccess;
        }

        protected override string GetApiPath()
        {
            return "/friend/list";
        }

        protected override void OnAPICallback(string apiResult)
        {
            FriendListResult _result = new FriendListResult(apiResult);

            Game.runtimeData.UpdateFriends(_result.friends);
            Game.runtimeData.UpdateFriendRequests(_result.friendRequests);

            Game.GetActivity().BroadcastMessage("OnUserInfoUpdateBC", UnityEngine.SendMessageOptions.DontRequireReceiver);

            onSuccess();
        }

        public override void Request(bool haveWaitingDialog = true)
        {
            // A fetch happens when forced, when no update time exists yet, or when the last update
            // is more than 900 seconds (15 minutes) old. A list loaded 10 minutes ago is reused.
            if(isForceUpdate || Game.runtimeData.lastFriendListUpdateTime == null || Game.runtimeData.lastFriendListUpdateTime.GetSecondFromNow() > 900)
            {
                base.Request(haveWaitingDialog);
            }
            else
            {
                onSuccess();
            }
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            
        }
    }
}
