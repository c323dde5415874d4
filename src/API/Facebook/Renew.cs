/*
 * Sends a new Facebook user token to the server. Any successful response calls onSuccess without
 * reading the body. Error 11 calls onNotSame and error 10 calls onFail.
 */
using static ApiJson;
using static ApiJson.GameApi;

namespace API.Facebook
{
    public class Renew : APIBase
    {
        private System.Action onSuccess;
        private System.Action onNotSame;
        private System.Action onFail;

        public Renew(string userToken, System.Action onSuccess, System.Action onNotSame, System.Action onFail)
        {
            this.onSuccess = onSuccess;
            this.onNotSame = onNotSame;
            this.onFail = onFail;

            AddParam("userToken", userToken);
        }

        protected override string GetApiPath()
        {
            return "/facebook/renew";
        }

        protected override void OnAPICallback(string apiResult)
        {
            // The response body is ignored, so no local user data changes here.
            onSuccess();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            // Codes 11 and 10 are checked separately. Any other code calls nothing.
            if (errorCode == 11)
            {
                onNotSame();
            }

            if (errorCode == 10)
            {
                onFail();
            }
        }
    }
}
