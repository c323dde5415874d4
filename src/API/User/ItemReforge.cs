/*
 * Applies a reforge id to an item and stores the user from the reply. If the item is still in the
 * user's item dictionary, it logs an analytics event with the item's type and level. onSuccess is
 * called last. Errors reach an empty handler, so nothing changes locally on failure.
 */
using System.Collections.Generic;
using System;
using static ApiJson.Response;

namespace API.User
{
    public class ItemReforge : APIBase
    {
        private Action onSuccess;
        /// <summary>
        /// Kept so the callback can look the item up in itemDataDict after the update.
        /// </summary>
        private int itemId;

        public ItemReforge(int itemId, int reforgeId, Action onSuccess)
        {
            this.onSuccess = onSuccess;

            this.itemId = itemId;
            AddParam("itemId", itemId);
            // The reforge id is only sent and is not kept, because the reply's user object carries
            // the result.
            AddParam("reforgeId", reforgeId);
        }

        protected override string GetApiPath() => "/user/item/reforge";

        protected override void OnAPICallback(string apiResult)
        {
            var apiData = new ApiResult(apiResult);
            Game.runtimeData.UpdateUser(apiData.user);

            // Looked up after UpdateUser, so the type and level come from the refreshed data. The
            // ContainsKey check stops the indexer from throwing when the item is absent; in that
            // case only the event is skipped.
            if( Game.runtimeData.user.itemDataDict.ContainsKey( itemId ) ) {
                // Uses the "Upgrade" action name, the same as ItemUpgrade, so both kinds of change
                // appear under one action in analytics.
                Game.GetActivity().SetGAEvent(GoogleAnalyticsEventCategory.ItemEvent, "Upgrade", Game.runtimeData.user.itemDataDict[itemId].type.ToString(), Game.runtimeData.user.itemDataDict[itemId].level);
            }
            onSuccess();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            // assume no exception.
        }

        public class ApiResult : JsonObject
        {
            public ApiJson.GameApi.User user;

            public ApiResult(string jsonString) : base(jsonString)
            {
            }

            public ApiResult(Dictionary<string, object> jsonObject) : base(jsonObject)
            {
            }

            public override void DeserializeFromDict(Dictionary<string, object> dict)
            {
                user = new ApiJson.GameApi.User((Dictionary<string, object>)dict["user"]);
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
