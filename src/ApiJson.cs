/*
 * Turns decoded API JSON into typed objects. Classes built on JsonObject take a key/value
 * dictionary, and classes built on JsonArray take a positional list. Each class passes its input
 * to the base constructor and fills its fields in an overridden DeserializeFromDict, using the
 * TryGet helpers. Nested objects and lists are wrapped entry by entry in the matching class and
 * collected into arrays. User and Player read their own keys and then run BaseUser's parsing,
 * which keeps the raw dictionary for SerializeToDict and GetSerializedString; most other classes
 * serialize to a new empty dictionary.
 */
using System;
using System.Collections.Generic;
using Data;
using MiniJSON;

// This partial class defines all the json request and responses on all api request
// It is prefered that every json uses declared class as wrapper, instead of direct use of
// JsonObject wrapper or Dictionary<string, object>
public partial class ApiJson {
#region Basic Response and Error Class
	
	// ---------------------------------------------------------------
	/// <summary>
	/// wrapper Response and Error the , warning returned value is always in
	/// form of Response.
	/// </summary>
	//  ---------------------------------------------------------------
	public class Response {

		/// <summary>
		/// Error payload: errorCode and errorMessage are read through the TryGet helpers, and the
		/// raw errorMessage value is also kept in errorObject, whatever its type.
		/// </summary>
		public class ErrorResult : JsonObject {
			/// <summary>
			/// if this errorCode is not zero, means this error message is required to be shown to user
			/// </summary>
			public int errorCode;
			
			/// <summary>
			/// for shortcut annoter, do not use this field
			/// </summary>
			public string errorMessage = String.Empty;
			
			/// <summary>
			/// if this error is caused by platform, that means internal error, this is the error object returned
			/// </summary>
			public object errorObject;

			public ErrorResult (string jsonString) : base(jsonString) {
			}

			public ErrorResult (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}

			public override void DeserializeFromDict (Dictionary<string, object> dict)
			{

				TryGetInt ("errorCode", out errorCode, 0);
				TryGetString("errorMessage", out errorMessage, String.Empty);
				
				// errorObject is assigned only when the key is present and its value is not null;
				// otherwise it keeps its current value, which is null on a new object. A plain
				// string message ends up in both errorMessage and errorObject.
				if(dict != null && dict.ContainsKey("errorMessage") && dict["errorMessage"] != null) {
					errorObject = dict["errorMessage"];
				}
			}

      /// <summary>
      /// A new empty dictionary comes back, so serializing an ErrorResult carries none of its
      /// fields. Every class in this file whose SerializeToDict is written like this behaves the
      /// same way.
      /// </summary>
      public override Dictionary<string, object> SerializeToDict ()
      {
        return new Dictionary<string, object>();
      }
      
		}


		//  ---------------------------------------------------------------
		/// <summary>
		/// only for login api response
		/// </summary>
		//  ---------------------------------------------------------------
		public class AccountData : JsonObject {

			/// <summary>
			/// Both strings start empty and DeserializeFromDict passes String.Empty as the fallback
			/// argument for each key, so a payload without uid or secret leaves empty strings
			/// rather than null.
			/// </summary>
			public string uid = String.Empty;
			public string secret = String.Empty;


			public AccountData (string jsonString) : base(jsonString) {
			}
			
			public AccountData (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {

				TryGetString ("uid", out uid, String.Empty);
				TryGetString ("secret", out secret, String.Empty);
				
			}

      public override Dictionary<string, object> SerializeToDict()
      {
        return new Dictionary<string, object>();
      }
		}

	}
#endregion
	
#region Client Summary Class, including any information that should be shown to other user
	
	/// <summary>
	/// The simple class that decribes some user as a simple summary
	/// </summary>
	public class UserSummary : JsonObject {
	
		/// <summary>
		/// An int here, taken from searchKey in the BaseUser constructor. It is not the string uid
		/// of AccountData.
		/// </summary>
		public int uid;
		public string username = String.Empty;
		public int currentLevel;
		public string facebookId = String.Empty;
		public string outlookString = String.Empty;

		public UserSummary(string jsonString) : base(jsonString) {}
		public UserSummary(Dictionary<string, object> jsonObject) : base(jsonObject) {}
		
		/// <summary>
		/// This BaseUser is not GameApi.BaseUser, which is nested inside GameApi and so out of
		/// scope at this level; the type used here exposes gameLevel, facebook and
		/// currentCharacter. The five values copied are the same five that isSyncWithUser
		/// recomputes, and a null argument throws at the first member access.
		/// </summary>
		public UserSummary(BaseUser baseUser) {

			uid = baseUser.searchKey;
			username = baseUser.name;
			currentLevel = baseUser.gameLevel.level;
			facebookId = baseUser.facebook.facebookUid;
			// The outlook set is stored as its ToString text, so later comparisons depend on that
			// text alone.
			outlookString = baseUser.currentCharacter.outlookSet.ToString();
		}

		public override void DeserializeFromDict (Dictionary<string, object> dict)
		{

			TryGetInt ("uid", out uid, 0);
			TryGetInt ("currentLevel", out currentLevel, 0);
			TryGetString ("username", out username, String.Empty);
			TryGetString ("facebookId", out facebookId, String.Empty);
			TryGetString ("outlookString", out outlookString, String.Empty);
		}
		
    /// <summary>
    /// Writes exactly the five keys that DeserializeFromDict reads, so a summary survives a
    /// serialize/deserialize round trip. Most classes in this file do not, because their
    /// SerializeToDict returns an empty dictionary.
    /// </summary>
    public override Dictionary<string, object> SerializeToDict ()
    {
        return new Dictionary<string, object>() {

			{"uid", uid},
			{"currentLevel", currentLevel},
			{"username", username},
			{"facebookId", facebookId},
			{"outlookString", outlookString}

        };
    }

		/// <summary>
		/// Recomputes each value the constructor copied and returns false at the first mismatch,
		/// checking uid, name, level, facebook id and outlook text in that order. A summary just
		/// built with UserSummary(baseUser) returns true until one of those five changes on the
		/// user.
		/// </summary>
		public bool isSyncWithUser(BaseUser baseUser) {
			
			if(uid != baseUser.searchKey)
				return false; 
			
			if(username != baseUser.name)
				return false;
			
			if(currentLevel != baseUser.gameLevel.level)
				return false;
			
			if(facebookId != baseUser.facebook.facebookUid)
				return false;
			
			if(outlookString != baseUser.currentCharacter.outlookSet.ToString())
				return false;

			return true;
			
		}
		
	}
#endregion

#region Game Apis Response

	// ---------------------------------------------------------------
	/// <summary>
	/// all the classes describes information for game api
	/// </summary>
	// ---------------------------------------------------------------
	public class GameApi {
	
		public class NewLeague : JsonObject {

			public int fromSeason = 0;
			public int fromPoint = 0;
			public Reward[] rewards;

			public NewLeague (string jsonString) : base(jsonString) {
			}
			
			public NewLeague (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {

				TryGetInt ("fromSeason", out fromSeason, 0);
				TryGetInt ("fromPoint", out fromPoint, 0);
				
				object rewardsBox;
				List<Reward> rewardList = new List<Reward>();
				// rewards is an array after this method whenever it returns: empty when "rewards"
				// is absent, otherwise one Reward per list entry, in server order.
				if(dict.TryGetValue ("rewards", out rewardsBox)) {
					foreach(object rewardBox in rewardsBox as List<object>) {
						rewardList.Add(new Reward(rewardBox as Dictionary<string, object>));
					}
				}
				rewards = rewardList.ToArray();
			}

			public override Dictionary<string, object> SerializeToDict ()
			{
				return new Dictionary<string, object>();
			}	

		}
		
		
		/// <summary>
		/// Season number, end time and one Reward per tier. A tier is built only when its key is
		/// present, so a missing tier leaves that field null, and callers must check each tier
		/// separately.
		/// </summary>
		public class LeagueSetting: JsonObject {
			
			public int season;
			public int seasonEndTime;
			public Reward rewardWood;
			public Reward rewardBronze;
			public Reward rewardSliver;
			public Reward rewardGold;
			public Reward rewardPlatinum;
			public Reward rewardDiamond;
			public Reward rewardElite;
		
			public LeagueSetting (string jsonString) : base(jsonString) {
			}
			
			public LeagueSetting (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {
				
				TryGetInt ("season", out season, 0);
				TryGetInt ("seasonEndTime", out seasonEndTime, 0);
				if(dict.ContainsKey("rewardWood"))
 					rewardWood = new Reward(dict["rewardWood"] as Dictionary<string, object>);
				if(dict.ContainsKey("rewardBronze"))
	 				rewardBronze = new Reward(dict["rewardBronze"] as Dictionary<string, object>);
				// The key is read as "rewardSliver", matching the field name as it stands; a
				// payload under any other spelling leaves rewardSliver null.
				if(dict.ContainsKey("rewardSliver"))
					rewardSliver = new Reward(dict["rewardSliver"] as Dictionary<string, object>);
				if(dict.ContainsKey("rewardGold"))
					rewardGold = new Reward(dict["rewardGold"] as Dictionary<string, object>);
				if(dict.ContainsKey("rewardPlatinum"))
					rewardPlatinum = new Reward(dict["rewardPlatinum"] as Dictionary<string, object>);
				if(dict.ContainsKey("rewardDiamond"))
					rewardDiamond = new Reward(dict["rewardDiamond"] as Dictionary<string, object>);
				if(dict.ContainsKey("rewardElite"))
					rewardElite = new Reward(dict["rewardElite"] as Dictionary<string, object>);
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				return new Dictionary<string, object>();
			}	
			
		}

		/// <summary>
		/// Decodes a positional array, not an object: index 0 searchKey, 1 facebookUid, 2 name, 3
		/// exp, 4 eliteSeason, 5 currentPoint, 6 peakPoint, 7 groupRank, 8 groupLifting. Changing
		/// the order in the server array shifts every field after the change.
		/// </summary>
		public class LeagueUser : JsonArray {

			public int searchKey;
			public string facebookUid = String.Empty;
			public string name = String.Empty;
			public int exp;
			public int eliteSeason = -1;
			public int currentPoint;
			public int peakPoint;
			public int groupRank;
			public int groupLifting;

			public LeagueUser (string jsonString) : base(jsonString) {
			}
			
			public LeagueUser (List<object> objects) : base(objects) {
			}
			
			public override void DeserializeFromDict (List<object> objects) {

				TryGetInt (0, out searchKey, 0);
				TryGetString(1, out facebookUid, string.Empty);
				TryGetString(2, out name, string.Empty);
				TryGetInt (3, out exp, 0);
				TryGetInt (4, out eliteSeason, 0);
				TryGetInt (5, out currentPoint, 0);
				TryGetInt (6, out peakPoint, 0);
				TryGetInt (7, out groupRank, 0);
				TryGetInt (8, out groupLifting, 0);
			}			
		}

		/// <summary>
		/// Positional array whose index 5 carries the rank as one comma-separated string, which is
		/// split into rankSeason, rankCurrentPoint and rankPeakPoint at the end. The array order
		/// therefore differs from the field order below, and those three fields have no index of
		/// their own.
		/// </summary>
		public class SimpleUser : JsonArray {
		
			public int searchKey;
			public string facebookUid = String.Empty;
			public string facebookName = String.Empty;
			public string name = String.Empty;
			public int exp;
			public int defaultFairy;
			public string characters = String.Empty;
			public int defaultCharacterId = 1;
			public int lastUpdated;
			public int rankSeason;
			public int rankCurrentPoint;
			public int rankPeakPoint;
			public int eliteSeason = -1;
			public string achievements = String.Empty;
			public string mountedJewelsString = String.Empty;

			public SimpleUser (string jsonString) : base(jsonString) {
			}
		
			public SimpleUser (List<object> objects) : base(objects) {
			}
		
			public override void DeserializeFromDict (List<object> objects) {

				// Holds index 5 until all other indices are read; it is split only at the end of
				// the method.
				var rankObject = string.Empty;

				TryGetInt (0, out searchKey, 0);
				TryGetString(1, out facebookUid, string.Empty);
				TryGetString(2, out facebookName, string.Empty);
				TryGetString(3, out name, string.Empty);
				TryGetInt (4, out exp, 0);
				TryGetString (5, out rankObject, string.Empty);
				TryGetInt (6, out defaultFairy, 0);
				TryGetString(7, out characters, string.Empty);
				TryGetInt (8, out defaultCharacterId, 0);
				TryGetInt (9, out lastUpdated, 0);
  			TryGetInt (10, out eliteSeason, 0);
			  TryGetString(11, out achievements, string.Empty);
			  TryGetString(12, out mountedJewelsString, string.Empty);
				// Example: "4,1200,1350" gives rankSeason 4, rankCurrentPoint 1200 and
				// rankPeakPoint 1350. A string that does not split into exactly three parts, such
				// as "4,1200", leaves all three fields unchanged (0 on a new object). A part that
				// fails int.TryParse sets only its own field to 0.
				if(!String.IsNullOrEmpty(rankObject)) {

					var rankPointsStr = rankObject.Split(',');
					if(rankPointsStr.Length == 3) {
						int.TryParse(rankPointsStr[0], out rankSeason);
						int.TryParse(rankPointsStr[1], out rankCurrentPoint);
						int.TryParse(rankPointsStr[2], out rankPeakPoint);
					}
				}
			}
		}
		
		/// <summary>
		/// Full profile shared by User, Friend and Player. Besides filling typed fields, it keeps
		/// the incoming dictionary in dict, which SerializeToDict returns as is and
		/// GetSerializedString copies.
		/// </summary>
		public class BaseUser : JsonObject {

			public int searchKey;
			public string facebookUid = String.Empty;
			public string facebookName = String.Empty;
			public string name = String.Empty;

			public int exp;
			public int defaultFairy;
			public int defaultCharacter;
			public int lastUpdated;

			public Character[] characters;
			public Item[] items;
			public Achievement[] achievements;
			public Jewel[] jewels;
			public Stats stats;
			public UserRank userRank;
			public int eliteSeason;

			/// <summary>
			/// Maps talent id to level and is filled from the "talents" object. Field initializers
			/// run before any base constructor, so the dictionary exists however early
			/// deserialization starts.
			/// </summary>
			public Dictionary<int, int> talentDict = new Dictionary<int, int>();

			public BaseUser (string jsonString) : base(jsonString) {}
			public BaseUser (Dictionary<string, object> jsonObject) : base(jsonObject) {}

			public override void DeserializeFromDict (Dictionary<string, object> dict) {

				// The raw dictionary is stored first, so SerializeToDict and GetSerializedString
				// see exactly what was received, including keys this class never parses. User and
				// Player reach this line through their base calls with the same dictionary they
				// read from.
				this.dict = dict;

				TryGetInt ("searchKey", out searchKey, 0);
				TryGetString("facebookUid", out facebookUid, String.Empty);
				TryGetString("facebookName", out facebookName, String.Empty);
				TryGetString("name", out name, String.Empty);
				TryGetInt ("exp", out exp, 0);
				TryGetInt ("eliteSeason", out eliteSeason, 0);
				TryGetInt ("defaultFairy", out defaultFairy, 0);
				TryGetInt ("defaultCharacter", out defaultCharacter, 0);
				TryGetInt ("lastUpdated", out lastUpdated, 0);


				// userRank is built only when "rank" exists and stays null otherwise. In contrast,
				// stats below is always created.
				if(dict.ContainsKey("rank")) {

					userRank = new UserRank(dict["rank"] as Dictionary<string, object>);
				}

				object charactersBox;
				List<Character> characterList = new List<Character>();
				// characters, and items below, end as arrays in every successful case: empty when
				// the key is absent, otherwise one wrapped element per list entry, in server
				// order.
				if(dict.TryGetValue ("characters", out charactersBox)) {
					foreach(object characterBox in charactersBox as List<object>) {
						characterList.Add(new Character(characterBox as Dictionary<string, object>));
					}
				}
				characters = characterList.ToArray();




				object itemsBox;
				List<Item> itemList = new List<Item>();
				if(dict.TryGetValue ("items", out itemsBox)) {
					foreach(object itemBox in itemsBox as List<object>) {
						itemList.Add(new Item(itemBox as Dictionary<string, object>));
					}
				}
				items = itemList.ToArray();




				// A missing "talents" key, or a non-object value that comes through as null, leaves
				// talentDict empty.
				object talentObj;
				dict.TryGetValue("talents", out talentObj);
				var talentBox = talentObj as Dictionary<string, object>;
				if(talentBox != null) {
					foreach(KeyValuePair<string, object> pair in talentBox) {

						var intId = 0;
						var intLvl = 0;
						// Both key and value must parse as integers; the value goes through
						// ToString, so a number and a numeric string both work. {"12":3} and
						// {"12":"3"} each add talentDict[12] = 3, while {"a":3} or {"12":2.5} are
						// skipped. Two keys that parse to the same id, such as "5" and "05", make
						// Add throw.
						if(int.TryParse(pair.Key, out intId) && int.TryParse(pair.Value.ToString(), out intLvl)) {
							talentDict.Add(intId, intLvl);
						}
					}
				}
					
				object achievementsBox;
				List<Achievement> achievementList = new List<Achievement>();
				// Achievements and jewels arrive as nested arrays rather than objects, so each
				// entry is cast to List<object> for the positional Achievement and Jewel classes.
				if(dict.TryGetValue ("achievements", out achievementsBox)) {
					foreach(object achievementBox in achievementsBox as List<object>) {
						achievementList.Add(new Achievement(achievementBox as List<object>));
					}
				}
				achievements = achievementList.ToArray();
				
				
				object jewelBox;
				List<Jewel> jewelList = new List<Jewel>();
				if(dict.TryGetValue ("jewels", out jewelBox)) {
					foreach(object jewel in jewelBox as List<object>) {
						jewelList.Add(new Jewel(jewel as List<object>));
					}
				}
				jewels = jewelList.ToArray();

				// A missing "stats" key still yields a Stats built from an empty dictionary. This
				// means stats is never null once this method returns, and every counter keeps its
				// fallback of 0.
				if(dict.ContainsKey("stats")) {
					stats = new Stats(dict["stats"] as Dictionary<string, object>);
				} else {
					stats = new Stats(new Dictionary<string, object>());
				}
			}

			/// <summary>
			/// Remove on an absent key does nothing, so a Friend or Player payload without these
			/// eight keys passes through these lines unchanged. The eight keys removed are all
			/// among those User reads on top of BaseUser, and everything else, including nested
			/// lists, is serialized as received.
			/// </summary>
			public string GetSerializedString() {

				// This is a shallow copy of the dictionary held by the object, so the removals do
				// not change what SerializeToDict returns.
				var cleanUpDict = new Dictionary<string, object>(dict);

				cleanUpDict.Remove("uid");
				cleanUpDict.Remove("coins");
				cleanUpDict.Remove("diamonds");
				cleanUpDict.Remove("fairyEggs");
				cleanUpDict.Remove("qualityEggs");
				cleanUpDict.Remove("isTutorial");
				cleanUpDict.Remove("starterPackAvailable");
				cleanUpDict.Remove("fairies");

				return Json.Serialize(cleanUpDict);
			}

			/// <summary>
			/// Returns the stored dictionary itself, not a copy. Changes a caller makes to it
			/// appear in this object's later serialization and in GetSerializedString.
			/// </summary>
			public override Dictionary<string, object> SerializeToDict ()
			{
				return this.dict;
			}
			


			public class Item : JsonObject {

				public int itemId = 0;
				public int level = 0;
				public int reforge = 0;
				/// <summary>
				/// Starts as an empty array; the out argument in DeserializeFromDict replaces it
				/// with whatever TryGetIntArray assigns.
				/// </summary>
				public int[] unlockedReforge = new int[0];

				public Item (string jsonString) : base(jsonString) {}
				
				public Item (Dictionary<string, object> jsonObject) : base(jsonObject) {}
				
				public override void DeserializeFromDict (Dictionary<string, object> dict) {
					
					TryGetInt ("itemId", out itemId, 0);
					TryGetInt ("level", out level, 0);
					// The JSON keys differ from the field names: "reforgeSelected" feeds reforge
					// and "reforgeUnlocked" feeds unlockedReforge.
					TryGetInt ("reforgeSelected", out reforge, 0);
					TryGetIntArray ("reforgeUnlocked", out unlockedReforge);
				}
				
				public override Dictionary<string, object> SerializeToDict ()
				{
					return new Dictionary<string, object>();
				}
			}
			

			public class UserRank : JsonObject {
			
				public int season;
				public int currentPoint;
				public int peakPoint;
				public int groupRank;
				public int groupLifting;
				public string groupObject = String.Empty;
				public string bo3Object = String.Empty;

				public UserRank (string jsonString) : base(jsonString) {
				}
				
				public UserRank (Dictionary<string, object> jsonObject) : base(jsonObject) {
				}
				
				public override void DeserializeFromDict (Dictionary<string, object> dict) {
				
					
					TryGetInt ("season", out season, 0);
					TryGetInt ("currentPoint", out currentPoint, 0);
					TryGetInt ("peakPoint", out peakPoint, 0);
					TryGetInt ("groupRank", out groupRank, 0);
					TryGetInt ("groupLifting", out groupLifting, 0);
					// "bo3" and "group" are kept as raw strings under the field names bo3Object
					// and groupObject; nothing here parses their contents.
					TryGetString("bo3", out bo3Object, String.Empty);
					TryGetString("group", out groupObject, String.Empty);
				}
				
				public override Dictionary<string, object> SerializeToDict ()
				{
					return new Dictionary<string, object>();
				}	
				
			}
			

			/// <summary>
			/// Positional array: 0 achievementId, 1 completeTime, 2 claimTime, 3 isClaimed read as
			/// a bool with false as fallback.
			/// </summary>
			public class Achievement : JsonArray {
			
				public int achievementId;
				public int completeTime;
				public int claimTime;
	  		public bool isClaimed;
			
				public Achievement (string jsonString) : base(jsonString) {
				}
				
				public Achievement (List<object> objects) : base(objects) {
				}
				
				public override void DeserializeFromDict (List<object> objects) {

					TryGetInt (0, out achievementId, 0);
					TryGetInt (1, out completeTime, 0);
					TryGetInt (2, out claimTime, 0);
					TryGetBool (3, out isClaimed, false);
				}
			}

			public class Character : JsonObject {

				public int characterId = 0;
				public int level = 0;
				public bool unlocked = false;
				public string outlook = String.Empty;

				public Character (string jsonString) : base(jsonString) {}
				
				public Character (Dictionary<string, object> jsonObject) : base(jsonObject) {}
				
				public override void DeserializeFromDict (Dictionary<string, object> dict) {
					
					TryGetInt ("characterId", out characterId, 0);
					TryGetInt ("level", out level, 0);
					TryGetString ("outlook", out outlook, String.Empty);
					TryGetBool ("unlocked", out unlocked, false);
				}
				
				public override Dictionary<string, object> SerializeToDict ()
				{
					return new Dictionary<string, object>();
				}
			}
						
			public class Stats : JsonObject {
			
				public int loginTimes = 0;
				public int wins = 0;
				public int distanceTraveled = 0;
				public int accumulatedCoins = 0;
				public int accumulatedGems = 0;
				public int friendCount = 0;
				public int outlookCount = 0;
				public int friendlyMatchs = 0;
				public int desmondGames = 0;
				public int lizGames = 0;
				public int kapuGames = 0;
				public int pagoGames = 0;
				public int rankWood = 0;
				public int rankBronze = 0;
				public int rankSliver = 0;
				public int rankGold = 0;
				public int rankPlatium = 0;
				public int rankDiamond = 0;
				public int rankElite = 0;
				public int battleKill;
				public int battleDeath;
				public int totalRankRace;
				public int totalRankWins;
				public int maxKeepWins = 0;
				// Each season ends in one tier, so the tier counts add up to the seasons played.
				public int totalSeason { get { return rankWood + rankBronze + rankSliver + rankGold + rankPlatium + rankDiamond + rankElite; } }
				/// <summary>
				/// The integers are cast to float before dividing, so 12 kills and 5 deaths give
				/// 2.4 rather than 2. With no deaths the ratio is the kill count itself, so 12
				/// kills and 0 deaths give 12 and no division by zero happens.
				/// </summary>
				public float killDeathRatio { get { return battleDeath == 0 ? battleKill : (float)battleKill / battleDeath; } }
				public Stats (string jsonString) : base(jsonString) {
				}
				
				public Stats (Dictionary<string, object> jsonObject) : base(jsonObject) {
				}
				
				public override void DeserializeFromDict (Dictionary<string, object> dict) {
					
					TryGetInt ("loginTimes", out loginTimes, 0);
					TryGetInt ("wins", out wins, 0);
					TryGetInt ("distanceTraveled", out distanceTraveled, 0);
					TryGetInt ("accumulatedCoins", out accumulatedCoins, 0);
					TryGetInt ("accumulatedGems", out accumulatedGems, 0);
					TryGetInt ("friendCount", out friendCount, 0);
					TryGetInt ("outlookCount", out outlookCount, 0);
					TryGetInt ("friendlyMatchs", out friendlyMatchs, 0);
					TryGetInt ("desmondGames", out desmondGames, 0);
					TryGetInt ("lizGames", out lizGames, 0);
					TryGetInt ("kapuGames", out kapuGames, 0);
					TryGetInt ("pagoGames", out pagoGames, 0);
					TryGetInt ("rankWood", out rankWood, 0);
					TryGetInt ("rankBronze", out rankBronze, 0);
					TryGetInt ("rankSliver", out rankSliver, 0);
					TryGetInt ("rankGold", out rankGold, 0);
					TryGetInt ("rankPlatium", out rankPlatium, 0);
					TryGetInt ("rankDiamond", out rankDiamond, 0);
					TryGetInt ("rankElite", out rankElite, 0);

					TryGetInt ("battleKill", out battleKill, 0);
					TryGetInt ("battleDeath", out battleDeath, 0);
					TryGetInt ("totalRankRace", out totalRankRace, 0);
					TryGetInt ("totalRankWins", out totalRankWins, 0);
					TryGetInt ("maxKeepWins", out maxKeepWins, 0);
				}
				
				public override Dictionary<string, object> SerializeToDict ()
				{
					return dict; // READ ONLY
				}
			}
		
		}
		
		/// <summary>
		/// The signed-in player's profile. It reads currencies, flags, fairies and mine slots
		/// itself, then hands the same dictionary to BaseUser for the shared fields and for storing
		/// dict.
		/// </summary>
		public class User : BaseUser {
		
			public string uid = String.Empty;
			public int coins;
			public int diamonds;
			public int fairyEggs;
			public int qualityEggs;
			public bool isTutorial = false;
			public bool isStarterPackAvailable = false;

			public Dictionary<int, int> fairyDict = new Dictionary<int, int>();

			public MineSlot[] mineSlots;

			public User (string jsonString) : base(jsonString) {
			}

			public User (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}

			public override void DeserializeFromDict (Dictionary<string, object> dict) {
				
				TryGetString ("uid", out uid, String.Empty);
				TryGetInt ("coins", out coins, 0);
				TryGetInt ("diamonds", out diamonds, 0);
				TryGetInt ("fairyEggs", out fairyEggs, 0);
				TryGetInt ("qualityEggs", out qualityEggs, 0);
				TryGetBool ("isTutorial", out isTutorial, false);
				TryGetBool ("starterPackAvailable", out isStarterPackAvailable, false);

				// A missing "fairies" key resets fairyDict to a new empty dictionary, while a
				// present value that is not an object leaves it as it was. Entries follow the same
				// parsing as talents: {"2":4} adds fairyDict[2] = 4, and a non-numeric key or
				// value is skipped.
				if(dict.ContainsKey("fairies")) {
					var fairyBox = dict["fairies"] as Dictionary<string, object>;
					if(fairyBox != null) {
						foreach(KeyValuePair<string, object> pair in fairyBox) {
							
							var intId = 0;
							var intQty = 0;
							if(int.TryParse(pair.Key, out intId) && int.TryParse(pair.Value.ToString(), out intQty)) {
								fairyDict.Add(intId, intQty);
							}
						}
					}
				} else {
					fairyDict = new Dictionary<int, int>();
				}

				object mineSlotsBox;
				var mineSlotList = new List<MineSlot>();
				// mineSlots ends as an array, empty when "mineSlots" is absent; each entry must be
				// an object for the MineSlot wrapper.
				if(dict.TryGetValue ("mineSlots", out mineSlotsBox)) {
					foreach(object mineSlot in mineSlotsBox as List<object>) {
						mineSlotList.Add(new MineSlot(mineSlot as Dictionary<string, object>));
					}
				}
				mineSlots = mineSlotList.ToArray();

				// Runs after User's own keys. It fills every shared profile field and stores the
				// dictionary that User.SerializeToDict returns.
				base.DeserializeFromDict(dict);
			}
			
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				return dict; // READ ONLY
			}
		}
		
		/// <summary>
		/// Parses exactly like BaseUser. Unlike BaseUser and User, its SerializeToDict returns a
		/// new empty dictionary instead of the stored one, and Player inherits that behaviour
		/// through its own override.
		/// </summary>
		public class Friend : BaseUser {
			
			public Friend (string jsonString) : base(jsonString) {
			}
			
			public Friend (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {

				base.DeserializeFromDict(dict);
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				return new Dictionary<string, object>();
			}
		}
		
		public class Player : Friend {
			
			public int order = 0;
			public bool isAI = false;
			public int usingFairy = 0;

			public Player (string jsonString) : base(jsonString) {
			}
			
			public Player (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {
				
				TryGetInt ("order", out order, 0);
				TryGetBool ("isAI", out isAI, false);
				// The JSON key is "fairyId" while the field is usingFairy. These three keys are
				// read before the base call, which then fills the shared profile fields from the
				// same dictionary.
				TryGetInt ("fairyId", out usingFairy, 0);
				
				base.DeserializeFromDict(dict);
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				return new Dictionary<string, object>();
			}
		}

		public class FairyBox : JsonObject {
			
			public int fairyId;
			public int drawQuantity;
			
			public FairyBox (string jsonString) : base(jsonString) {
			}
			
			public FairyBox (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {
				
				TryGetInt ("fairyId", out fairyId, 0);
				TryGetInt ("drawQuantity", out drawQuantity, 0);
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				return new Dictionary<string, object>();
			}
		}
		

		/// <summary>
		/// Positional array: 0 jewelUid, 1 jewelId, 2 mountedOutlookId.
		/// </summary>
		public class Jewel : JsonArray {
		
			public int jewelUid;
			public int jewelId;
			public int mountedOutlookId;

			public Jewel (string jsonString) : base(jsonString) {
			}
			
			public Jewel (List<object> objects) : base(objects) {
			}
			
			public override void DeserializeFromDict (List<object> objects) {

				TryGetInt (0, out jewelUid, 0);
				TryGetInt (1, out jewelId, 0);
				TryGetInt (2, out mountedOutlookId, 0);
			}
		}
		
		public class MineSlot : JsonObject {
			
			public int mineSlotId;
			public bool isUnlocked;
			public int mineType;
			public int mineStartTime;
			public int mineFinishTime;

			/// <summary>
			/// Takes no JSON, so every field starts at its default (0 or false) until the caller
			/// sets it.
			/// </summary>
			public MineSlot() {}
			public MineSlot (string jsonString) : base(jsonString) {
			}
			
			public MineSlot (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {
				
				TryGetInt ("mineSlotId", out mineSlotId, 0);
				TryGetBool ("isUnlocked", out isUnlocked, false);
				TryGetInt ("mineType", out mineType, 0);
				TryGetInt ("mineStartTime", out mineStartTime, 0);
				TryGetInt ("mineFinishTime", out mineFinishTime, 0);
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				return new Dictionary<string, object>();
			}
		}
		
		public class RedeemRecord : JsonObject {
			
			public string code = string.Empty;
			public Reward reward;
			public int claimTime = 0;
			
			public RedeemRecord (string jsonString) : base(jsonString) {
			}
			
			public RedeemRecord (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {
				
				TryGetString ("code", out code, string.Empty);
				TryGetInt ("claimTime", out claimTime, 0);
				// Unlike the optional tiers in LeagueSetting, "reward" is read with the indexer,
				// so the key must be present; Dictionary throws KeyNotFoundException otherwise.
				reward = new Reward(dict["reward"] as Dictionary<string, object>);
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				return new Dictionary<string, object>();
			}
		}
		
		public class FacebookUser : JsonObject {
		
			public string facebookUid = string.Empty;
			public string facebookName = string.Empty;

			public FacebookUser (string jsonString) : base(jsonString) {
			}
			
			public FacebookUser (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {
				
				TryGetString ("facebookUid", out facebookUid, string.Empty);
				TryGetString ("facebookName", out facebookName, string.Empty);
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				return new Dictionary<string, object>();
			}
		}

		/// <summary>
		/// Positional array: 0 outlookId, 1 discountPrice, 2 discountUntil.
		/// </summary>
		public class DiscountedOutlook : JsonArray {
			
			public int outlookId;
			public int discountPrice;
			public int discountUntil;
			
			public DiscountedOutlook (string jsonString) : base(jsonString) {
			}
			
			public DiscountedOutlook (List<object> objects) : base(objects) {
			}
			
			public override void DeserializeFromDict (List<object> objects) {
				
				TryGetInt (0, out outlookId, 0);
				TryGetInt (1, out discountPrice, 0);
				TryGetInt (2, out discountUntil, 0);
			}
		}
		
		public class BannedDetail : JsonObject {
			
			public int bannedStartTime;
			public int days; // -1 mean permanent
			
			public BannedDetail (string jsonString) : base(jsonString) {
			}
			
			public BannedDetail (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			/// <summary>
			/// Builds a new ITime from the stored integer on every read, so changes to
			/// bannedStartTime show up immediately.
			/// </summary>
			public ITime bannedStartITime { 
				get { return new ITime(this.bannedStartTime); } 
			}
			
			public bool isPermanent {
				// Any negative value counts, not only -1: days -1 gives true, while 0 or 7 give
				// false. A missing key falls back to 0, which is not permanent.
				get { return this.days < 0; }
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {
				
				TryGetInt ("bannedStartTime", out bannedStartTime, 0);
				TryGetInt ("days", out days, 0);
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				return new Dictionary<string, object>();
			}
		}

		/// <summary>
		/// Shared by NewLeague, LeagueSetting and RedeemRecord, each building it from a nested
		/// dictionary.
		/// </summary>
		public class Reward : JsonObject {
			
			public int rewardId;
			public int rewardType;
			public int rewardValue;
			public int rewardValue2;
			public string rewardName = String.Empty;

			public Reward (string jsonString) : base(jsonString) {
			}
			
			public Reward (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {

				TryGetString ("rewardName", out rewardName, string.Empty);
				TryGetInt ("rewardId", out rewardId, 0);
				TryGetInt ("rewardType", out rewardType, 0);
				TryGetInt ("rewardValue", out rewardValue, 0);
				TryGetInt ("rewardValue2", out rewardValue2, 0);
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				return new Dictionary<string, object>();
			}
		}

		public class Announcement : JsonObject {
			
			public string title = string.Empty;
			public string content = String.Empty;
			public string buttonName = String.Empty;
			public string buttonUrl = String.Empty;

			public Announcement (string jsonString) : base(jsonString) {
			}
			
			public Announcement (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {

				TryGetString ("title", out title, string.Empty);
				TryGetString ("content", out content, String.Empty);
				TryGetString ("buttonName", out buttonName, String.Empty);
				TryGetString ("buttonUrl", out buttonUrl, String.Empty);
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				return new Dictionary<string, object>();
			}
		}
		
		public class AdHoc : JsonObject {
			
			public string imageUrl = String.Empty;
			public string actionUrl = String.Empty;
			
			public AdHoc (string jsonString) : base(jsonString) {
			}
			
			public AdHoc (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {

				TryGetString ("imageUrl", out imageUrl, String.Empty);
				TryGetString ("actionUrl", out actionUrl, String.Empty);
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				return new Dictionary<string, object>();
			}
		}
		
		public class BattleMatchResult : JsonObject {
			
			public string roomId = String.Empty;
			public int waitUntil = 0;
			public int[] tracks;
			public int themeId;
			public Player[] players;
			
			public BattleMatchResult (string jsonString) : base(jsonString) {
			}
			
			public BattleMatchResult (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {

				TryGetString ("roomId", out roomId, String.Empty);
				TryGetInt ("waitUntil", out waitUntil, 0);
				TryGetIntArray ("tracks", out tracks);
				TryGetInt ("themeId", out themeId, 0);
				
				object playersBox;
				List<Player> playerList = new List<Player>();
				// Each entry becomes a Player, whose chain reads order, isAI and fairyId and then
				// every BaseUser field, so every player carries a full profile. players is empty,
				// never null, when the key is missing.
				if(dict.TryGetValue ("players", out playersBox)) {
					foreach(object playerBox in playersBox as List<object>) {
						playerList.Add(new Player(playerBox as Dictionary<string, object>));
					}
				}
				players = playerList.ToArray();
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				return new Dictionary<string, object>();
			}
		}

		public class FacebookFriendListResult : JsonObject {
			
			public FacebookUser[] fbUsers;
			public bool haveNext = false;
			
			public FacebookFriendListResult (string jsonString) : base(jsonString) {
			}
			
			public FacebookFriendListResult (Dictionary<string, object> jsonObject) : base(jsonObject) {
			}
			
			public override void DeserializeFromDict (Dictionary<string, object> dict) {
				
				TryGetBool ("haveNext", out haveNext, false);
				
				object fbUsersBox;
				List<FacebookUser> fbUserList = new List<FacebookUser>();
				// fbUsers ends as an array, empty when "fbUsers" is absent; each entry must be an
				// object for the FacebookUser wrapper.
				if(dict.TryGetValue ("fbUsers", out fbUsersBox)) {
					foreach(object fbUserBox in fbUsersBox as List<object>) {
						fbUserList.Add(new FacebookUser(fbUserBox as Dictionary<string, object>));
					}
				}
				this.fbUsers = fbUserList.ToArray();
			}
			
			public override Dictionary<string, object> SerializeToDict ()
			{
				return new Dictionary<string, object>();
			}
		}

        //------------------------------------------
        // Friend list result
        //------------------------------------------
        public class FriendListResult : JsonObject
        {

            public SimpleUser[] friends;

            public SimpleUser[] friendRequests;

            public FriendListResult(string jsonString)
                : base(jsonString)
            {
            }

            public FriendListResult(Dictionary<string, object> jsonObject)
                : base(jsonObject)
            {
            }

            /// <summary>
            /// Both lists come from TryGetObjectList, whose result is iterated with List.ForEach.
            /// Each entry is cast to List&lt;object&gt; because SimpleUser decodes a positional
            /// array, and the wrapped users are then copied into arrays.
            /// </summary>
            public override void DeserializeFromDict(Dictionary<string, object> dict)
            {
                var tempFriends = new List<SimpleUser>();
                this.TryGetObjectList("friends").ForEach(o => tempFriends.Add(new SimpleUser(o as List<object>)));
                this.friends = tempFriends.ToArray();

                var tempFriendRequests = new List<SimpleUser>();
                this.TryGetObjectList("friendRequests").ForEach(o => tempFriendRequests.Add(new SimpleUser(o as List<object>)));
                this.friendRequests = tempFriendRequests.ToArray();
            }

            public override Dictionary<string, object> SerializeToDict()
            {
                return new Dictionary<string, object>();
            }
        }
	}
#endregion
}
