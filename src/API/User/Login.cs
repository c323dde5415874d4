/*
 * Logs a user in with uid, secret, account name and password. It also sends the app version,
 * language, device info and any locally pending changes. On success the session is saved first; if
 * the server reports the account is not set up, onSuccess(false) ends the call. Otherwise, pending
 * values are cleared, the full reply is parsed into UserLoginResult and pushed into runtime data,
 * and onSuccess(true) runs. Listed error codes are routed to one of five specific callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static ApiJson.GameApi;
using Data;
using MiniJSON;


namespace API.User
{
    using Reward = ApiJson.GameApi.Reward;
    using Announcement = ApiJson.GameApi.Announcement;
    using AdHoc = ApiJson.GameApi.AdHoc;
    using DiscountedOutlook = ApiJson.GameApi.DiscountedOutlook;
    public class Login : APIBase
    {
        /// <summary>
        /// Receives false when the account is not yet set up, and true after all runtime data has
        /// been updated.
        /// </summary>
        private Action<bool> onSuccess;
        /// <summary>
        /// Each error callback matches one error code in OnAPICallbackException. The string
        /// callbacks get the server message, except onPunishment, which gets the error object
        /// serialized back to JSON.
        /// </summary>
        private Action onSecretError;
        private Action<string> onPunishment;
        private Action<string> onMaintenance;
        private Action<string> onVersionExpired;
        private Action<string> onRSAccountError;

        public Login(string uid, string secret, string accName, string accPwd, Action<bool> onSuccess, Action onSecretError,
            Action<string> onPunishment, Action<string> onMaintenance, Action<string> onVersionExpired, Action<string> onRSAccountError)
        {
            this.onSuccess = onSuccess;
            this.onSecretError = onSecretError;
            this.onPunishment = onPunishment;
            this.onMaintenance = onMaintenance;
            this.onVersionExpired = onVersionExpired;
            this.onRSAccountError = onRSAccountError;

            AddParam("uid", uid);
            AddParam("secret", secret);

            AddParam("acc", accName);
            AddParam("pwd", accPwd);

            // Also sent by NewAccount, where the server can answer with the same version-expired
            // code.
            AddParam("appVersion", Game.Config.buildVersion);
            AddParam("currentLanguage", PPs.baseData.playerSetting_LanguageKey);

            // The device details are serialized into one string and sent as a single parameter.
            AddParam("deviceInfo", new DeviceInfo().Serialize());

            // Pending values are sent only when set: a character id above 0, a non-empty outlook
            // string, or a true flag for talents or reforges. For example, when
            // pendingUpdate_CurrentCharacter is 0, no "characterId" parameter is sent.
            if (PPs.baseData.pendingUpdate_CurrentCharacter > 0)
            {
                AddParam("characterId", PPs.baseData.pendingUpdate_CurrentCharacter);
            }
            if (!string.IsNullOrEmpty(PPs.baseData.pendingUpdate_Outlooks))
            {
                AddParam("outlook", PPs.baseData.pendingUpdate_Outlooks);
            }
            // Talents and reforges are gated by their own flags rather than by the string
            // contents, so a flagged empty string is still sent.
            if (PPs.baseData.isPendingUpdate_TalentsVal)
            {
                AddParam("talent", PPs.baseData.pendingUpdate_Talents);
            }
            if (PPs.baseData.isPendingUpdate_ReforgesVal)
            {
                AddParam("item", PPs.baseData.pendingUpdate_Reforges);
            }
        }

        protected override string GetApiPath()
        {
            return "/user/login";
        }

        protected override void OnAPICallback(string apiResult)
        {
            // save session to playerPref
            Data.AccountData accountData = new Data.AccountData()
            {
                session = JsonObject.GetValueByKey(apiResult, "session"),
            };
            // Saved before the isSetup check, so an account that is not set up still keeps its
            // session.
            accountData.SaveToPPs();

            // check is setup
            bool isSetup = JsonObject.GetValueByKey<bool>(apiResult, "isSetup");
            // This path leaves the pending values in place and skips all parsing, so the
            // constructor sends them again on the next login.
            if (isSetup == false)
            {
                onSuccess(false);
                return;
            }
            
            // clear pendingUpdate data after login
            PPs.baseData.pendingUpdate_CurrentCharacter = 0;
            // The pending fields are reset to the values the constructor treats as not set, then
            // saved, before the full reply is parsed.
            PPs.baseData.pendingUpdate_Outlooks = string.Empty;
            PPs.baseData.pendingUpdate_Talents = string.Empty;
            PPs.baseData.isPendingUpdate_TalentsVal = false;
            PPs.baseData.pendingUpdate_Reforges = string.Empty;
            PPs.baseData.isPendingUpdate_ReforgesVal = false;
            PPs.SaveBaseData();

            // to parse login data
            UserLoginResult loginResult = new UserLoginResult(apiResult);
            
            // update data
            Game.runtimeData.UpdateUser(loginResult.user);
            // Each of these takes one parsed field. The friends, requests and rewards arrays are
            // empty rather than null when their keys are missing.
            Game.runtimeData.UpdateOwnedOutlooks(loginResult.ownedOutlookIds);
            Game.runtimeData.UpdateFriends(loginResult.friends);
            Game.runtimeData.UpdateFriendRequests(loginResult.friendRequests);
            Game.runtimeData.rewardController.UpdateUnclaimedRewards(loginResult.rewards);
            // A fresh timer is created, and dailyUpdateCounter seconds are added to it.
            Game.runtimeData.dailyUpdateTimer = new ITime();
            Game.runtimeData.dailyUpdateTimer.AddSecond(loginResult.dailyUpdateCounter);
            Game.runtimeData.currentLoginBonus = loginResult.currentLoginBonus;
            // Copies the flag parsed from the reply's "currentLoginBonus" key.
            Game.runtimeData.isClaimLoginBouns = loginResult.isClaimLoginBouns;
            
            // update google analytics debug data
            Game.GetActivity().SetGAEvent(GoogleAnalyticsEventCategory.UserEvent, "Login", Game.runtimeData.user.uid, Game.runtimeData.user.searchKey);

            // These three calls take the whole result and read the announcement, sale and league
            // fields themselves.
            Game.runtimeData.UpdateAnnouncements(loginResult);
            Game.runtimeData.UpdateSalesAndHotOulook(loginResult);
            Game.runtimeData.leagueData.UpdateFromLogin(loginResult);

            // newLeague stays null unless the reply had a "newLeague" key, so newLeagueData is
            // replaced only when one is present.
            if (loginResult.newLeague != null)
            {
                Game.runtimeData.leagueData.newLeagueData = new NewLeagueData(loginResult.newLeague);
            }

            Game.runtimeData.redeemRecordCount = loginResult.redeemRecordCount;

            onSuccess(true);
            return;
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            // Codes not listed here call no callback.
            switch (errorCode)
            {
                case 1:
                    onSecretError();
                    break;
                case 2:
                    // errorObject is turned back into JSON text for the callback.
                    onPunishment(Json.Serialize(errorObject));
                    break;
                case 3:
                    onMaintenance(message);
                    break;
                case 17:
                    onVersionExpired(message);
                    break;
                case 25:
                    onRSAccountError(message); 
                    break;
            }
        }

        /// <summary>
        /// Created with the parameterless constructor and used only to write device fields.
        /// DeserializeFromDict reads nothing.
        /// </summary>
        public class DeviceInfo : JsonObject
        {
            public DeviceInfo(string jsonString) : base(jsonString)
            {
            }

            public DeviceInfo(Dictionary<string, object> jsonObject) : base(jsonObject)
            {
            }

            public DeviceInfo() { }

            public override void DeserializeFromDict(Dictionary<string, object> dict)
            {
            }

            public override Dictionary<string, object> SerializeToDict()
            {
                // Values are taken from Unity's SystemInfo and Application at serialization time.
                // Enums are sent by name, and memory is sent as the number SystemInfo reports.
                return new Dictionary<string, object>
                {
                    { "operatingSystem", SystemInfo.operatingSystem },
                    { "deviceModel", SystemInfo.deviceModel },
                    { "deviceType", SystemInfo.deviceType.ToString() },
                    { "deviceMemory", SystemInfo.systemMemorySize },
                    { "language", Application.systemLanguage.ToString() }
                };
            }
        }

        /// <summary>
        /// Holds the parsed login reply. Login reads it right after construction, so every field
        /// must be filled during deserialization.
        /// </summary>
        public class UserLoginResult : JsonObject
        {
            public string session;
            public ApiJson.GameApi.User user;
            public int[] ownedOutlookIds;
            public SimpleUser[] friends;
            public SimpleUser[] friendRequests;
            public Reward[] rewards;
            public int dailyUpdateCounter;
            /// <summary>
            /// Filled from the "loginBonus" key.
            /// </summary>
            public int currentLoginBonus;
            /// <summary>
            /// Filled from the "currentLoginBonus" key, not from a key of its own name.
            /// </summary>
            public bool isClaimLoginBouns;
            public Announcement[] announcements;
            public AdHoc[] adHocs;
            public AdHoc[] adHocsDiscount;
            public string[] marquees;
            public int[] hotOutlookIds;
            public DiscountedOutlook[] discountedOutlooks;
            public LeagueSetting leagueSetting;
            public ApiJson.GameApi.NewLeague newLeague;  // Only set if it's a new League
            public int redeemRecordCount;
            
            public UserLoginResult(string jsonString) : base(jsonString)
            {
            }

            public UserLoginResult(Dictionary<string, object> jsonObject) : base(jsonObject)
            {
            }

            public override void DeserializeFromDict(Dictionary<string, object> dict)
            {
                TryGetString("session", out this.session, string.Empty);
                // Some server keys differ from the field names: "ownedOutlooks" fills
                // ownedOutlookIds, and "hotOutlooks" fills hotOutlookIds.
                TryGetIntArray("ownedOutlooks", out this.ownedOutlookIds);
                TryGetInt("dailyUpdateCounter", out this.dailyUpdateCounter, 0);
                TryGetInt("loginBonus", out this.currentLoginBonus, 0);
                TryGetBool("currentLoginBonus", out this.isClaimLoginBouns, false);
                TryGetInt("redeemRecordCount", out this.redeemRecordCount, 0);

                // "user" and "leagueSetting" are read with the indexer, so a reply missing either
                // one throws. The lists are read with TryGet calls.
                user = new ApiJson.GameApi.User((Dictionary<string, object>)dict["user"]);

                var tempFriends = new List<SimpleUser>();
                // Friends and friend requests arrive as JSON arrays, and each is cast to
                // List<object>. Rewards, announcements and ad hocs arrive as JSON objects and are
                // cast to dictionaries.
                TryGetObjectList("friends").ForEach(o => tempFriends.Add(new SimpleUser((List<object>)o)));
                this.friends = tempFriends.ToArray();

                var tempFriendRequests = new List<SimpleUser>();
                TryGetObjectList("friendRequests").ForEach(o => tempFriendRequests.Add(new SimpleUser((List<object>)o)));
                this.friendRequests = tempFriendRequests.ToArray();

                // Rewards
                object obj;
                var tempRewards = new List<Reward>();
                // A missing "rewards" key leaves the list empty, so rewards becomes an empty array
                // rather than null.
                if (dict.TryGetValue("rewards", out obj))
                {
                    foreach (object rewardObj in (List<object>)obj) {
                        tempRewards.Add(new Reward((Dictionary<string, object>)rewardObj));
                    }
                }
                rewards = tempRewards.ToArray();

                // Announcements
                object obj2;
                var tempAnnouncements = new List<Announcement>();
                if (dict.TryGetValue("announcements", out obj2))
                {
                    foreach (object announcementObj in (List<object>)obj2) {
                        tempAnnouncements.Add(new Announcement((Dictionary<string, object>)announcementObj));
                    }
                }
                announcements = tempAnnouncements.ToArray();
                
                // AdHoc
                object obj3;
                // One list is used for both ad hoc arrays. ToArray copies the items into a new
                // array, so clearing the list afterwards leaves adHocs intact.
                List<AdHoc> tempAdHoc = new List<AdHoc>();
                if (dict.TryGetValue("adHocs", out obj3))
                {
                    foreach (object Ad in (List<object>)obj3) {
                        tempAdHoc.Add(new AdHoc((Dictionary<string, object>)Ad));
                    }
                }
                adHocs = tempAdHoc.ToArray();

                // Cleared so the discount array does not also contain the entries just stored in
                // adHocs.
                tempAdHoc.Clear();
                if (dict.TryGetValue("adHocsDiscount", out obj3))
                {
                    foreach (object Ad in (List<object>)obj3) {
                        tempAdHoc.Add(new AdHoc((Dictionary<string, object>)Ad));
                    }
                }
                adHocsDiscount = tempAdHoc.ToArray();
                TryGetStringArray("marquees", out marquees);

                var tempOutlooks = new List<DiscountedOutlook>();
                // Discounted outlooks also arrive as arrays, like friends, and each is cast to
                // List<object>.
                TryGetObjectList("discountedOutlooks").ForEach(o => tempOutlooks.Add(new DiscountedOutlook((List<object>)o)));
                this.discountedOutlooks = tempOutlooks.ToArray();
                
                TryGetIntArray("hotOutlooks", out hotOutlookIds);
                
                // Parsed on every login and handed to leagueData through UpdateFromLogin.
                leagueSetting = new LeagueSetting((Dictionary<string, object>)dict["leagueSetting"]);
                if(dict.ContainsKey("newLeague"))
                    newLeague = new NewLeague((Dictionary<string, object>)dict["newLeague"]);
            }

            public override Dictionary<string, object> SerializeToDict()
            {
                // Returns an empty dictionary, so this result is only built from JSON.
                return new Dictionary<string, object>
                {
                };
            }
        }
    }
}
