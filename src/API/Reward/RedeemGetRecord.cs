/*
 * Fetches the full list of redeem records and hands it to Game.runtimeData.UpdateRedeemRecord.
 * Request asks the server only when the runtime data reports a positive redeemRecordCount while
 * redeemCodes is still empty. In every other case onSuccess runs at once with no network call. The
 * nested ApiResult turns the optional redeemRecords array into an array of RedeemRecord objects.
 */
using static ApiJson.GameApi;
using System;

namespace API.Reward
{
    /// <summary>
    ///		獲得所有兌換紀錄
    /// </summary>
    public class RedeemGetRecord : APIBase
    {
        private Action onSuccess = null;

        public RedeemGetRecord(Action onSuccess)
        {
            this.onSuccess = onSuccess;
        }

        protected override string GetApiPath() { return "/reward/redeem/getRecord"; }

        protected override void OnAPICallback(string apiResult)
        {
            ApiResult apiResultObj = new ApiResult(apiResult);

            // 更新 redeem record
            Game.runtimeData.UpdateRedeemRecord(apiResultObj.redeemRecords);

            onSuccess();
        }

        public override void Request(bool haveWaitingDialog)
        {
            // For example, a count of 3 with no codes loaded triggers the call. A count of 0, or
            // codes that are already loaded, goes straight to onSuccess.
            if (Game.runtimeData.redeemRecordCount > 0 && Game.runtimeData.redeemCodes.Count <= 0)
                base.Request(haveWaitingDialog);
            else
                onSuccess();
        }

        /// <summary>
        /// Errors invoke no callback, so onSuccess does not run after a failed call.
        /// </summary>
        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        }

        public class ApiResult : JsonObject
        {
            public ApiJson.GameApi.RedeemRecord[] redeemRecords;

            public ApiResult(string jsonString) : base(jsonString)
            { }

            public ApiResult(System.Collections.Generic.Dictionary<string, object> jsonObject) : base(jsonObject)
            { }

            public override void DeserializeFromDict(System.Collections.Generic.Dictionary<string, object> dict)
            {
                object obj;
                System.Collections.Generic.List<ApiJson.GameApi.RedeemRecord> rrLst = new System.Collections.Generic.List<ApiJson.GameApi.RedeemRecord>();
                // If redeemRecords is absent, the result is an empty array rather than null.
                if (dict.TryGetValue("redeemRecords", out obj))
                {
                    foreach (object rrObj in (System.Collections.Generic.List<object>)obj)
                    {
                        // Each element must be a JSON object, since it is cast to a dictionary
                        // before parsing.
                        rrLst.Add(new ApiJson.GameApi.RedeemRecord((System.Collections.Generic.Dictionary<string, object>)rrObj));
                    }
                }
                redeemRecords = rrLst.ToArray();
            }

            public override System.Collections.Generic.Dictionary<string, object> SerializeToDict()
            {
                return new System.Collections.Generic.Dictionary<string, object>();
            }
        }
    }
}
