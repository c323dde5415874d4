/*
 * Buys a fairy egg, sending the egg type and whether it is a package. It then stores the user from
 * the reply and calls onSuccess. Only the reply's "user" object is read, and a reply without it
 * throws during parsing.
 */
using System.Collections.Generic;
using System;
using static ApiJson.Response;

namespace API.User
{
    public class FairyPurchase : APIBase
    {
        private Action onSuccess;

        public FairyPurchase(int eggType, bool isPackage, Action onSuccess)
        {
            this.onSuccess = onSuccess;
            AddParam("eggType", eggType);
            // Sent as a bool parameter next to eggType. The reply handling is the same for both
            // package and single purchases.
            AddParam("isPackage", isPackage);
        }

        protected override string GetApiPath() => "/user/fairy/purchase";

        protected override void OnAPICallback(string apiResult)
        {
            var apiData = new ApiResult(apiResult);
            // Runs before onSuccess, so the caller sees the post-purchase user.
            Game.runtimeData.UpdateUser(apiData.user);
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
                // Throws if "user" is missing or not an object, so no partial update reaches
                // runtime data.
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
