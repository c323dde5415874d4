/*
 * Logs in with a Facebook user token and passes the resulting account data to onSuccess. Error
 * code 10 calls onFail, and other errors call nothing.
 */
using static ApiJson;

namespace API.Facebook
{
    public class Login : APIBase
    {
        private System.Action<Data.AccountData> onSuccess;
        private System.Action onFail;

        public Login(string userToken, System.Action<Data.AccountData> onSuccess, System.Action onFail)
        {
            this.onSuccess = onSuccess;
            this.onFail = onFail;

            AddParam("userToken", userToken);
        }

        protected override string GetApiPath()
        {
            return "/facebook/login";
        }

        protected override void OnAPICallback(string apiResult)
        {
            // The whole response text is parsed into the account response, which is then wrapped
            // as Data.AccountData.
            ApiJson.Response.AccountData accountResponse = new ApiJson.Response.AccountData(apiResult);

            Data.AccountData accountData = new Data.AccountData(accountResponse);

            onSuccess(accountData);
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            // Other codes call no callback, so the caller hears nothing back.
            if (errorCode == 10)
            {
                onFail();
            }
        }
    }
}
