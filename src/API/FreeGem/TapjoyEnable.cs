/*
 * Sends the client's current Tapjoy balance to the enable endpoint. On success it calls onSuccess
 * if one was given, and errors are ignored.
 */
using static ApiJson;
using static ApiJson.GameApi;

namespace API.FreeGem
{
    public class TapjoyEnable : APIBase
    {
        private System.Action onSuccess = null;

        //balance 目前手機客戶端剩餘的數量
        public TapjoyEnable(int balance, System.Action onSuccess)
        {
            this.onSuccess = onSuccess;
            this.AddParam("balance", balance);
        }

        protected override string GetApiPath()
        {
            return "/tapjoy/enable";
        }

        protected override void OnAPICallback(string apiResult)
        {
            // onSuccess may be null here, unlike most of these requests.
            if (onSuccess != null)
            {
                onSuccess();
            }
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {

        }
    }
}
