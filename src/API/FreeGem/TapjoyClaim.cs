/*
 * Claims the Tapjoy currency amount from the server, together with the balance the client reports.
 * On success it reads the granted "diamonds" count, updates the user from the response and passes
 * the count to onSuccess.
 */
using static ApiJson;
using static ApiJson.GameApi;

namespace API.FreeGem
{
    public class TapjoyClaim : APIBase
    {
        private System.Action<int> onSuccess = null;

        //amount  要領取的數量
        //balance 目前手機客戶端剩餘的數量
        public TapjoyClaim(int amount, int balance, System.Action<int> onSuccess)
        {
            this.onSuccess = onSuccess;

            this.AddParam("amount", amount);
            this.AddParam("balance", balance);
        }

        protected override string GetApiPath()
        {
            return "/tapjoy/claim";
        }

        protected override void OnAPICallback(string apiResult)
        {
            int gain = 0;

            // If "diamonds" is missing or not an integer, gain stays 0 and onSuccess still runs
            // with 0.
            int.TryParse(JsonObject.GetValueByKey(apiResult, "diamonds"), out gain);

            // The response must contain a "user" object. Otherwise the casts or the indexer throw
            // before onSuccess.
            ApiJson.GameApi.User user = new ApiJson.GameApi.User((System.Collections.Generic.Dictionary<string, object>) ((System.Collections.Generic.Dictionary<string, object>) MiniJSON.Json.Deserialize(apiResult))["user"]);

            Game.runtimeData.UpdateUser(user);

            onSuccess(gain);
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            // Returning on code 24 has the same effect as the other codes: no callback runs on any
            // error.
            if (errorCode == 24)
            {
                return;
            }
        }
    }
}
