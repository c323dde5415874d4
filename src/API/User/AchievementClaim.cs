/*
 * Claims an achievement by id on the server. When the reply arrives, the local user is replaced
 * with the reply's "user" object and then onSuccess runs. The exception handler is empty, so on an
 * error reply nothing changes locally and onSuccess is not called.
 */
using System.Collections.Generic;
using System;
using static ApiJson.Response;

namespace API.User
{
    public class AchievementClaim : APIBase
    {
        private Action onSuccess;

        public AchievementClaim(int achievementId, Action onSuccess)
        {
            this.onSuccess = onSuccess;
            AddParam("achievementId", achievementId);
        }

        protected override string GetApiPath() => "/user/achievement/claim";

        protected override void OnAPICallback(string apiResult)
        {
            // The user field is read right after construction, so the string constructor must lead
            // to DeserializeFromDict filling it.
            var apiData = new ApiResult(apiResult);
            // Runs before onSuccess, so the callback already sees the updated user.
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
                // The indexer throws KeyNotFoundException if the reply has no "user" key, and the
                // cast throws if that value is not a JSON object.
                user = new ApiJson.GameApi.User((Dictionary<string, object>)dict["user"]);
            }

            public override Dictionary<string, object> SerializeToDict()
            {
                // Returns an empty dictionary, so this result is only read from JSON and never
                // written back.
                return new Dictionary<string, object>
                {
                };
            }
        }
    }
}
