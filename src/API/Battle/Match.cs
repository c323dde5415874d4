/*
 * Asks the server to start a battle match and applies the result to local state. The constructor
 * first attaches any character, outlook, talent or reforge changes that PPs.baseData holds as
 * pending, then adds the fairy, the match type and, when normal games are enabled, the rank flag.
 * Every successful response clears and saves those pending values. An accepted match then copies
 * the server's match preferences into Game.runtimeData and calls onSuccess. A rejected match calls
 * onRejected. Error code 21 shows a season-end dialog whose button calls
 * onNewLeagueActionRequired.
 */
using System.Collections.Generic;
using static ApiJson;
using static ApiJson.GameApi;
using CodeStage.AntiCheat.ObscuredTypes;

namespace API.Battle
{
    using User = ApiJson.GameApi.User;
    public class Match : APIBase
    {
        private System.Action onSuccess;
        private System.Action onRejected;
        private System.Action onNewLeagueActionRequired;

        /// <summary>
        /// Match type sent to the server and used later to pick the analytics event: 1 is a public
        /// match, 2 creates a friend match and 3 joins one.
        /// </summary>
        private int type = 0;
        private bool isRankQuery = false;

        public Match(bool isRankQuery, int type, System.Action onSuccess, System.Action onRejected, System.Action onNewLeagueActionRequired)
        {
            this.onSuccess = onSuccess;
            this.onRejected = onRejected;
            this.onNewLeagueActionRequired = onNewLeagueActionRequired;
            this.type = type;

            this.isRankQuery = isRankQuery;

            // Pending local edits travel with this request. Each one is added only when something
            // is pending: a character id above zero, a non-empty outlook string, or a set talent
            // or reforge flag.
            if(PPs.baseData.pendingUpdate_CurrentCharacter > 0)
            {
                this.AddParam("characterId", PPs.baseData.pendingUpdate_CurrentCharacter);
            }

            if(!string.IsNullOrEmpty(PPs.baseData.pendingUpdate_Outlooks))
            {
                this.AddParam("outlook", PPs.baseData.pendingUpdate_Outlooks);
            }

            if(PPs.baseData.isPendingUpdate_TalentsVal)
            {
                this.AddParam("talent", PPs.baseData.pendingUpdate_Talents);
            }

            if(PPs.baseData.isPendingUpdate_ReforgesVal)
            {
                this.AddParam("item", PPs.baseData.pendingUpdate_Reforges);
            }

            this.AddParam("fairyId", Game.runtimeData.user.currentFairyId);
            this.AddParam("type", type);
            // isRankQuery is sent only when normal games are enabled. OnAPICallback still stores
            // it in matchPref_isRankQuery either way.
            if(Game.runtimeData.config.normalGameEnabled)
            {
                this.AddParam("isRankQuery", isRankQuery);
            }
        }

        protected override string GetApiPath()
        {
            return "/battle/match";
        }

        protected override void OnAPICallback(string apiResult)
        {
            // The pending values are cleared and saved as soon as any response arrives, accepted
            // or rejected, so the next Match does not send them again.
            PPs.baseData.pendingUpdate_CurrentCharacter = 0;
            PPs.baseData.pendingUpdate_Outlooks = string.Empty;

            PPs.baseData.pendingUpdate_Talents = string.Empty;
            PPs.baseData.isPendingUpdate_TalentsVal = false;

            PPs.baseData.pendingUpdate_Reforges = string.Empty;
            PPs.baseData.isPendingUpdate_ReforgesVal = false;

            PPs.SaveBaseData();

            // Parsing needs a "user" key in the response, because DeserializeFromDict indexes
            // dict["user"] directly.
            ApiResult _result = new ApiResult(apiResult);

            Game.runtimeData.UpdateUser(_result.user);

            if (_result.isAccepted)
            {
                // Only types 1, 2 and 3 send an analytics event. Any other type skips it but still
                // takes the accepted path.
                if(type == 1)
                {
                    Game.GetActivity().SetGAEvent(GoogleAnalyticsEventCategory.MatchEvent, "PublicMatch");
                }
                else if(type == 2)
                {
                    Game.GetActivity().SetGAEvent(GoogleAnalyticsEventCategory.MatchEvent, "FriendMatch", "Create");
                }
                else if(type == 3)
                {
                    Game.GetActivity().SetGAEvent(GoogleAnalyticsEventCategory.MatchEvent, "FriendMatch", "Join");
                }

                // These runtime values are overwritten on every accepted match. If the server
                // omits a key, the fallback from ApiResult applies, for example 500 league points
                // over a 5-second interval, limited to 5 times.
                Game.runtimeData.advanceBattle = _result.isAdvance;
                Game.runtimeData.leagueData.isForceUpdateNeed = true;

                Game.runtimeData.isAiEnable = _result.isAiEnable;
                Game.runtimeData.matchPref_leaguePointsAdjust = _result.leaguePointsAdjust;
                Game.runtimeData.matchPref_leaguePointsAdjustInterval = _result.leaguePointsAdjustInterval;
                Game.runtimeData.matchPref_leaguePointsAdjustTimesLimit = _result.leaguePointsAdjustTimesLimit;
                Game.runtimeData.matchPref_isRankQuery = isRankQuery;

                onSuccess();
            }
            else
            {
                onRejected();
            }
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            // Only error code 21 is handled. It resets dailyUpdateTimer and offers an update
            // button. Any other code calls no callback at all, so neither onSuccess nor onRejected
            // runs.
            if (errorCode == 21)
            {
                Game.runtimeData.dailyUpdateTimer = new ITime();

                DialogSetting dialog = new DialogSetting();

                dialog.SetTitle("@dialog.league.seasonEnd.title");
                dialog.SetSubTitle("@dialog.league.seasonEnd.description");

                dialog.SetDialogIcon("UI_Icon_League_MyLeague");

                dialog.AddButton("@button.update", () => {
                    this.onNewLeagueActionRequired();
                });

                DialogController.Show(dialog);
            }
        }

        /// <summary>
        /// Match response. Each TryGet call passes the same default as its field initializer, so a
        /// missing key gives the same value whether or not deserialization reaches it.
        /// </summary>
        public class ApiResult : JsonObject
        {
            public User user;
            public bool isAdvance;
            public bool isAccepted = true;

            public bool isAiEnable = true;
            public int leaguePointsAdjust = 500;
            public float leaguePointsAdjustInterval = 5f;
            public int leaguePointsAdjustTimesLimit = 5;
            public bool matchPref_availableToAllAfterLimit = true;

            public ApiResult(string jsonString) : base(jsonString)
            {
            
            }

            public ApiResult(Dictionary<string, object> jsonObject) : base(jsonObject)
            {
                
            }

            public override void DeserializeFromDict(Dictionary<string, object> dict)
            {
                user = new User((Dictionary<string, object>) dict["user"]);

                // "accept" defaults to true, so a response without it is treated as an accepted
                // match.
                TryGetBool("accept", out isAccepted, true);
                TryGetBool("advance", out isAdvance, false);

                TryGetBool("ai", out isAiEnable, true);
                TryGetInt("leaguePointsAdjust", out leaguePointsAdjust, 500);
                TryGetFloat("leaguePointsAdjustInterval", out leaguePointsAdjustInterval, 5f);
                TryGetInt("leaguePointsAdjustTimesLimit", out leaguePointsAdjustTimesLimit, 5);
                TryGetBool("matchPref_availableToAllAfterLimit", out matchPref_availableToAllAfterLimit, true);
            }

            public override Dictionary<string, object> SerializeToDict()
            {
                // Returns a new empty dictionary, so serializing a result carries none of its
                // fields.
                return new Dictionary<string, object>();
            }
        }
    }
}
