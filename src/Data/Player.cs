using System.Collections.Generic;

namespace Data
{
	/// <summary>
	/// A racer in a match: the profile from the match data plus the race state. Humans are found
	/// in the Photon room by their search key; AI racers have no Photon player.
	/// </summary>
	public class Player : BaseUser {

		/// <summary>
		/// Signs a game event's hash so that the receiver can tell it came from this racer's game.
		/// </summary>
		public class BattleValidation {
			private string key;

			public BattleValidation (string roomId, int searchKey)
			{
				key = roomId + ":" + searchKey;
			}

			public string GenerateHash(string hash)
			{
				return Common.MD5String(key + ":" + hash).Substring(0, 8);
			}

			public bool CheckHash(string hash, string v)
			{
				return !string.IsNullOrEmpty(hash) && GenerateHash(hash) == v;
			}
		}

		private Match match;

		public int order;
		public bool _isAI;
		public bool isDisconnected = false;
		public bool isLoadingCompleted = false;
		public int currentFairyId;
		public Fairy currentFairy;
		public PlayerControl playerControl;
		public CharacterData characterData;
		public BattleValidation battleValidation;

		public Player (Match match, ApiJson.GameApi.Player json) : base(json)
		{
			this.match = match;
			this.order = json.order;
			this._isAI = json.isAI;
			this.currentFairyId = json.usingFairy;
			if (isUsingFairy)
				this.currentFairy = new Fairy(currentFairyId);
			this.characterData = new CharacterData(this);
			this.battleValidation = new BattleValidation(match.roomId, searchKey);
		}

		public bool isAI { get { return _isAI; } }

		public bool isUsingFairy { get { return currentFairyId > 0; } }

		public Match.GoalResult goalResult
		{
			get
			{
				Match.GoalResult result;
				match.goalResults.TryGetValue(searchKey, out result);
				return result;
			}
		}

		/// <summary>
		/// How far along the track the racer is.
		/// </summary>
		public float currentTrackX { get { return playerControl != null ? playerControl.physicsControl.localX : 0f; } }

		/// <summary>
		/// Racing: the race has started and the racer has not finished or left.
		/// </summary>
		public bool isOnTrack
		{
			get { return match.isRaceStarted && !isDisconnected && playerControl != null && !playerControl.physicsControl.isFinished; }
		}

		PhotonPlayer photonPlayer
		{
			get
			{
				string name = searchKey.ToString();
				if (MultiplayController.isInRoom && PhotonNetwork.player.name == name)
					return PhotonNetwork.player;
				foreach (PhotonPlayer roommate in MultiplayController.roommates)
					if (roommate.name == name)
						return roommate;
				return null;
			}
		}

		public bool isInRoom { get { return !isDisconnected && photonPlayer != null; } }

		public bool isMasterClient
		{
			get
			{
				PhotonPlayer p = photonPlayer;
				return p != null && p.isMasterClient;
			}
		}

		public int photonId
		{
			get
			{
				PhotonPlayer p = photonPlayer;
				return p != null ? p.ID : -1;
			}
		}

		/// <summary>
		/// Reads one of the racer's Photon player properties; false with the default when the racer
		/// is not in the room, the property is missing or it holds another type.
		/// </summary>
		public bool TryGetProperty<T>(PlayerPropertyType propertyType, out T value, T defaultValue)
		{
			PhotonPlayer p = photonPlayer;
			object heapObject;
			if (p != null && p.customProperties.TryGetValue(propertyType.ToString(), out heapObject) && heapObject is T)
			{
				value = (T)heapObject;
				return true;
			}
			value = defaultValue;
			return false;
		}

		public void OnAfterHitByItem(PlayerItemData playerItemData)
		{
			Game.GetActivity().playgroundControl.itemController.OnPlayerAfterHitByItem(this, playerItemData);
		}

		public void OnAfterHitBySkill(PlayerSkillData playerSkillData)
		{
			Game.GetActivity().playgroundControl.itemController.OnPlayerAfterHitBySkill(this, playerSkillData);
		}

		/// <summary>
		/// The bonuses of the given type from the jewels mounted on the parts the current character
		/// wears.
		/// </summary>
		public List<CharacterStatsBonus> GetTargetCharacterStatsBonusFromCurrentCharacterJewel(CharacterStatsBonus.Type type)
		{
			List<CharacterStatsBonus> result = new List<CharacterStatsBonus>();
			OutlookSet outlookSet = currentCharacter.outlookSet;
			List<int> wornIds = new List<int>(outlookSet.accessorieIds);
			foreach (OutlookData.PartsData part in new OutlookData.PartsData[] { outlookSet.upper, outlookSet.lower, outlookSet.effect })
				if (part != null)
					wornIds.Add(part.id);

			foreach (ApiJson.GameApi.Jewel jewel in apiJewelsDict.Values)
			{
				JewelPreset preset;
				if (!wornIds.Contains(jewel.mountedOutlookId) || !RSProductionData.Get().jewelPresetDict.TryGetValue(jewel.jewelId, out preset) || preset.characterStatsBonuses == null)
					continue;
				foreach (CharacterStatsBonus bonus in preset.characterStatsBonuses)
					if (bonus.type == type && bonus.isValid)
						result.Add(bonus);
			}
			return result;
		}
	}
}
