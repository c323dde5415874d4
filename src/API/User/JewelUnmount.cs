/*
 * Unmounts a jewel in one of two ways, chosen by useGem. With gems, the jewel stays in the
 * inventory with no outlook. Without gems, it is removed from both local jewel dictionaries. In
 * both cases, the reply's gemsAdd goes to the user's GEM value before onSuccess.
 */
using System.Collections.Generic;
using System;
using static ApiJson.Response;
using Data;

namespace API.User
{
    public class JewelUnmount : APIBase
    {
        private Action onSuccess;
        private UserJewel userJewel;
        /// <summary>
        /// Kept because the callback must follow the same branch as the request that was sent.
        /// </summary>
        private bool useGem;

        public JewelUnmount(UserJewel userJewel, bool useGem, Action onSuccess)
        {
            this.onSuccess = onSuccess;
            this.userJewel = userJewel;
            this.useGem = useGem;
            AddParam("useGem", this.useGem );
            AddParam("jewelUid", userJewel.jewelUid);
        }

        protected override string GetApiPath() => "/user/jewel/unmount";

        protected override void OnAPICallback(string apiResult)
        {
            var apiData = new ApiResult(apiResult);
            if( useGem ) {
                // The jewel is kept and its mounted outlook id is set to 0. The indexer throws if
                // the jewel is missing, before the gem update and the callback.
                Game.runtimeData.user.apiJewelsDict[userJewel.jewelUid].mountedOutlookId = 0;
            }
            else {
                // Dictionary.Remove returns false rather than throwing for a missing key, so these
                // two calls need no ContainsKey guard.
                Game.runtimeData.user.apiJewelsDict.Remove( userJewel.jewelUid );
                Game.runtimeData.user.userJewelsDict.Remove( userJewel.jewelUid );
            }

            // Applied in both branches with the GEM type, using gemsAdd as read from the reply.
            Game.runtimeData.user.UpdateValue( Data.User.UpdateType.GEM, apiData.gemsAdd );
            onSuccess();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            // assume no exception.
        }

        public class ApiResult : JsonObject
        {
            public int gemsAdd;

            public ApiResult(string jsonString) : base(jsonString)
            {
            }

            public ApiResult(Dictionary<string, object> jsonObject) : base(jsonObject)
            {
            }

            public override void DeserializeFromDict(Dictionary<string, object> dict)
            {
                // 0 is given as the default value for this key.
                TryGetInt("gemsAdd", out gemsAdd, 0);
            }

            public override Dictionary<string, object> SerializeToDict()
            {
                return new Dictionary<string, object>
                {
                };
            }
        }
    }
}
