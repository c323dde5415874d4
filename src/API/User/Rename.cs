/*
 * Renames the user. It sends the new name together with facts about the current name, stores the
 * user from the reply and calls onSuccess. Two error codes have their own callbacks.
 */
using System.Collections.Generic;
using System;
using static ApiJson.Response;

namespace API.User
{
    public class Rename : APIBase
    {
        private Action onSuccess;
        private Action onNameNotAcceptable;
        private Action onCannotFree;
        private string name;

        public Rename(string name, Action onSuccess, Action onNameNotAcceptable, Action onCannotFree)
        {
            this.name = name;
            this.onSuccess = onSuccess;
            this.onNameNotAcceptable = onNameNotAcceptable;
            this.onCannotFree = onCannotFree;
            AddParam("newName", name);
            // Both extra parameters describe the current name, not the new one: filteredName is
            // its croppedName, and isFixing is true exactly when the current name is not valid.
            AddParam("filteredName", Game.runtimeData.user.gameName.croppedName);
            // For example, a current name whose isValid is false sends isFixing true along with
            // the new name.
            AddParam("isFixing", !Game.runtimeData.user.gameName.isValid);
        }

        protected override string GetApiPath() => "/user/rename";

        protected override void OnAPICallback(string apiResult)
        {
            var apiData = new ApiResult(apiResult);
            // Stored before onSuccess, so the callback sees the new name in runtime data.
            Game.runtimeData.UpdateUser(apiData.user);
            onSuccess();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            // Codes other than 16 and 20 fall through without calling any callback.
            switch (errorCode)
            {
                case 16:
                    onNameNotAcceptable();
                    break;
                case 20:
                    onCannotFree();
                    break;
            }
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
                // Throws if the reply has no "user" object, so onSuccess is skipped.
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
