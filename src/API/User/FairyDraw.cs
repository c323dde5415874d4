/*
 * Draws a fairy for an egg type. The reply carries the updated user and a "drawedFairies" object.
 * The user is stored first, and then onSuccess receives the drawn fairy id and quantity. Errors
 * are ignored, and the callback does not run for them.
 */
using System.Collections.Generic;
using System;
using static ApiJson.Response;

namespace API.User
{
    public class FairyDraw : APIBase
    {
        /// <summary>
        /// Called as (fairyId, drawQuantity), both taken from the parsed fairyBox.
        /// </summary>
        private Action<int, int> onSuccess;

        public FairyDraw(int eggType, Action<int, int> onSuccess)
        {
            this.onSuccess = onSuccess;
            AddParam("eggType", eggType);
        }

        protected override string GetApiPath() => "/user/fairy/draw";

        protected override void OnAPICallback(string apiResult)
        {
            var apiData = new ApiResult(apiResult);
            // Stored before the callback, so the receiver of the drawn fairy already sees the user
            // state from the same reply.
            Game.runtimeData.UpdateUser(apiData.user);
            onSuccess(apiData.fairyBox.fairyId, apiData.fairyBox.drawQuantity);
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            // assume no exception.
        }

        public class ApiResult : JsonObject
        {
            public ApiJson.GameApi.User user;
            public ApiJson.GameApi.FairyBox fairyBox;

            public ApiResult(string jsonString) : base(jsonString)
            {
            }

            public ApiResult(Dictionary<string, object> jsonObject) : base(jsonObject)
            {
            }

            public override void DeserializeFromDict(Dictionary<string, object> dict)
            {
                user = new ApiJson.GameApi.User((Dictionary<string, object>)dict["user"]);
                // The reply key "drawedFairies" fills the field fairyBox. Both "user" and this key
                // must be present, or the indexer throws before any local state changes.
                fairyBox = new ApiJson.GameApi.FairyBox((Dictionary<string, object>)dict["drawedFairies"]);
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
