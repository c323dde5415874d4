/*
 * Fetches the current user from the server with no parameters and replaces the local user with the
 * reply's "user" object, then calls onSuccess. Errors reach an empty handler, so onSuccess runs
 * only when a reply is parsed.
 */
using System.Collections.Generic;
using System;
using static ApiJson.Response;

namespace API.User
{
    public class Refresh : APIBase
    {
        private Action onSuccess;

        /// <summary>
        /// No parameters are added here, so the request only needs the API path.
        /// </summary>
        public Refresh(Action onSuccess)
        {
            this.onSuccess = onSuccess;
        }

        protected override string GetApiPath() => "/user/refresh";

        protected override void OnAPICallback(string apiResult)
        {
            var apiData = new ApiResult(apiResult);
            // Runs before onSuccess, so callers see the refreshed user.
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
                // Throws if "user" is missing or is not an object, so UpdateUser is never reached
                // with a partial result.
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
