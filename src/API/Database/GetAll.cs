/*
 * Loads the game's whole server database at startup and spreads it across runtime and production
 * data. It sends the app version and device type. The response then replaces the config, may
 * switch the API and game server addresses, and updates character and achievement presets, the
 * level experience tables, outlooks, purchase products and login bonuses. Any exception while
 * doing this is logged and passed to JSONFail instead of onSuccess. Error codes 3 and 17 are
 * routed to the maintenance and version-expired callbacks.
 */
using System;
using System.Collections.Generic;
using static ApiJson;
using static ApiJson.GameApi;
using static ApiJson.DatabaseApi;
using System.Linq;

namespace API.Database
{
    using CharacterData = ApiJson.DatabaseApi.CharacterData;
    public class GetAll : APIBase
    {
        private System.Action<bool> onSuccess = null;
        private System.Action<string> onMaintenance = null;
        private System.Action<string> onVersionExpired = null;

        /// <summary>
        /// The API address is captured at construction so that OnAPICallback can tell whether the
        /// server moved it.
        /// </summary>
        private string apiServerAddress = string.Empty;

        public GetAll(System.Action<bool> onSuccess, System.Action<string> onMaintenance, System.Action<string> onVersionExpired)
        {
            this.onSuccess = onSuccess;
            this.onMaintenance = onMaintenance;
            this.onVersionExpired = onVersionExpired;
            this.apiServerAddress = Game.runtimeData.apiServerAddress;

            this.AddParam("appVersion", Game.Config.buildVersion);

            this.AddParam("device", 1);   //1: android  2: ios
        }

        protected override string GetApiPath()
        {
            return "/data/get/all";
        }

        protected override void OnAPICallback(string apiResult)
        {
            // Any parse or setup failure is logged and shown as the JSON error dialog, so onSuccess is
            // not called.
            try
            {
                ApiResult _result = new ApiResult(apiResult);

                // The whole config object is replaced, including the invite rewards and
                // translation version filled in by ApiResult.
                Game.runtimeData.config = _result.config;

                // A server address is changed only when the config supplies a non-empty value.
                // Otherwise the current one is kept.
                if(!string.IsNullOrEmpty(_result.config.apiServerAddress))
                {
                    Game.runtimeData.apiServerAddress = _result.config.apiServerAddress;
                }

                if(!string.IsNullOrEmpty(_result.config.gameServerAddress))
                {
                    Game.runtimeData.photonServerAddress = _result.config.gameServerAddress;
                }

                SetupDatabaseCharacter(_result.characterDatas);

                if(_result.achievementDatas!=null)
                {
                    SetupDatabaseAchievement(_result.achievementDatas);
                }

                SetupDatabaseLevel(_result.levels);

                Game.runtimeData.UpdateOutlookDatabase(_result.outlookResult.outlookDatas, _result.outlookResult.expireTime);

                Game.runtimeData.UpdatePurchasseProducts(_result.purchaseResult.diamondDatas, _result.purchaseResult.coinDatas, _result.purchaseResult.expireTime);

                Game.database.loginBounses = _result.loginBounses.ToList();

                // Passes true when the API server address is unchanged and false when the config
                // switched it to a new address.
                onSuccess(apiServerAddress == Game.runtimeData.apiServerAddress);
            }
            catch(Exception e)
            {
                UnityEngine.Debug.LogError(e);
                JSONFail(apiResult);
            }
        }

        /// <summary>
        /// Server character data is applied only to characters that already have a preset. Unknown
        /// ids are skipped.
        /// </summary>
        private void SetupDatabaseCharacter(CharacterData[] characterDatas)
        {
            foreach (CharacterData characterData in characterDatas)
            {
                CharacterId characterId = Common.CharacterId2CharacterEnum(characterData.characterId);

                if (RSProductionData.Get().characterSettingPresetDict.ContainsKey(characterId))
                {
                    RSProductionData.Get().characterSettingPresetDict[characterId].UpdateDataFromServer(characterData);
                }
            }
        }

        private void SetupDatabaseAchievement(AchievementData[] achievements)
        {
            // Achievements without a matching preset id are skipped in the same way.
            foreach(AchievementData achievement in achievements)
            {
                if(RSProductionData.Get().achievementPresetDict.ContainsKey(achievement.achievementId))
                {
                    RSProductionData.Get().achievementPresetDict[achievement.achievementId].UpdateDataFromServer(achievement);
                }
            }
        }

        /// <summary>
        /// Builds two arrays that are one longer than the input, so they can be indexed by level
        /// starting at 1, with index 0 set to -1. For example, [100, 200, 300] gives exp = [-1,
        /// 100, 200, 300] and accumlateExp = [-1, 100, 300, 600]. A null array makes Count() throw,
        /// and OnAPICallback's catch block handles that.
        /// </summary>
        private void SetupDatabaseLevel(int[] level)
        {
            Game.database.exp = new int[level.Count() + 1];
            Game.database.accumlateExp = new int[level.Count() + 1];

            Game.database.exp[0] = -1;
            Game.database.accumlateExp[0] = -1;

            int currentLevel = 1;
            int totalExp = 0;

            level.ToList().ForEach((exp) =>
            {
                totalExp += exp;
                Game.database.exp[currentLevel] = exp;
                Game.database.accumlateExp[currentLevel] = totalExp;

                currentLevel++;
            });
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            // Code 3 means maintenance and code 17 means an expired version. Each passes the
            // server message on. Other codes call nothing.
            if (errorCode == 3)
            {
                onMaintenance(message);
            }
            else if(errorCode == 17)
            {
                onVersionExpired(message);
            }
        }

        public class ApiResult : JsonObject
        {
            public Config config;
            public CharacterData[] characterDatas;
            public AchievementData[] achievementDatas;
            public LoginBouns[] loginBounses;
            public int[] levels;
            public GetOutlook.ApiResult outlookResult;
            public GetPurchase.ApiResult purchaseResult;

            public ApiResult(string jsonString) : base(jsonString)
            {
            
            }

            public ApiResult(Dictionary<string, object> jsonObject) : base(jsonObject)
            {
                
            }

            /// <summary>
            /// Fills the fields in a fixed order. The config must exist before its invite and
            /// translation fields are set from top-level keys, so an absent "config" becomes an
            /// empty Config.
            /// </summary>
            public override void DeserializeFromDict(Dictionary<string, object> dict)
            {
                if (dict.ContainsKey("config"))
                {
                    config = new Config((Dictionary<string, object>)dict["config"]);
                }
                else
                {
                    config = new Config(new Dictionary<string, object>());
                }

                TryGetIntArray("level", out levels);

                TryGetInt("inviterReward", out config.inviterReward);
                TryGetInt("inviteeReward", out config.inviteeReward);
                TryGetInt("currentTranslationVersion", out config.currentTranslationVersion);

                // The character, achievement and login bonus lists are optional. A missing key
                // yields an empty array, never null.
                object characterListValue;
                List<CharacterData> characterDataList = new List<CharacterData>();

                if (dict.TryGetValue("characterList", out characterListValue))
                {
                    foreach (var val in (List<object>)characterListValue)
                    {
                        characterDataList.Add(new CharacterData((Dictionary<string, object>)val));
                    }
                }

                characterDatas = characterDataList.ToArray();

                object achievementListValue;
                List<AchievementData> achievementDataList = new List<AchievementData>();

                if (dict.TryGetValue("achievementList", out achievementListValue))
                {
                    foreach (var val in (List<object>)achievementListValue)
                    {
                        achievementDataList.Add(new AchievementData((Dictionary<string, object>)val));
                    }
                }

                achievementDatas = achievementDataList.ToArray();

                // "outlook" and "purchase" are indexed directly, so a response without them
                // throws. OnAPICallback then routes that to JSONFail.
                outlookResult = new GetOutlook.ApiResult((Dictionary<string, object>)dict["outlook"]);

                purchaseResult = new GetPurchase.ApiResult((Dictionary<string, object>)dict["purchase"]);

                object loginBonusValue;
                List<LoginBouns> loginBounsList = new List<LoginBouns>();

                if (dict.TryGetValue("loginBonus", out loginBonusValue))
                {
                    foreach (var val in (List<object>)loginBonusValue)
                    {
                        loginBounsList.Add(new LoginBouns((Dictionary<string, object>)val));
                    }
                }

                loginBounses = loginBounsList.ToArray();
            }

            public override Dictionary<string, object> SerializeToDict()
            {
                return new Dictionary<string, object>();
            }
        }
    }

}
