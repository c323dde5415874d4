/*
 * Sells a jewel. On success, the jewel is dropped from both local jewel dictionaries. The coin
 * amount from the reply is passed to the user's COIN value and to onSuccess.
 */
using System.Collections.Generic;
using System;
using static ApiJson.Response;
using Data;

namespace API.User
{
    public class JewelSell : APIBase
    {
        /// <summary>
        /// Receives the coinsAdd value from the reply.
        /// </summary>
        private Action<int> onSuccess;
        private UserJewel userJewel;

        public JewelSell(UserJewel userJewel, Action<int> onSuccess)
        {
            this.onSuccess = onSuccess;
            this.userJewel = userJewel;
            AddParam("jewelUid", userJewel.jewelUid);
        }

        protected override string GetApiPath() => "/user/jewel/sell";

        protected override void OnAPICallback(string apiResult)
        {
            // Parsed first, so a malformed reply throws before the jewel is removed locally.
            var apiData = new ApiResult(apiResult);

            int jewelUid = userJewel.jewelUid;
            // Each dictionary is checked on its own, so a jewel present in only one of them is
            // still removed there.
            if( Game.runtimeData.user.apiJewelsDict.ContainsKey( jewelUid ) ) {
                Game.runtimeData.user.apiJewelsDict.Remove( jewelUid );
            }
            if( Game.runtimeData.user.userJewelsDict.ContainsKey( jewelUid ) ) {
                Game.runtimeData.user.userJewelsDict.Remove( jewelUid );
            }
            // The same coinsAdd value goes to UpdateValue and to the callback. For example, a
            // reply with coinsAdd 120 passes 120 to both.
            Game.runtimeData.user.UpdateValue( Data.User.UpdateType.COIN, apiData.coinsAdd );

            onSuccess( apiData.coinsAdd );
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            // assume no exception.
        }

        public class ApiResult : JsonObject
        {
            public int coinsAdd;

            public ApiResult(string jsonString) : base(jsonString)
            {
            }

            public ApiResult(Dictionary<string, object> jsonObject) : base(jsonObject)
            {
            }

            public override void DeserializeFromDict(Dictionary<string, object> dict)
            {
                // 0 is given as the default value for this key.
                TryGetInt("coinsAdd", out coinsAdd, 0);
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
