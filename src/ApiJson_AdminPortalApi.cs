/*
 * Parses settings and catalogue data into typed records: one Config object plus per-entry records
 * for characters, achievements, outlooks, diamond and coin packs, translations and login bonuses.
 * Each class hands its dictionary to the JsonObject base and copies keys onto fields in
 * DeserializeFromDict, passing a fallback value for each key. Several fields read keys named
 * differently from the field. Every SerializeToDict here returns a new empty dictionary, so these
 * records carry no data back out.
 */
using System;
using System.Collections.Generic;
using Data;

public partial class ApiJson {

	// ---------------------------------------------------------------
	/// <summary>
	/// Request and Responses that define the adminportalapi
	/// </summary>
	//  ---------------------------------------------------------------
	public class DatabaseApi {

		/// <summary>
		/// Server-driven settings read from one object. Every TryGet call writes its field through
		/// an out argument, which C# requires the callee to assign, so the initializers below are
		/// replaced whenever DeserializeFromDict runs.
		/// </summary>
		public class Config : JsonObject {

			public string name = String.Empty;
			public int friendsMax;
			public int translationVersion;
			public int inviterReward;
			public int inviteeReward;
			public string linkPrivacyPolicy = String.Empty;
			public string linkTermOfService = String.Empty;
			public string linkNews = string.Empty;
			public string gameServerAddress = String.Empty;
			public string apiServerAddress = String.Empty;
			public string mycardPaymentAddress = String.Empty;
			public int renameGems;
			public bool featureRedeem;
			public bool normalGameEnabled;
			public int characterMaxLevel = 10;
			public int jewelUnmountGems = 50;
			/// <summary>
			/// Starts with five zeros, and unlockMineSlotGems with four. TryGetIntArray's out
			/// argument replaces both arrays, so their length afterwards depends on what it
			/// assigns, not on these sizes.
			/// </summary>
			public int[] jewelSellCoins = new int[5];
			public int[] unlockMineSlotGems = new int[4];
			public int jewelInventoryMax = 100;
			public float leagueSeasonModifier = 0.7f;

			/// <summary>
			/// The translation version client uses
			/// </summary>
			public int currentTranslationVersion = -1;
			public bool isTapjoyEnable = true;

			public Config (string jsonString) : base(jsonString) {
			}
			
			public Config (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {

				TryGetString ("name", out name, String.Empty);
				TryGetInt ("friendsMax", out friendsMax, 0);
				TryGetInt ("translationVersion", out translationVersion, 0);
				// These links come from keys named differently from their fields: "privacyPolicy",
				// "termOfService" and "newsUrl".
				TryGetString ("privacyPolicy", out linkPrivacyPolicy, String.Empty);
				TryGetString ("termOfService", out linkTermOfService, String.Empty);
				TryGetString ("newsUrl", out linkNews, string.Empty);
				// The two server addresses are likewise read from differently named keys and kept
				// as plain text, with an empty string as fallback.
				TryGetString ("photonIP", out gameServerAddress, String.Empty);
				TryGetString ("apiServerIP", out apiServerAddress, String.Empty);
				TryGetString ("mycardPaymentAddress", out mycardPaymentAddress, "http://www.payments.example/mycard/deposit");
				TryGetInt ("renameGems", out renameGems, 0);
				// "feature_1" and "feature_2" map to featureRedeem and isTapjoyEnable, and both
				// fall back to false.
				TryGetBool ("feature_1", out featureRedeem, false);
				TryGetBool ("feature_2", out isTapjoyEnable, false);
				TryGetBool ("normalGameEnabled", out normalGameEnabled, false);
				TryGetInt ("characterMaxLevel", out characterMaxLevel, 10);
				TryGetInt ("jewelUnmountGems", out jewelUnmountGems, 0);
				TryGetIntArray ("jewelSellCoins", out jewelSellCoins);
				TryGetIntArray ("unlockMineSlotGems", out unlockMineSlotGems);
				TryGetInt ("jewelInventoryMax", out jewelInventoryMax, 50);
				// The float fallback passed here is the same 0.7 as the initializer.
				TryGetFloat ("leagueSeasonModifier", out leagueSeasonModifier, 0.7f);
				
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				return new Dictionary<string, object>();
			}
			
		}
		
		/// <summary>
		/// Catalogue entry for one character: its price, two default ids and an availability flag,
		/// with 0 or false as fallbacks.
		/// </summary>
		public class CharacterData : JsonObject {
		
			public int characterId;
			public int price;
			public int defaultUpperId;
			public int defaultLowerId;
			public bool isAvailable;

			public CharacterData (string jsonString) : base(jsonString) {
			}
			
			public CharacterData (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {

				TryGetInt ("characterId", out characterId, 0);
				TryGetInt ("price", out price, 0);
				TryGetInt ("defaultUpperId", out defaultUpperId, 0);
				TryGetInt ("defaultLowerId", out defaultLowerId, 0);
				TryGetBool ("isAvailable", out isAvailable, false);
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				return new Dictionary<string, object>();
			}
		}
		
		public class AchievementData : JsonObject {
			
			public int achievementId;
			public int points;
			public int rewardType;
			public int rewardValue;
			
			public AchievementData (string jsonString) : base(jsonString) {
			}
			
			public AchievementData (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {
				
				TryGetInt ("achievementId", out achievementId, 0);
				TryGetInt ("points", out points, 0);
				TryGetInt ("rewardType", out rewardType, 0);
				TryGetInt ("rewardValue", out rewardValue, 0);
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				return new Dictionary<string, object>();
			}
		}

		/// <summary>
		/// Outlook catalogue entry; price and priceType are separate integers, and both flags fall
		/// back to false.
		/// </summary>
		public class OutlookData : JsonObject {
		
			public int outlookId;
			public int priceType;
			public int price;
			public bool isAvailable;
			public bool isEventOutlook;

			public OutlookData (string jsonString) : base(jsonString) {
			}
			
			public OutlookData (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {
				
				TryGetInt ("outlookId", out outlookId, 0);
				TryGetInt ("priceType", out priceType, 0);
				TryGetInt ("price", out price, 0);
				TryGetBool ("isAvailable", out isAvailable, false);
				TryGetBool ("isEventOutlook", out isEventOutlook, false);
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				return new Dictionary<string, object>();
			}
		}

		/// <summary>
		/// thirdPartyProductId and displayPrice are strings, while diamonds and thirdPartyPlatform
		/// are integers, so no arithmetic is done on the displayed price here.
		/// </summary>
		public class DiamondData : JsonObject {
			
			public int diamondId;
			public int thirdPartyPlatform;
			public string thirdPartyProductId = string.Empty;
			public int diamonds;
			public string displayName = string.Empty;
			public string displayPrice = string.Empty;
			public string spriteName = string.Empty;

			public DiamondData (string jsonString) : base(jsonString) {
			}
			
			public DiamondData (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {
				
				TryGetInt ("diamondId", out diamondId, 0);
				TryGetInt ("thirdPartyPlatform", out thirdPartyPlatform, 0);
				TryGetInt ("diamonds", out diamonds, 0);
				TryGetString ("displayName", out displayName, string.Empty);
				TryGetString ("displayPrice", out displayPrice, string.Empty);
				TryGetString ("thirdPartyProductId", out thirdPartyProductId, string.Empty);
				TryGetString ("spriteName", out spriteName, string.Empty);
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				return new Dictionary<string, object>();
			}
		}

		/// <summary>
		/// Coin pack entry whose price is an integer, unlike DiamondData's string displayPrice.
		/// </summary>
		public class CoinData : JsonObject {
			
			public int coinId;
			public int coins;
			public int price;
			public string displayName = string.Empty;
			public string spriteName = string.Empty;

			public CoinData (string jsonString) : base(jsonString) {
			}
			
			public CoinData (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {
				
				TryGetInt ("coinId", out coinId, 0);
				TryGetInt ("coins", out coins, 0);
				TryGetInt ("price", out price, 0);
				TryGetString ("displayName", out displayName, string.Empty);
				TryGetString ("spriteName", out spriteName, string.Empty);
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				return new Dictionary<string, object>();
			}
		}

		public class TranslationData : JsonObject {
		
			public string translationKey = String.Empty;
			public string zh = String.Empty;
			public string en = String.Empty;

			public TranslationData (string jsonString) : base(jsonString) {
			}
			
			public TranslationData (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {
				
				TryGetString ("translationKey", out translationKey, String.Empty);
				TryGetString ("zh", out zh, String.Empty);
				TryGetString ("en", out en, String.Empty);

				// The key is lowercased (current culture) and trimmed after reading, so "
				// Menu_Title " is stored as "menu_title". Any lookup against these keys has to
				// normalise its own key the same way to match.
				this.translationKey = this.translationKey.ToLower().Trim();
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				return new Dictionary<string, object>();
			}
		}

		public class LoginBouns : JsonObject {
			
			public int bounsType;
			public int bounsValue;
			
			public LoginBouns (string jsonString) : base(jsonString) {
			}
			
			public LoginBouns (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {
				
				// The JSON keys are spelled "bonusType" and "bonusValue", while the fields are
				// bounsType and bounsValue.
				TryGetInt ("bonusType", out bounsType, 0);
				TryGetInt ("bonusValue", out bounsValue, 0);
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				return new Dictionary<string, object>();
			}
		}
	}
}
