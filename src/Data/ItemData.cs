using System.Linq;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// An item at a level with a chosen reforge (0 = none), read from its ItemPreset. Reforge ids
	/// start at 1 and index reforgeSettings from 0.
	/// </summary>
	public class ItemData
	{
		public int itemId;
		public int level;
		public int reforge;
		public int[] unlockedReforges = new int[0];
		public ItemPreset itemPreset;

		public ItemData (int itemId, int level, int reforge = 0)
		{
			this.itemId = itemId;
			this.level = level;
			this.reforge = reforge;
			// The dictionary indexer throws if itemId has no preset.
			itemPreset = RSProductionData.Get().itemPresetDict[itemId];
		}

		public ItemData (ApiJson.GameApi.BaseUser.Item item) : this(item.itemId, item.level, item.reforge)
		{
			unlockedReforges = item.unlockedReforge;
		}

		public static string GetReforgeSymbol (int reforgeId)
		{
			// Reforge 1 gives "A" and 2 gives "B". Zero or less gives "-".
			return reforgeId > 0 ? ((char)('A' + reforgeId - 1)).ToString() : "-";
		}

		public static string GetReforgeTag (int reforgeId)
		{
			return reforgeId > 0 ? "[" + GetReforgeSymbol(reforgeId) + "]" : string.Empty;
		}

		public bool IsReforgeUnlocked (int reforgeId)
		{
			// Reforge 0 (none) always counts as unlocked.
			return reforgeId == 0 || unlockedReforges.Contains(reforgeId);
		}

		/// <summary>
		/// Ids past the preset's reforge list read as no reforge.
		/// </summary>
		public bool isReforge { get { return reforge > 0 && reforge <= itemPreset.reforgeSettings.Length; } }

		protected ItemPreset.ReforgeSetting reforgeSetting { get { return isReforge ? itemPreset.reforgeSettings[reforge - 1] : null; } }

		public ItemType type { get { return itemPreset.itemType; } }

		public string baseName { get { return Translate.T(itemPreset.nameTK); } }

		public string name { get { return isReforge ? Translate.T(reforgeSetting.nameTK) : baseName; } }

		public string reforgeTag { get { return GetReforgeTag(reforge); } }

		public string spriteName { get { return isReforge ? reforgeSetting.iconTextureSpriteName : itemPreset.iconTextureSpriteName; } }

		public GameObject holdingItemPrefab { get { return isReforge ? reforgeSetting.characterHoldingPrefab : itemPreset.characterHoldingPrefab; } }

		public string descriptionText { get { return Translate.T(itemPreset.descriptionTK); } }

		public string detailsText { get { return Translate.T(isReforge ? reforgeSetting.detailTK : itemPreset.detailTK); } }

		public bool isMaxLevel { get { return level >= itemPreset.mexLevel; } }

		/// <summary>
		/// Level 0 reads level 1, and levels above mexLevel read the mexLevel setting.
		/// </summary>
		public ItemPreset.LevelSetting currentLevelSetting { get { return itemPreset.levelSettings[Mathf.Clamp(level - 1, 0, itemPreset.mexLevel - 1)]; } }

		/// <summary>
		/// Price of the next level.
		/// </summary>
		public int upgradePrice { get { return currentLevelSetting.price; } }

		public string upgradeTypeName { get { return Translate.T(itemPreset.upgradeTK); } }

		/// <summary>
		/// Gain in percent of the next level over this one.
		/// </summary>
		public float upgradeDifferent
		{
			// Index "level" is the next level's setting, since level N sits at N - 1.
			get { return isMaxLevel ? 0f : Gain(currentLevelSetting, itemPreset.levelSettings[level]); }
		}

		/// <summary>
		/// Total gain so far over level 1.
		/// </summary>
		public string upgradeText
		{
			get { return upgradeTypeName + " +" + Common.Round(Gain(itemPreset.levelSettings[0], currentLevelSetting), 1) + "%"; }
		}

		float Gain (ItemPreset.LevelSetting from, ItemPreset.LevelSetting to)
		{
			// POWER items compare value1, and all others compare value2.
			bool power = itemPreset.upgradeType == ItemUpgradeType.POWER;
			float a = power ? from.value1 : from.value2;
			float b = power ? to.value1 : to.value2;
			// From 20 to 25 gives 25. A zero base gives 0 instead of dividing by zero.
			return a == 0f ? 0f : (b - a) / a * 100f;
		}
	}
}
