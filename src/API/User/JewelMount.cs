/*
 * Mounts a jewel on an outlook. On success, it writes the outlook id into the stored jewel entry
 * without reading the reply body.
 */
using System;
using static ApiJson.Response;
using Data;

namespace API.User
{
    public class JewelMount : APIBase
    {
        private Action onSuccess;
        private UserJewel userJewel;
        /// <summary>
        /// Kept so the callback can apply the same outlook id that was sent.
        /// </summary>
        private int targetOutlookId;

        public JewelMount(UserJewel userJewel, int targetOutlookId, Action onSuccess)
        {
            this.onSuccess = onSuccess;
            this.userJewel = userJewel;
            this.targetOutlookId = targetOutlookId;
            AddParam("jewelUid", userJewel.jewelUid);
            AddParam("outlookId", targetOutlookId);
        }

        protected override string GetApiPath() => "/user/jewel/mount";

        protected override void OnAPICallback(string apiResult)
        {
            // Local state is set from the request values. The indexer throws if jewelUid is not in
            // apiJewelsDict, and onSuccess then does not run.
            Game.runtimeData.user.apiJewelsDict[userJewel.jewelUid].mountedOutlookId = targetOutlookId;
            onSuccess();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            // assume no exception.
        }
    }
}
