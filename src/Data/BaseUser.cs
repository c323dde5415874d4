using System;
using System.Collections.Generic;
using System.Linq;

namespace Data
{
	/// <summary>
	/// A user as others see them, built from the server's full profile or from a friend-list row.
	/// </summary>
	public class BaseUser
	{
		public int searchKey;
		public string name = string.Empty;
		public int exp;
		public int eliteSeason;
		public FacebookUser facebook;
		public Rank rank;
		public ApiJson.GameApi.BaseUser.Stats stats;
		public CharacterId currentCharacterId;
		public Dictionary<CharacterId, Character> characters = new Dictionary<CharacterId, Character>();
		public Dictionary<int, ItemData> itemDataDict = new Dictionary<int, ItemData>();
		public Dictionary<int, UserAchievement> achievementDict = new Dictionary<int, UserAchievement>();
		public Dictionary<int, ApiJson.GameApi.Jewel> apiJewelsDict = new Dictionary<int, ApiJson.GameApi.Jewel>();
		public UserTalentManager userTalentManager;

		/// <summary>
		/// False for a friend-list row, which lacks items, talents and stats.
		/// </summary>
		public bool isFullInfomation { get; protected set; }

		public BaseUser (ApiJson.GameApi.BaseUser json)
		{
			isFullInfomation = true;
			Setup(json.searchKey, json.name, json.exp, json.eliteSeason, json.facebookUid, json.facebookName, json.defaultCharacter,
				json.characters, json.achievements, json.jewels);
			// Setup resets rank to an empty Rank, so the profile's rank must be set after it.
			// Without a userRank the empty one stays.
			if (json.userRank != null)
				rank = new Rank(json.userRank);
			stats = json.stats;
			foreach (var item in json.items)
				itemDataDict[item.itemId] = new ItemData(item);
			// Items the reply leaves out are at level 1.
			foreach (var preset in RSProductionData.Get().itemPresets)
				if (!itemDataDict.ContainsKey(preset.id))
					itemDataDict.Add(preset.id, new ItemData(preset.id, 1));
			// Built last, once the rest of this user has been filled in.
			userTalentManager = new UserTalentManager(this, json.talentDict);
		}

		/// <summary>
		/// A friend-list row carries its characters, achievements and jewels as JSON text of the
		/// profile's arrays.
		/// </summary>
		protected BaseUser (ApiJson.GameApi.SimpleUser json)
		{
			// Rows turns missing, empty or non-array text into an empty list, so such a row simply
			// yields no characters, achievements or jewels.
			Setup(json.searchKey, json.name, json.exp, json.eliteSeason, json.facebookUid, json.facebookName, json.defaultCharacterId,
				Rows(json.characters).Select(o => new ApiJson.GameApi.BaseUser.Character(o as Dictionary<string, object>)).ToArray(),
				Rows(json.achievements).Select(o => new ApiJson.GameApi.BaseUser.Achievement(o as List<object>)).ToArray(),
				Rows(json.mountedJewelsString).Select(o => new ApiJson.GameApi.Jewel(o as List<object>)).ToArray());
			// Set after Setup, which would otherwise reset it to an empty Rank.
			rank = new Rank(json.rankSeason, json.rankCurrentPoint, json.rankPeakPoint);
		}

		static List<object> Rows (string jsonText)
		{
			// Never returns null. Null, empty or non-array JSON all give an empty list.
			return (string.IsNullOrEmpty(jsonText) ? null : MiniJSON.Json.Deserialize(jsonText) as List<object>) ?? new List<object>();
		}

		void Setup (int searchKey, string name, int exp, int eliteSeason, string facebookUid, string facebookName, int characterId,
			ApiJson.GameApi.BaseUser.Character[] characterRows, ApiJson.GameApi.BaseUser.Achievement[] achievements, ApiJson.GameApi.Jewel[] jewels)
		{
			this.searchKey = searchKey;
			this.name = name;
			this.exp = exp;
			this.eliteSeason = eliteSeason;
			facebook = new FacebookUser(facebookUid, facebookName);
			currentCharacterId = Common.CharacterId2CharacterEnum(characterId);
			rank = new Rank(0, 0, 0);
			foreach (var c in characterRows)
				characters[Common.CharacterId2CharacterEnum(c.characterId)] = new Character(c);
			// Characters the reply leaves out are shown locked, with their default look.
			foreach (var preset in RSProductionData.Get().characterSettingPresets)
				if (!characters.ContainsKey(preset.characterId))
					characters.Add(preset.characterId, new Character(preset.characterId));
			foreach (var jewel in jewels)
				apiJewelsDict[jewel.jewelUid] = jewel;
			foreach (var preset in RSProductionData.Get().achievementPresetDict.Values)
				achievementDict[preset.achievementId] = new UserAchievement(this, preset, achievements.FirstOrDefault(a => a.achievementId == preset.achievementId));
		}

		public Character currentCharacter
		{
			get
			{
				if (characters.ContainsKey(currentCharacterId))
					return characters[currentCharacterId];
				// Falls back to the first character when the current id has no entry. First throws
				// if the dictionary is empty, which needs a reply with no characters and no
				// character presets.
				return characters.Values.First();
			}
		}

		public GameSearchKey searchKeyObject { get { return new GameSearchKey(searchKey); } }

		public string fullName { get { return name; } }

		public GameLevel gameLevel { get { return new GameLevel(exp); } }

		public bool isMe { get { return Game.runtimeData.user != null && Game.runtimeData.user.searchKey == searchKey; } }

		// Elite marks last season's or this season's top players.
		public bool isElite { get { return eliteSeason > 0 && eliteSeason >= Game.runtimeData.leagueData.currentSeason - 1; } }

		public bool isFriend { get { return Game.runtimeData.ownedFriends.ContainsKey(searchKey); } }

		public bool isFriendInvitingYou { get { return Game.runtimeData.friendRequests.ContainsKey(searchKey); } }

		public bool isFriendInvitationSent { get { return Game.runtimeData.sentfriendRequestIds.Contains(searchKey); } }

		public int achievementPoints
		{
			// Only completed achievements add their points.
			get { return achievementDict.Values.Where(a => a.isCompleted).Sum(a => a.points); }
		}

		public void SendFriendRequest (Action onSuccess)
		{
			// onSuccess runs from both callbacks handed to RequestSend.
			new API.Friend.RequestSend(this, Done(onSuccess), Done(onSuccess)).Request(true);
		}

		public void AcceptFriendRequest (Action onSuccess)
		{
			new API.Friend.RequestAccept(this, f => Done(onSuccess)(),
				() => ShowError("@error.social.friendmax.title", "@error.social.friendmax.description", "@count", Game.runtimeData.config.friendsMax),
				() => ShowError("@error.social.friend.add.title", "@error.social.friend.add.targetfriendmax.description")).Request(true);
		}

		public void RejectFriendRequest (Action onSuccess)
		{
			new API.Friend.RequestReject(this, Done(onSuccess)).Request(true);
		}

		public void Unfriend (Action onSuccess)
		{
			new API.Friend.Remove(this, Done(onSuccess)).Request(true);
		}

		/// <summary>
		/// Reports this user from the given room, as type 1 (the only kind the game sends).
		/// </summary>
		public void ReportUser (string roomId, Action onSuccess)
		{
			new API.Battle.Report(this, roomId, 1, Done(onSuccess)).Request(true);
		}

		static Action Done (Action onSuccess)
		{
			// Lets callers pass a null callback.
			return () => { if (onSuccess != null) onSuccess(); };
		}

		static void ShowError (string title, string description, params object[] args)
		{
			var setting = new DialogSetting();
			setting.SetTitle(title);
			setting.SetSubTitle(description, args);
			setting.SetDialogIcon("UI_Icon_FriendRequest_Warning", 1);
			setting.AddButton("@button.ok");
			DialogController.Show(setting);
		}
	}
}
