/*
 * Binds a Facebook account, identified by a user token, to the current player. On success it reads
 * the updated user from the response into Game.runtimeData and calls onSuccess. Error 5 calls
 * onAlreadyBind and error 10 calls onFail.
 */
using System.Collections.Generic;
using static ApiJson;
using static ApiJson.GameApi;

namespace API.Facebook
{
    public class Bind : APIBase
    {
        private System.Action onSuccess;
        private System.Action onAlreadyBind;
        private System.Action onFail;

        public Bind(string userToken, System.Action onSuccess, System.Action onAlreadyBind, System.Action onFail)
        {
            this.onSuccess = onSuccess;
            this.onAlreadyBind = onAlreadyBind;
            this.onFail = onFail;

            AddParam("userToken", userToken);
        }

        protected override string GetApiPath()
        {
            return "/facebook/bind";
        }

        protected override void OnAPICallback(string apiResult)
        {
            // The response must contain a "user" object. The cast and the indexer throw if it is
            // missing or has a different type.
            Dictionary<string, object> jsonDict = (Dictionary<string, object>) MiniJSON.Json.Deserialize(apiResult);

            ApiJson.GameApi.User user = new ApiJson.GameApi.User((Dictionary<string, object>)jsonDict["user"]);

            Game.runtimeData.UpdateUser(user);

            onSuccess();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            // Any other error code calls no callback.
            if (errorCode == 5)
            {
                onAlreadyBind();
            }

            if (errorCode == 10)
            {
                onFail();
            }
        }
    }
}
