/*
 * Upgrades one item by id. It stores the user from the reply and, if the item is found, logs an
 * analytics event with the item's type and level. onSuccess is called last. Failures reach the
 * empty exception handler, so nothing changes locally.
 */
using System.Collections.Generic;
using System;
using static ApiJson.Response;

namespace API.User
{
    public class ItemUpgrade : APIBase
    {
        private Action onSuccess;
        /// <summary>
        /// Starts at 0 but is set by the constructor before any request can be made.
        /// </summary>
        private int itemId = 0;

        public ItemUpgrade(int itemId, Action onSuccess)
        {
            this.onSuccess = onSuccess;

            this.itemId = itemId;
            AddParam("itemId", itemId);
        }

        protected override string GetApiPath() => "/user/item/upgrade";

        protected override void OnAPICallback(string apiResult)
        {
            var apiData = new ApiResult(apiResult);
            // Must run before the lookup below, so the event reflects the upgraded item.
            Game.runtimeData.UpdateUser(apiData.user);

            // For example, with itemId 5 the event carries itemDataDict[5].level as stored from
            // this reply. If key 5 is absent, the event is skipped but onSuccess still runs.
            if( Game.runtimeData.user.itemDataDict.ContainsKey( itemId ) ) {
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
