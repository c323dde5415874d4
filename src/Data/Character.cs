using System.Linq;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// A character from its presets, with the owner's level, unlock and outlook (level 1, locked
	/// and the default outlook when built from the id alone).
	/// </summary>
	public class Character
	{
		public CharacterId characterId;
		public int currentLevel = 1;
		public bool isUnlocked;
		public OutlookSet outlookSet;

		public Character (CharacterId characterId)
		{
			this.characterId = characterId;
			outlookSet = OutlookData.GetData().GetDefaultOutlook(characterId).outlookSet;
		}

		/// <summary>
		/// Chaining sets the default outlook first. It is replaced only when the reply carries
		/// outlook text.
		/// </summary>
		public Character (ApiJson.GameApi.BaseUser.Character json) : this(Common.CharacterId2CharacterEnum(json.characterId))
		{
			// Never below 1, so level lookups start at the first level setting.
			currentLevel = Mathf.Max(1, json.level);
			isUnlocked = json.unlocked;
			if (!string.IsNullOrEmpty(json.outlook))
			{
				outlookSet = new OutlookSet(json.outlook);
				// Tag the parsed set with this character's id.
				outlookSet.characterId = characterId;
			}
		}

		public static string GetName (CharacterId characterId)
		{
			return Translate.T(RSProductionData.Get().characterSettingPresetDict[characterId].nameTK);
		}

		public static string AttributeType2Name (StatBonusManager.Type type)
		{
			switch (type)
			{
				case StatBonusManager.Type.CHARACTER_BONUS_STARTSPEED: return Translate.T("attributePanel.startSpeed");
				case StatBonusManager.Type.CHARACTER_BONUS_MAXSPEED: return Translate.T("attributePanel.speed");
				case StatBonusManager.Type.CHARACTER_BONUS_ACCELERATION: return Translate.T("attributePanel.acceleration");
				case StatBonusManager.Type.CHARACTER_BONUS_POWER: return Translate.T("attributePanel.power");
				// Any type not listed reads as endurance. Stat below does the same.
				default: return Translate.T("attributePanel.endurance");
			}
		}

		public CharacterSettingPreset characterSettingPreset { get { return RSProductionData.Get().characterSettingPresetDict[characterId]; } }

		public SkillPreset skillPreset { get { return RSProductionData.Get().skillPresetDict[characterId]; } }

		public string name { get { return Translate.T(characterSettingPreset.nameTK); } }

		public string title { get { return Translate.T(characterSettingPreset.titleTK); } }

		public string introduction { get { return Translate.T(characterSettingPreset.introductionTK); } }

		public int price { get { return characterSettingPreset.price; } }

		public float maxMp { get { return characterSettingPreset.characterMpMax; } }

		public float gameplayColliderWidth { get { return characterSettingPreset.playgroundScale; } }

		/// <summary>
		/// The height is three times the width. For example, scale 0.5 gives a collider 0.5 wide
		/// and 1.5 high.
		/// </summary>
		public float gameplayColliderHeight { get { return characterSettingPreset.playgroundScale * 3f; } }

		/// <summary>
		/// Max once the level reaches the number of level settings.
		/// </summary>
		public bool isLevelMax { get { return currentLevel >= characterSettingPreset.levelSettings.Length; } }

		public CharacterSettingPreset.LevelSetting levelSetting { get { return LevelAt(currentLevel); } }

		CharacterSettingPreset.LevelSetting LevelAt (int level)
		{
			var settings = characterSettingPreset.levelSettings;
			// Level 0 reads level 1, and levels past the end read the last setting. Throws if
			// levelSettings is empty.
			return settings[Mathf.Clamp(level - 1, 0, settings.Length - 1)];
		}

		public bool IsUsingOutlook (int outlookId)
		{
			// Compares whole comma-separated ids. For "3,12,40", id 12 matches but id 1 does not.
			return outlookSet.ToString().Split(',').Contains(outlookId.ToString());
		}

		/// <summary>
		/// The first stat the next level raises.
		/// </summary>
		public StatBonusManager.Type powerUpAttributeType
		{
			get
			{
				var a = levelSetting;
				// At max level the clamp makes b equal to a. Every check then fails, so ENDURANCE
				// is returned and powerUpValue is 0.
				var b = LevelAt(currentLevel + 1);
				if (b.startSpeed != a.startSpeed) return StatBonusManager.Type.CHARACTER_BONUS_STARTSPEED;
				if (b.maxSpeed != a.maxSpeed) return StatBonusManager.Type.CHARACTER_BONUS_MAXSPEED;
				if (b.acceleration != a.acceleration) return StatBonusManager.Type.CHARACTER_BONUS_ACCELERATION;
				if (b.power != a.power) return StatBonusManager.Type.CHARACTER_BONUS_POWER;
				return StatBonusManager.Type.CHARACTER_BONUS_ENDURANCE;
			}
		}

		public float powerUpValue
		{
			// For example, maxSpeed 7.5 now and 8 at the next level gives 0.5.
			get { return Stat(LevelAt(currentLevel + 1), powerUpAttributeType) - Stat(levelSetting, powerUpAttributeType); }
		}

		static float Stat (CharacterSettingPreset.LevelSetting s, StatBonusManager.Type type)
		{
			switch (type)
			{
				case StatBonusManager.Type.CHARACTER_BONUS_STARTSPEED: return s.startSpeed;
				case StatBonusManager.Type.CHARACTER_BONUS_MAXSPEED: return s.maxSpeed;
				case StatBonusManager.Type.CHARACTER_BONUS_ACCELERATION: return s.acceleration;
				case StatBonusManager.Type.CHARACTER_BONUS_POWER: return s.power;
				default: return s.endurance;
			}
		}

		/// <summary>
		/// A stat on a 0 to 100 scale, where 100 is the highest value of any character at any level.
		/// </summary>
		static float Display (CharacterSettingPreset.LevelSetting s, StatBonusManager.Type type)
		{
			// Recomputed on every call across all characters and levels. With a max of 8, a stat
			// of 6 shows as 75. A max of 0 or less shows 0.
			float max = RSProductionData.Get().characterSettingPresets.SelectMany(p => p.levelSettings).Max(l => Stat(l, type));
			return max > 0f ? Stat(s, type) / max * 100f : 0f;
		}

		public float displayStartSpeed { get { return Display(levelSetting, StatBonusManager.Type.CHARACTER_BONUS_STARTSPEED); } }
		public float displayMaxSpeed { get { return Display(levelSetting, StatBonusManager.Type.CHARACTER_BONUS_MAXSPEED); } }
		public float displayAcceleration { get { return Display(levelSetting, StatBonusManager.Type.CHARACTER_BONUS_ACCELERATION); } }
		public float displayPower { get { return Display(levelSetting, StatBonusManager.Type.CHARACTER_BONUS_POWER); } }
		public float displayEndurance { get { return Display(levelSetting, StatBonusManager.Type.CHARACTER_BONUS_ENDURANCE); } }
		public float displayBaseStartSpeed { get { return Display(LevelAt(1), StatBonusManager.Type.CHARACTER_BONUS_STARTSPEED); } }
		public float displayBaseMaxSpeed { get { return Display(LevelAt(1), StatBonusManager.Type.CHARACTER_BONUS_MAXSPEED); } }
		public float displayBaseAcceleration { get { return Display(LevelAt(1), StatBonusManager.Type.CHARACTER_BONUS_ACCELERATION); } }
		public float displayBasePower { get { return Display(LevelAt(1), StatBonusManager.Type.CHARACTER_BONUS_POWER); } }
		public float displayBaseEndurance { get { return Display(LevelAt(1), StatBonusManager.Type.CHARACTER_BONUS_ENDURANCE); } }

		public float displayBodySize
		{
			// Relative to the largest bodyType: 2 of a largest 4 gives 50. The Max(1, …) keeps the
			// divisor at least 1.
			get { return characterSettingPreset.bodyType * 100f / Mathf.Max(1, RSProductionData.Get().characterSettingPresets.Max(p => p.bodyType)); }
		}
	}
}
