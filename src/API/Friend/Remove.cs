using static ApiJson;
using static ApiJson.GameApi;

namespace API.Friend
{
    /// <summary>
    /// Removes a friend by search key. On success it also drops that friend from ownedFriends,
    /// broadcasts a user-info update and calls onSuccess. Errors are ignored.
    /// </summary>
    public class Remove : APIBase
    {
        private System.Action onSuccess = null;
        private Data.BaseUser target = null;

        public Remove(Data.BaseUser baseUser, System.Action onSuccess)
        {
            this.onSuccess = onSuccess;
            target = baseUser;

            this.AddParam("searchKey", baseUser.searchKey);
        }

        protected override string GetApiPath()
        {
            return "/friend/remove";
        }

        protected override void OnAPICallback(string apiResult)
        {
            // The key is checked first, so removing a friend who is no longer cached does nothing.
            if(Game.runtimeData.ownedFriends.ContainsKey(target.searchKey))
            {
                Game.runtimeData.ownedFriends.Remove(target.searchKey);
            }

            // The broadcast is sent even when the friend was not in the local dictionary.
            Game.GetActivity().BroadcastMessage("OnUserInfoUpdateBC", UnityEngine.SendMessageOptions.DontRequireReceiver);

            onSuccess();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            
        }
    }
}
