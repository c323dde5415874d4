/*
 * Claims a redeem code by sending its key and password, then applies the result to
 * Game.runtimeData. The nested ApiResult parses the response into the updated user and the new
 * redeem record. The user is replaced and the record is appended. If the reward is an outlook that
 * outlookDb knows, that outlook is added to ownedOutlooks. onSuccess then receives the reward
 * taken from the record, and only INVALID_REDEEM_CODE is mapped to a failure callback.
 */
using static ApiJson.GameApi;
using Data;
using System;

namespace API.Reward
{
    /// <summary>
    ///		領取 Reward
    /// </summary>
    public class RedeemClaim : APIBase
    {
        private Action<Data.Reward> onSuccess = null;
        private Action onInvalidRedeemCode = null;

        private GameRedeemCode gameRedeemCode;
        public RedeemClaim(GameRedeemCode gameRedeemCode, Action<Data.Reward> onSuccess, Action onInvalidRedeemCode)
        {
            this.gameRedeemCode = gameRedeemCode;
            this.onSuccess = onSuccess;
            this.onInvalidRedeemCode = onInvalidRedeemCode;

            this.AddParam("key", gameRedeemCode.key);
            this.AddParam("pass", gameRedeemCode.password);
        }

        protected override string GetApiPath() { return "/reward/redeem/claim"; }

        protected override void OnAPICallback(string apiResult)
        {
            ApiResult apiResultObj = new ApiResult(apiResult);

            // 更新 user data
            Game.runtimeData.UpdateUser(apiResultObj.user);

            // 更新 redeem record
            Game.runtimeData.AddRedeemRecord(apiResultObj.redeemRecord);

            // 更新 outlook definition
            Data.RedeemRecord redeemRecord = new Data.RedeemRecord(apiResultObj.redeemRecord);
            // An outlook reward is granted only when rewardValue1 is a key of outlookDb. For any
            // other reward type, or an unknown id, ownedOutlooks is left unchanged.
            if(redeemRecord.reward.rewardType == RewardType.OUTLOOK && Game.runtimeData.outlookDb.ContainsKey(redeemRecord.reward.rewardValue1))
            {
                Game.runtimeData.ownedOutlooks.Add(redeemRecord.reward.rewardValue1, Game.runtimeData.outlookDb[redeemRecord.reward.rewardValue1]);
            }

            // The reward comes from the Data.RedeemRecord built here, not from the raw API record.
            onSuccess(redeemRecord.reward);
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            // Any other error code reaches neither callback.
            switch ((Common.ErrorCode)errorCode)
            {
                case Common.ErrorCode.INVALID_REDEEM_CODE:
                    {
                        onInvalidRedeemCode();
                    }
                    break;
            }
        }

        public class ApiResult : JsonObject
        {
            public ApiJson.GameApi.User user;
            public ApiJson.GameApi.RedeemRecord redeemRecord;

            public ApiResult(string jsonString) : base(jsonString)
            { }

            public ApiResult(System.Collections.Generic.Dictionary<string, object> jsonObject) : base(jsonObject)
            {   }

            public override void DeserializeFromDict(System.Collections.Generic.Dictionary<string, object> dict)
            {
                // Both user and redeemRecord are read by indexer and cast to dictionaries, so the
                // response must contain both keys.
                user = new ApiJson.GameApi.User((System.Collections.Generic.Dictionary<string, object>)dict["user"]);
                redeemRecord = new ApiJson.GameApi.RedeemRecord((System.Collections.Generic.Dictionary<string, object>)dict["redeemRecord"]);
            }

            public override System.Collections.Generic.Dictionary<string, object> SerializeToDict()
            {
                return new System.Collections.Generic.Dictionary<string, object>();
            }
        }
    }
}
