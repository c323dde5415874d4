/*
 * Fetches three cacheable data sets: outlooks, purchasable products and translations. Each Request
 * override first checks local state and calls onSuccess without a network call when the cached
 * copy is still usable. Otherwise the base request runs and OnAPICallback stores the new data
 * before calling onSuccess. The ApiResult classes of GetOutlook and GetPurchase also parse the
 * "outlook" and "purchase" sections of the full-database response. Errors are ignored in all
 * three, so onSuccess is not called when a request fails.
 */
using System.Collections.Generic;
using System.Linq;
using static ApiJson;
using static ApiJson.DatabaseApi;

namespace API.Database
{
    using OutlookData = ApiJson.DatabaseApi.OutlookData;
    using TranslationData = ApiJson.DatabaseApi.TranslationData;
    public class GetOutlook : APIBase
    {
        private System.Action onSuccess;

        public GetOutlook(System.Action onSuccess)
        {
            this.onSuccess = onSuccess;
        }

        protected override string GetApiPath()
        {
            return "/data/get/outlook";
        }

        protected override void OnAPICallback(string apiResult)
        {
            ApiResult _result = new ApiResult(apiResult);

            Game.runtimeData.UpdateOutlookDatabase(_result.outlookDatas, _result.expireTime);

            onSuccess();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            
        }

        public override void Request(bool haveWaitingDialog)
        {
            // The server is skipped while the outlook database has not expired. onSuccess is then
            // called synchronously from within Request.
            if(Game.runtimeData.outlookDbExpireTime.isExpired == false)
            {
                onSuccess();
                return;
            }

            base.Request(haveWaitingDialog);
        }

        public class ApiResult : JsonObject
        {
            public OutlookData[] outlookDatas;
            public int expireTime;

            public ApiResult(string jsonString) : base(jsonString)
            {
            
            }

            public ApiResult(Dictionary<string, object> jsonObject) : base(jsonObject)
            {
                
            }

            public override void DeserializeFromDict(Dictionary<string, object> dict)
            {
                // expireTime is passed on unchanged to UpdateOutlookDatabase.
                TryGetInt("expireTime", out expireTime);

                object outlookListValue;
                List<OutlookData> datas = new List<OutlookData>();

                if (dict.TryGetValue("outlookList", out outlookListValue))
                {
                    // A missing "outlookList" gives an empty array, which is still passed to
                    // UpdateOutlookDatabase.
                    foreach (var val in (List<object>)outlookListValue)
                    {
                        datas.Add(new OutlookData((Dictionary<string, object>)val));
                    }
                }

                outlookDatas = datas.ToArray();
            }

            public override Dictionary<string, object> SerializeToDict()
            {
                return new Dictionary<string, object>();
            }
        }
    }

    public class GetPurchase : APIBase
    {
        private System.Action onSuccess;

        public GetPurchase(System.Action onSuccess)
        {
            this.onSuccess = onSuccess;
        }

        protected override string GetApiPath()
        {
            return "/data/get/purchase";
        }

        protected override void OnAPICallback(string apiResult)
        {
            ApiResult _result = new ApiResult(apiResult);

            Game.runtimeData.UpdatePurchasseProducts(_result.diamondDatas, _result.coinDatas, _result.expireTime);

            onSuccess();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            
        }

        public override void Request(bool haveWaitingDialog = true)
        {
            // The cache is used only when both coin and diamond products are non-empty and the
            // expiry has not passed. An empty list of either kind forces a fetch.
            if(Game.runtimeData.productCoins.Count()>0 && Game.runtimeData.productDiamonds.Count()>0 && Game.runtimeData.productExpireTime.isExpired == false)
            {
                onSuccess();
                return;
            }

            base.Request(haveWaitingDialog);
        }

        public class ApiResult : JsonObject
        {
            public DiamondData[] diamondDatas;
            public CoinData[] coinDatas;
            public int expireTime;

            public ApiResult(string jsonString) : base(jsonString)
            {
            
            }

            public ApiResult(Dictionary<string, object> jsonObject) : base(jsonObject)
            {
                
            }

            public override void DeserializeFromDict(Dictionary<string, object> dict)
            {
                TryGetInt("expireTime", out expireTime);

                // Diamond and coin lists are parsed independently, and each becomes an empty array
                // when its key is missing.
                object diamondListValue;
                List<DiamondData> diamondDataList = new List<DiamondData>();

                if (dict.TryGetValue("diamondList", out diamondListValue))
                {
                    foreach (var val in (List<object>)diamondListValue)
                    {
                        diamondDataList.Add(new DiamondData((Dictionary<string, object>)val));
                    }
                }

                diamondDatas = diamondDataList.ToArray();

                object coinListValue;
                List<CoinData> coinDataList = new List<CoinData>();

                if (dict.TryGetValue("coinList", out coinListValue))
                {
                    foreach (var val in (List<object>)coinListValue)
                    {
                        coinDataList.Add(new CoinData((Dictionary<string, object>)val));
                    }
                }

                coinDatas = coinDataList.ToArray();
            }

            public override Dictionary<string, object> SerializeToDict()
            {
                return new Dictionary<string, object>();
            }
        }
    }

    public class GetTranslation : APIBase
    {
        private System.Action onSuccess;

        public GetTranslation(System.Action onSuccess)
        {
            this.onSuccess = onSuccess;
        }

        protected override string GetApiPath()
        {
            return "/data/get/translation";
        }

        protected override void OnAPICallback(string apiResult)
        {
            // An empty response finishes without touching the saved translations.
            if(string.IsNullOrEmpty(apiResult))
            {
                onSuccess();
                return;
            }

            ApiResult _result = new ApiResult(apiResult);

            // The version is taken from the already loaded config, not from the response, so
            // GetAll must have set Game.runtimeData.config first. The raw JSON is saved so that
            // Request can replay it later.
            PPs.baseData.localTranslationVersion = Game.runtimeData.config.currentTranslationVersion;
            PPs.baseData.localTranslationJson = apiResult;

            PPs.SaveBaseData();

            // Each translation entry is applied to the production data in the order received.
            _result.translationDatas.ToList().ForEach((translationJson) => {
                RSProductionData.Get().UpdateTranslationData(translationJson);
            });

            onSuccess();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        
        }

        public override void Request(bool haveWaitingDialog)
        {
            // A newer server version forces a fetch. For example, server version 5 against local
            // version 4 requests again. With 5 against 5, the saved JSON is replayed through
            // OnAPICallback, which saves it again. The request runs only if nothing was saved.
            if (Game.runtimeData.config.currentTranslationVersion > PPs.baseData.localTranslationVersion)
            {
                base.Request(haveWaitingDialog);
            }
            else
            {
                if (!string.IsNullOrEmpty(PPs.baseData.localTranslationJson))
                {
                    OnAPICallback(PPs.baseData.localTranslationJson);
                }
                else
                {
                    base.Request(haveWaitingDialog);
                }
            }
        }

        public class ApiResult : JsonObject
        {
            /// <summary>
            /// Keeps the parsed dictionary so SerializeToDict can return the same data that was
            /// read.
            /// </summary>
            private Dictionary<string, object> _dict;

            public TranslationData[] translationDatas;

            public ApiResult(string jsonString) : base(jsonString)
            {
            
            }

            public ApiResult(Dictionary<string, object> jsonObject) : base(jsonObject)
            {
                
            }

            public override void DeserializeFromDict(Dictionary<string, object> dict)
            {
                _dict = dict;

                object translationListValue;
                List<TranslationData> datas = new List<TranslationData>();

                if (dict.TryGetValue("translationList", out translationListValue))
                {
                    foreach (var val in (List<object>)translationListValue)
                    {
                        datas.Add(new TranslationData((Dictionary<string, object>)val));
                    }
                }

                translationDatas = datas.ToArray();
            }

            public override Dictionary<string, object> SerializeToDict()
            {
                return _dict;
            }
        }
    }
}
