/*
 * Keeps one process-wide Game component on a lazily created "[Game Core]" GameObject. That object
 * owns a Database of static tables, a RuntimeData cache of session state, and a lazily loaded
 * Activity that supplies the cameras. RuntimeData's Update methods rebuild their collections from
 * API JSON results, and its derived properties filter those collections again on every read.
 * Config exposes gameplay tuning values read through RSProductionData. UpdateOwnedOutlooks looks
 * ids up in outlookDb, so UpdateOutlookDatabase has to run first. Restart destroys the core
 * object, so the next static access builds fresh state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using static ApiJson.GameApi;
using static ApiJson.DatabaseApi;
using System;

public class Game : iMono {


	/// <summary>
	/// Every property except buildVersion calls RSProductionData.Get() on each read, so it always
	/// returns the currently loaded configData rather than a cached copy.
	/// </summary>
	public class Config {
		/// <summary>
		/// A static field initializer runs once, when Config is first used, so buildVersion keeps
		/// that first value even after RSProductionData.Clear() in Restart.
		/// </summary>
		public static ObscuredInt buildVersion = RSProductionData.Get().buildVersion;

		public static ObscuredInt HTTP_TIMEOUT { get { return configData.httpTimeOut; } }
		public static ObscuredFloat knockDownStartSpeed { get { return configData.knockDownStartSpeed; } } 
		public static ObscuredFloat knockDownSpeedDeline { get { return configData.knockDownSpeedDeline; } }
		public static ObscuredFloat knockBackStartSpeed { get { return configData.knockBackStartSpeed; } }
		public static ObscuredFloat knockBackUpForce { get { return configData.knockBackUpForce; } } 
		public static ObscuredFloat knockBackSpeedDeline { get { return configData.knockBackSpeedDeline; } }
		public static ObscuredFloat trapImmunityTime { get { return configData.trapImmunityTime; } }
		public static ObscuredFloat baseSlowAndFastDuration { get { return configData.baseSlowAndFastDuration; } }
		public static ObscuredFloat baseKnockDownDuration { get { return configData.baseKnockDownDuration; } }
		public static ObscuredFloat baseKnockBackDuration { get { return configData.baseKnockBackDuration; } } 
		public static ObscuredFloat baseDiveDuration { get { return configData.baseDiveDuration; } }
		public static ObscuredFloat mpFromGem { get { return configData.mpFromGem; } }
		public static ObscuredFloat mpFromDiamond { get { return configData.mpFromDiamond; } }
		public static ObscuredFloat playerConstantGravity { get { return configData.playerConstantGravity; } }
		public static ObscuredFloat playerJump1Upforce { get { return configData.playerJump1Upforce; } }
		public static ObscuredFloat playerJump1Gravity { get { return configData.playerJump1Gravity; } } 
		public static ObscuredFloat playerJump2Upforce { get { return configData.playerJump2Upforce; } }
		public static ObscuredFloat playerJump2Gravity { get { return configData.playerJump2Gravity; } }
		public static ObscuredFloat playerItemReadyTime { get { return configData.playerItemReadyTime; } }
		
		public static ObscuredInt maxInvitation { get { return configData.maxInvitation; } }

		private static ConfigData configData { get { return RSProductionData.Get().configData; } }
	}
	
	public class Database {
		public int[] exp = new int[]{};
		public int[] accumlateExp = new int[]{};
		public List<LoginBouns> loginBounses = new List<LoginBouns>();
		
		/// <summary>
		/// Returns the last accumulated total, or 0 when the table is empty; for example
		/// accumlateExp {0, 100, 250} gives 250.
		/// </summary>
		public int maxExp {
			get {
				if (accumlateExp.Length == 0) 
					return 0;
				return accumlateExp[accumlateExp.Length - 1];
			}
		}
	}

	public class RuntimeData {
		public string apiServerAddress;
		public string photonServerAddress;

		public List<string> reportRecords = new List<string>();

		public int lastLevel;
		public int lastExp;
		public int lastLeaguePeakPoint;

		public ApiJson.DatabaseApi.Config config;

		public ObscuredBool advanceBattle = false;
		public bool isAiEnable = true;

		/// <summary>
		/// Set only by UpdateUser, so user is null until the first call, and members such as
		/// higherRankFriends need it to be set before they are read.
		/// </summary>
		private Data.User _user;
		private Data.League _leagueData;

		public int currentLoginBonus;
		public bool isClaimLoginBouns;
		public ITime dailyUpdateTimer = new ITime();

		// Redeem codes
		public Dictionary<GameRedeemCode, Data.RedeemRecord> redeemCodes = new Dictionary<GameRedeemCode, Data.RedeemRecord>();
		public int redeemRecordCount;

		// Purchase products
		
		List<int> diamondSortList = new List<int>{ 1,  7,  17,  23,  24,  25,  2,  8, 18,  3,  9, 19,  4,  10, 20,  5, 11, 21,  6,  12, 22 };
		public ITime productExpireTime = new ITime();
		public List<Data.DiamondProduct> productDiamonds = new List<Data.DiamondProduct>();
		public List<Data.CoinProduct> productCoins = new List<Data.CoinProduct>();
		
		// Owned items
		public Dictionary<int, OutlookData.PartsData> ownedOutlooks = new Dictionary<int, OutlookData.PartsData>();
		
		// Social info
		public Dictionary<int, Data.Friend> ownedFriends = new Dictionary<int, Data.Friend>();
		public Dictionary<int, Data.Friend> friendRequests = new Dictionary<int, Data.Friend>();
		public Dictionary<int, Data.Friend> selectedFriends = new Dictionary<int, Data.Friend>();
		public Dictionary<int, Data.BaseUser> cachedBaseUsers = new Dictionary<int, Data.BaseUser>();
		public List<int> sentfriendRequestIds = new List<int>();
		public ITime lastFriendListUpdateTime;
		
		// Social facebook
		public List<Data.FacebookUser> facebookFriends = new List<Data.FacebookUser>();
		public ITime lastFacebookFriendUpdateTime;
		
		// Fairies
		public Dictionary<int, int> ownedFairies = new Dictionary<int, int>(); // fairyDatabaseId, fairyCount
		
		public Dictionary<int, OutlookData.PartsData> outlookDb = new Dictionary<int, OutlookData.PartsData>();
		public ITime outlookDbExpireTime = new ITime();

		// Rewards
		public RewardController rewardController = new RewardController();

		// Announcements
		public List<Data.Announcement> announcements = new List<Data.Announcement>();

		// Marqueees
		public List<string> marqees = new List<string>();

		public List<Data.AdHoc> adHocs = new List<Data.AdHoc>();

		public List<Data.AdHoc> adHocsDiscount = new List<Data.AdHoc>();

		// Hot Outlook
		public List<int> hotOutlookIds = new List<int>();

		// Sales
		public Dictionary<int, Data.DiscountedOutlook> discountedOutlooks = new Dictionary<int, Data.DiscountedOutlook>();

		// Normal Game
		public List<Data.GameInvitation> gameInvitations = new List<Data.GameInvitation>();
		
		public List<string> ignoredInvitationHashs = new List<string>();
		
		public List<string> rejectedInvitationHashs = new List<string>();

		// view preference
		public Vector2 viewPref_socialFriendListScroll = Vector2.zero;
		public Vector2 viewPref_socialFacebookFriendListScroll = Vector2.zero;
		int _viewPref_socialFriendListSelectedUserId;
		int _viewPref_socialFriendRequestListSelectedUserId;

		public int viewPref_jewelGallery_SelectedJewelId;

		public int viewPref_jewelPanel_SelectedJewelUid;

		// match preference
		public int matchPref_leaguePointsAdjust = 500;
		public float matchPref_leaguePointsAdjustInterval = 5.0f;
		public int matchPref_leaguePointsAdjustTimesLimit = 5;
		public bool matchPref_availableToAllAfterLimit = true;
		public bool matchPref_isRankQuery;

		/// <summary>
		/// The server addresses are copied once at construction, so changes made later in
		/// RSProductionData do not reach this instance.
		/// </summary>
		public RuntimeData() {
			apiServerAddress = RSProductionData.Get().apiServerAddress;
			photonServerAddress = RSProductionData.Get().photonServerAddress;
		}

		public Data.User user { 
			get { return _user; } 
		}

		/// <summary>
		/// Created on first read, so callers never receive null, even before any league data has
		/// been loaded.
		/// </summary>
		public Data.League leagueData {
			get {
				if (_leagueData == null)
					_leagueData = new Data.League();
				return _leagueData;
			}
		}

		/// <summary>
		/// Replaces the whole dictionary, so records missing from the new array are dropped;
		/// foreach throws if the array itself is null.
		/// </summary>
		public void UpdateRedeemRecord(RedeemRecord[] redeeRecordJsons) {
			redeemCodes = new Dictionary<GameRedeemCode, Data.RedeemRecord>();
			foreach (var record in redeeRecordJsons) {
				AddRedeemRecord(record);
			}
		}

		public void AddRedeemRecord(RedeemRecord redeeRecordJson) {
			var record = new Data.RedeemRecord(redeeRecordJson);
			// Deduplicates by code value and not by key object identity; the first record with a
			// given code wins, and later ones are silently skipped.
			if (!redeemCodes.Keys.ToList().Exists(x=>x.code == record.gameRedeemCode.code))
			redeemCodes.Add(record.gameRedeemCode, record);
		}
		

		
		/// <summary>
		/// Builds a fresh User from the server JSON and then re-applies any changes still pending
		/// in PPs.baseData, so that local edits not yet confirmed by the server survive the
		/// refresh.
		/// </summary>
		public void UpdateUser(User jsonUser) {
			_user = new Data.User(jsonUser);

			if (PPs.baseData.pendingUpdate_CurrentCharacter > 0)
				_user.SwitchCharacter(Common.CharacterId2CharacterEnum(PPs.baseData.pendingUpdate_CurrentCharacter));
			if (!string.IsNullOrEmpty(PPs.baseData.pendingUpdate_Outlooks))
				_user.ApplyOutlooks(PPs.baseData.pendingUpdate_Outlooks);
			if (PPs.baseData.isPendingUpdate_TalentsVal)
				_user.userTalentManager.ApplyFromString(PPs.baseData.pendingUpdate_Talents);
			if (PPs.baseData.isPendingUpdate_ReforgesVal)
				_user.ApplyFromReforgeString(PPs.baseData.pendingUpdate_Reforges);

			// DontRequireReceiver means no error is raised when nothing under the Activity handles
			// OnUserInfoUpdateBC.
			Game.GetActivity().BroadcastMessage("OnUserInfoUpdateBC", SendMessageOptions.DontRequireReceiver);
		}

		
		/// <summary>
		/// Diamonds are reordered by the fixed diamondSortList, which holds the only ids kept. For
		/// example, JSON ids {2, 1, 99} become [1, 2], because 1 precedes 2 in the list and 99 is
		/// absent. When two products share an id, Find keeps only the first. Coins stay in JSON
		/// order.
		/// </summary>
		public void UpdatePurchasseProducts(DiamondData[] diamondProductsJson, CoinData[] coinProductsJson, int expireTime) {
			productExpireTime = new ITime(expireTime);
			//diamonds
			List<Data.DiamondProduct> tempProductDiamonds = new List<Data.DiamondProduct>();
			// Both product lists are reset before the null checks, so a null array leaves its list
			// empty rather than stale.
			productCoins = new List<Data.CoinProduct>();

			if (diamondProductsJson != null) {
				diamondProductsJson.ToList().ForEach(diamondProductJson =>{
					var diamond = new Data.DiamondProduct(diamondProductJson);
					tempProductDiamonds.Add(diamond);
				});
			}
			productDiamonds = new List<Data.DiamondProduct>();
			foreach (var sortKey in diamondSortList.ToList()){
				int pointer = sortKey;
				var diamond = tempProductDiamonds.Find(x=>x.diamondId == pointer);
				if (diamond != null) 
					productDiamonds.Add(diamond);
			}

			if (coinProductsJson != null) {
				coinProductsJson.ToList().ForEach(coinProductJson =>{
					productCoins.Add(new Data.CoinProduct(coinProductJson));
				});
			}
		}

		/// <summary>
		/// Only ids already present in outlookDb are kept, so calling this before
		/// UpdateOutlookDatabase yields an empty result; duplicate ids are ignored.
		/// </summary>
		public void UpdateOwnedOutlooks(int[] ownedOutlookKeys) {
			ownedOutlooks = new Dictionary<int, OutlookData.PartsData>();
			
			if (ownedOutlookKeys != null) {
				ownedOutlookKeys.ToList().ForEach(id => {
					if (Game.runtimeData.outlookDb.ContainsKey(id) && !ownedOutlooks.ContainsKey(id))
						ownedOutlooks.Add(id,Game.runtimeData.outlookDb[id]);
				});
			}
		}


		
		public bool isFriendListFull {
			get { 
				return false;
			}
		}
		/// <summary>
		/// Drops requests whose Friend is already marked isFriend; a null dictionary yields an
		/// empty list.
		/// </summary>
		public List<Data.Friend> filteredFriendRequests {
			get 
			{
				if (friendRequests == null)
					return new List<Data.Friend>();
				return friendRequests.Values.ToList().FindAll(x=>x.isFriend == false);
			}
		}

		/// <summary>
		/// Stamps lastFriendListUpdateTime and rebuilds the dictionary keyed by searchKey;
		/// Dictionary.Add throws if two entries share a searchKey.
		/// </summary>
		public void UpdateFriends(SimpleUser[] simpleUserJsons) {
			lastFriendListUpdateTime = new ITime(); 
			ownedFriends = new Dictionary<int, Data.Friend>();
			if (simpleUserJsons != null) {
				simpleUserJsons.ToList().ForEach(simpleUserJson => {
					ownedFriends.Add(simpleUserJson.searchKey, new Data.Friend(simpleUserJson));
				});
			}
		}

		public void UpdateFriendRequests(SimpleUser[] simpleUserJsons) {
			friendRequests = new Dictionary<int, Data.Friend>();
			if (simpleUserJsons != null) {
				simpleUserJsons.ToList().ForEach(simpleUserJson => {
					friendRequests.Add(simpleUserJson.searchKey, new Data.Friend(simpleUserJson));
				});
			}
		}
		
		/// <summary>
		/// Builds a new dictionary on each read, so changes made to it do not affect ownedFriends.
		/// </summary>
		public Dictionary<int, Data.Friend> ownedOnlineFriends {
			get {
				Dictionary<int, Data.Friend> tempList = new Dictionary<int, Data.Friend>();
				ownedFriends.Values.ToList().ForEach(friend => {
					if (friend.isOnline)
						tempList.Add(friend.searchKey, friend);
				});
				return tempList;
			}
		}

		public List<Data.Friend> higherRankFriends {
			get {
				
				List<Data.Friend> tempList = new List<Data.Friend>();
				ownedFriends.Values.ToList().ForEach(friend => {
					// The comparison is strict, so friends with exactly the user's points are
					// excluded; user must already be set by UpdateUser.
					if (friend.rank.currentPoint > user.rank.currentPoint)
						tempList.Add(friend);
				});
				return tempList;
			}
		}

		/// <summary>
		/// Returns the Facebook users not already linked to an owned friend. It matches facebookUid
		/// against each owned friend's facebook.facebookUid, and re-runs that inner scan for every
		/// candidate.
		/// </summary>
		public List<Data.FacebookUser> filteredFacebookFriends {
			get 
			{
				var facebookUsers = from c in facebookFriends
									where !ownedFriends.Select(o=>o.Value.facebook.facebookUid).Contains(c.facebookUid)
									select c;
				return facebookUsers.ToList();
			}
		}

		/// <summary>
		/// Clears the list first, so a null input leaves it empty; duplicate fids keep only the
		/// first entry.
		/// </summary>
		public void UpdateFacebookFriends(List<FacebookController.FacebookFriend> facebookFriendsRaw) {
			facebookFriends = new List<Data.FacebookUser>();
			if (facebookFriendsRaw != null) {
				facebookFriendsRaw.ToList().ForEach(facebookFriendRaw => {
					if (!facebookFriends.Exists(x=>x.facebookUid ==facebookFriendRaw.fid))
						facebookFriends.Add(new Data.FacebookUser(facebookFriendRaw));
				});
			}
		}

		/// <summary>
		/// The expiry time is updated on every call, but outlookDb is rebuilt only when
		/// outlooksJson is non-null; otherwise the previous table stays in place.
		/// </summary>
		public void UpdateOutlookDatabase(ApiJson.DatabaseApi.OutlookData[] outlooksJson, int outlookExpire) {
			outlookDbExpireTime = new ITime(outlookExpire);
			if (outlooksJson != null) {
				outlookDb = new Dictionary<int, OutlookData.PartsData>();
				Dictionary<int, OutlookData.PartsData> tempDb = new Dictionary<int, OutlookData.PartsData>();
				//decorattion calculation
				OutlookData outlook = OutlookData.GetData();
				// Indexes each part's decoration details by outlookId and each part by id in
				// tempDb; Dictionary.Add throws if either id repeats.
				outlook.partsDatas.ToList().ForEach(partData => {
					//decoration部分
					partData.decrorationMapDetailDict = new Dictionary<int, OutlookData.DecrorationMapDetail>();
					partData.decrorationMapDetails.ToList().ForEach(detail => {
						partData.decrorationMapDetailDict.Add(detail.outlookId, detail);
					});


					tempDb.Add(partData.id, partData);
				});
				// Only outlooks present in both the local OutlookData and the server JSON enter
				// outlookDb, with price, availability and event flags taken from the server.
				outlooksJson.ToList().ForEach(outlookJson => {
					if (tempDb.ContainsKey(outlookJson.outlookId)) {
						var partData = tempDb[outlookJson.outlookId];
						// priceType 1 means coins; any other value is treated as diamonds.
						partData.buyType = (outlookJson.priceType == 1)?BuyType.COIN:BuyType.DIAMOND;
						partData.isAvailable = outlookJson.isAvailable;
						partData.isEventOutlook = outlookJson.isEventOutlook;
						partData.cost = outlookJson.price;
						// Dictionary.Add throws if the server sends the same outlookId twice.
						outlookDb.Add(outlookJson.outlookId, partData);
					}
				});
			}
		}
		
		
		/// <summary>
		/// Each login list replaces the previous one wholesale; Enumerable.ToList throws on a null
		/// source, so every array on loginResult is expected to be non-null.
		/// </summary>
		public void UpdateAnnouncements(API.User.Login.UserLoginResult loginResult) {
			announcements = new List<Data.Announcement>();
			loginResult.announcements.ToList().ForEach(announcementJson => announcements.Add(new Data.Announcement(announcementJson)));
			
			adHocs = new List<Data.AdHoc>();
			loginResult.adHocs.ToList().ForEach(adHocJson => adHocs.Add(new Data.AdHoc(adHocJson)));

			adHocsDiscount = new List<Data.AdHoc>();
			loginResult.adHocsDiscount.ToList().ForEach(adHocJson => adHocsDiscount.Add(new Data.AdHoc(adHocJson)));
			
			marqees = loginResult.marquees.ToList();
		}

		/// <summary>
		/// Both collections are reset first, so a null field leaves them empty; when a discounted
		/// outlookId repeats, the first entry wins.
		/// </summary>
		public void UpdateSalesAndHotOulook(API.User.Login.UserLoginResult loginResult) {
			hotOutlookIds = new List<int>();
			discountedOutlooks = new Dictionary<int, Data.DiscountedOutlook>();

			if (loginResult.hotOutlookIds != null)
				hotOutlookIds = loginResult.hotOutlookIds.ToList();

			if (loginResult.discountedOutlooks != null) {
				foreach (DiscountedOutlook discountedOutlookJson in loginResult.discountedOutlooks) {
					if (!discountedOutlooks.ContainsKey(discountedOutlookJson.outlookId)) {
						discountedOutlooks.Add(discountedOutlookJson.outlookId,new Data.DiscountedOutlook(discountedOutlookJson));
					}
				}
			}
		}

		public List<Data.GameInvitation> unrejectedInvitations {
			get {
				List<Data.GameInvitation> list = new List<Data.GameInvitation>();
				foreach (Data.GameInvitation invitation in gameInvitations) {
					if (!rejectedInvitationHashs.Contains(invitation.invitationHash))
						list.Add(invitation);
				}
				return list;
			}
		}

		/// <summary>
		/// Builds on unrejectedInvitations, so the result excludes invitations whose hash is either
		/// rejected or ignored.
		/// </summary>
		public List<Data.GameInvitation> unignoredInvitations {
			get {
				List<Data.GameInvitation> list = new List<Data.GameInvitation>();
				foreach (Data.GameInvitation invitation in unrejectedInvitations) {
					if (!ignoredInvitationHashs.Contains(invitation.invitationHash))
						list.Add(invitation);
				}
				return list;
			}
		}


		/// <summary>
		/// The stored id is kept as set, but reads return 0 once that user is no longer in
		/// ownedFriends, so a stale selection reads as no selection.
		/// </summary>
		public int viewPref_socialFriendListSelectedUserId {
			get {
				return Game.runtimeData.ownedFriends.ContainsKey(_viewPref_socialFriendListSelectedUserId) ? _viewPref_socialFriendListSelectedUserId : 0;

			} set {
				_viewPref_socialFriendListSelectedUserId = value;
			}
		}

		/// <summary>
		/// Same rule as the friend-list selection, checked against friendRequests instead.
		/// </summary>
		public int viewPref_socialFriendRequestListSelectedUserId {
			get {
				return Game.runtimeData.friendRequests.ContainsKey(_viewPref_socialFriendRequestListSelectedUserId) ? _viewPref_socialFriendRequestListSelectedUserId : 0;
				
			} set {
				_viewPref_socialFriendRequestListSelectedUserId = value;
			}
		}

	}

	public class RewardController {
		public Dictionary<int, Data.Reward> unclaimedRewards = new Dictionary<int, Data.Reward>();

		/// <summary>
		/// Merges rather than replaces: a later reward with the same rewardId overwrites the
		/// earlier one, and rewards absent from the array stay unclaimed; null or empty input
		/// changes nothing.
		/// </summary>
		public void UpdateUnclaimedRewards(Reward[] rewardsJson) {
			if (rewardsJson != null && rewardsJson.Length > 0) {
				foreach (var rewardJson in rewardsJson) {
					var reward = new Data.Reward(rewardJson);
					if (unclaimedRewards.ContainsKey(reward.rewardId))
						unclaimedRewards[reward.rewardId] = reward;
					else
						unclaimedRewards.Add(reward.rewardId, reward);
				}
			}
		}

		public bool haveUnclaimedReward { get { return unclaimedRewards.Count > 0; } }
		
		/// <summary>
		/// When the reward exists, onComplete runs only when the dialog's OK button is pressed;
		/// otherwise it runs immediately and synchronously.
		/// </summary>
		public void ClaimReward(int rewardId, Action onComplete) {
			if  (unclaimedRewards.ContainsKey(rewardId)) {
				Data.Reward reward = unclaimedRewards[rewardId];
				// Removed before the dialog shows, so a second claim for the same id takes the
				// else branch and just calls onComplete.
				unclaimedRewards.Remove(rewardId);
				DialogSetting ds = new DialogSetting();
				ds.SetTitle(reward.dialogTitle);
				ds.SetSubTitle(reward.dialogDescription);
				ds.SetObject(reward.GetDialogObject(), 1f);
				ds.SetDialogIcon("UI_Icon_GiftUnbox", 1f);
				ds.AddButton("@button.ok", onComplete, true);
				AudioManager.sfx.Play(SfxIds.UI_UNBOX);
				DialogController.Show(ds);
			}
			else {
				onComplete();
			}
		}
	}
	
	/// <summary>
	/// Reading _instance creates the core object if needed, so the new component always ends up
	/// parented under "[Game Core]" with its local position and scale reset.
	/// </summary>
	public static T CreateSystemComponent<T>(string name) where T : iMono {
		T mono = new GameObject(name).AddComponent<T>();
		mono.transform.parent = _instance.transform;
		mono.transform.localPosition = Vector3.zero;
		mono.transform.localScale = Vector3.one;
		return mono;
	}

	/// <summary>
	/// Lazily created and stored on the singleton, so a Restart that destroys the core object also
	/// discards this data.
	/// </summary>
	public static Game.Database database {
		get {
			if (_instance._database == null) {
				_instance._database = new Game.Database();
			}
			return _instance._database;
		}
	}

	public static Game.RuntimeData runtimeData {
		get {
			if (_instance._runtimeData == null) {
				_instance._runtimeData = new Game.RuntimeData();
			}
			return _instance._runtimeData;
		}
	}

	private Database _database;
	private RuntimeData _runtimeData;
	
	private static Game __instance;
	private Activity _activity;

	/// <summary>
	/// A destroyed Unity object compares equal to null, so after Restart the next access creates a
	/// new "[Game Core]" object.
	/// </summary>
	private static Game _instance { 
		get {
			if (__instance == null) {
				GameObject go = new GameObject("[Game Core]");
				go.transform.localPosition= Vector3.zero;
				Game mono = go.AddComponent<Game>();
				__instance = mono;
			}
			return __instance;
		}
	}

	/// <summary>
	/// On first use the Activity prefab is loaded as a child of this object, renamed and given
	/// Setup(); later calls return the same instance.
	/// </summary>
	private Activity activity {
		get {
			if (_activity == null) {
				_activity = PrefabLoader.Load<Activity> (PrefabID.Activity_Prefab, transform, new Vector3(8000,8000,8000));
				_activity.gameObject.name = "+MainActivity+";
				_activity.Setup();
			}
			return _activity;
		}
	}

	/// <summary>
	/// Destroys the core object and clears RSProductionData before loading scene index 1, so
	/// Database, RuntimeData and Activity are rebuilt on next access.
	/// </summary>
	public static void Restart () {
		DestroyObject (__instance.gameObject);
		RSProductionData.Clear ();
		Application.LoadLevel (1);
	}

	public static Activity GetActivity() {
		return _instance.activity;
	}
	
	public static ActivityCamera GetActivityCamera() {
		return _instance.activity.activityCamera;
	}

	public static ActivityCamera GetPlatformCamera() {
		return _instance.activity.platformCamera;
	}

	public static ActivityCamera GetDialogCamera() {
		return _instance.activity.dialogCamera;
	}

	public static ActivityCamera GetBuyAssetCamera() {
		return _instance.activity.buyAssetCamera;
	}

	public static BaseCamera GetBaseCamera() {
		return _instance.activity.baseCamera;
	}

	public static void Vibrate() {
	}
}
