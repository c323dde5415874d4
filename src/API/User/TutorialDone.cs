/*
 * Reports the tutorial to the server with a finished flag, stores the user from the reply and
 * calls onSuccess. The flag is sent as given, so both true and false produce a request. Errors
 * reach an empty handler.
 */
using System.Collections.Generic;
using System;
using static ApiJson.Response;

namespace API.User
{
    public class TutorialDone : APIBase
    {
        private Action onSuccess;

        public TutorialDone(bool finished, Action onSuccess)
        {
            this.onSuccess = onSuccess;
            // Sent as a bool. The reply handling does not depend on its value.
            AddParam("finished", finished);
        }

        protected override string GetApiPath() => "/user/tutorial/done";

        protected override void OnAPICallback(string apiResult)
        {
            var apiData = new ApiResult(apiResult);
            // Done before onSuccess, so the caller sees the user state the server returned for
            // this tutorial step.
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
                // Throws if "user" is missing or is not an object, and the local user stays
                // unchanged.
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
