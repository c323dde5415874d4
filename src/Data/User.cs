using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// The signed-in user: wallet, fairies, jewels and mine slots on top of the profile. Character,
	/// outlook and reforge choices change locally first; the saved* values are what the server has.
	/// </summary>
	public class User : BaseUser
	{
		public enum UpdateType
		{
			COIN,
			GEM,
		}

		public string uid;
		public int coins;
		public int diamonds;
		public int fairyEggs;
		public int qualityEggs;
		// The server sends no stone count, so this stays 0.
		public int secretStone;
		public bool isTutorial;
		public int currentFairyId;
		public Dictionary<int, int> fairyDict;
		public Dictionary<int, ApiJson.GameApi.MineSlot> apiMineSlotsDict = new Dictionary<int, ApiJson.GameApi.MineSlot>();
		public Dictionary<int, UserMineSlot> mineSlotsDict = new Dictionary<int, UserMineSlot>();
		public Dictionary<int, UserJewel> userJewelsDict = new Dictionary<int, UserJewel>();

		CharacterId savedCharacterId;
		Dictionary<CharacterId, string> savedOutlooks;
		Dictionary<int, int> savedReforges;
		string baseUserJsonCache;

		public User (ApiJson.GameApi.User json) : base(json)
		{
			uid = json.uid;
			coins = json.coins;
			diamonds = json.diamonds;
			fairyEggs = json.fairyEggs;
			qualityEggs = json.qualityEggs;
			isTutorial = json.isTutorial;
			currentFairyId = json.defaultFairy;
			fairyDict = json.fairyDict;
			foreach (var slot in json.mineSlots)
			{
				apiMineSlotsDict[slot.mineSlotId] = slot;
				mineSlotsDict[slot.mineSlotId] = new UserMineSlot(this, slot.mineSlotId);
			}
			foreach (var jewel in apiJewelsDict.Values)
				userJewelsDict[jewel.jewelUid] = new UserJewel(this, jewel.jewelUid, jewel.jewelId);
			savedCharacterId = currentCharacterId;
			savedOutlooks = characters.ToDictionary(c => c.Key, c => c.Value.outlookSet.ToString());
			savedReforges = itemDataDict.ToDictionary(i => i.Key, i => i.Value.reforge);
			baseUserJsonCache = json.GetSerializedString();
		}

		public GameCoin gameCoin { get { return new GameCoin(coins); } }

		public GameDiamond gameDiamond { get { return new GameDiamond(diamonds); } }

		public GameName gameName { get { return new GameName(name); } }

		public int unclaimedAchievement { get { return achievementDict.Values.Count(a => a.canClaim); } }

		/// <summary>
		/// The profile JSON without the private keys, as other players receive it.
		/// </summary>
		public string GetBaseUserJsonCache ()
		{
			return baseUserJsonCache;
		}

		public void UpdateValue (UpdateType type, int add)
		{
			if (type == UpdateType.COIN)
				coins += add;
			else
				diamonds += add;
			Game.GetActivity().BroadcastMessage("OnUserInfoUpdateBC", SendMessageOptions.DontRequireReceiver);
		}

		public void CoinRequire (int price, Action onComplete, Action onCancel)
		{
			new UserAssetController().CoinRequire(new GameCoin(price), onComplete, onCancel);
		}

		public void DiamondRequire (int price, Action onComplete, Action onCancel)
		{
			new UserAssetController().DiamondRequire(new GameDiamond(price), onComplete, onCancel);
		}

		public void SecretStoneRequire (int price, Action onComplete, Action onCancel)
		{
			new UserAssetController().SecretStoneRequire(price, onComplete, onCancel);
		}

		public void UpdateFairy (int fairyId)
		{
			currentFairyId = fairyId;
		}

		public bool HaveOutlooks (int outlookId)
		{
			return Game.runtimeData.ownedOutlooks.ContainsKey(outlookId);
		}

		public bool IsEnoughLevelForOutlook (int outlookId)
		{
			return Game.runtimeData.outlookDb.ContainsKey(outlookId) && gameLevel.level >= Game.runtimeData.outlookDb[outlookId].minLevel;
		}

		public void SwitchCharacter (CharacterId characterId)
		{
			currentCharacterId = characterId;
		}

		public bool isCurrentCharacterSyncWithServer { get { return currentCharacterId == savedCharacterId; } }

		/// <summary>
		/// The current character's outlook string, which the server stores for that character.
		/// </summary>
		public string outlooksString { get { return currentCharacter.outlookSet.ToString(); } }

		public bool isOutlookSyncWithServer
		{
			get { return !savedOutlooks.ContainsKey(currentCharacterId) || savedOutlooks[currentCharacterId] == outlooksString; }
		}

		/// <summary>
		/// Puts an outlook string not yet sent on the current character.
		/// </summary>
		public void ApplyOutlooks (string outlooks)
		{
			var outlookSet = new OutlookSet(outlooks);
			outlookSet.characterId = currentCharacterId;
			currentCharacter.outlookSet = outlookSet;
		}

		/// <summary>
		/// "itemId:reforge" pairs joined by commas.
		/// </summary>
		public string GetReforgeString ()
		{
			return string.Join(",", itemDataDict.Values.Select(i => i.itemId + ":" + i.reforge).ToArray());
		}

		public bool isReforgeDifferentWithServer
		{
			get { return itemDataDict.Values.Any(i => !savedReforges.ContainsKey(i.itemId) || savedReforges[i.itemId] != i.reforge); }
		}

		/// <summary>
		/// Sets the reforges of a GetReforgeString result and takes them as the server's.
		/// </summary>
		public void ApplyFromReforgeString (string reforges)
		{
			foreach (var part in reforges.Split(','))
			{
				var pair = part.Split(':');
				int itemId, reforge;
				if (pair.Length == 2 && int.TryParse(pair[0], out itemId) && int.TryParse(pair[1], out reforge) && itemDataDict.ContainsKey(itemId))
				{
					itemDataDict[itemId].reforge = reforge;
					savedReforges[itemId] = reforge;
				}
			}
		}
	}
}
