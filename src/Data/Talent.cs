using UnityEngine;

namespace Data
{
	/// <summary>
	/// A talent from its preset at a level (0 = not learnt).
	/// </summary>
	public class Talent
	{
		public enum Type
		{
			ABILITY_TALENT = 0,
			STA = 1,
			DEX = 2,
		}

		public int id;
		public int currentLevel;
		public TalentPreset preset;

		public Talent (int id, int level = 0)
		{
			this.id = id;
			currentLevel = level;
			// The dictionary indexer throws for an id without a preset.
			preset = RSProductionData.Get().talentPresetDict[id];
		}

		public Type type { get { return preset.type; } }

		public string name { get { return Translate.T(preset.nameTK); } }

		public bool isLearnt { get { return currentLevel > 0; } }

		/// <summary>
		/// Zero values while the talent is not learnt.
		/// </summary>
		public TalentPreset.LevelSetting currentLevelSetting { get { return LevelAt(currentLevel); } }

		protected TalentPreset.LevelSetting LevelAt (int level)
		{
			if (level <= 0 || preset.levelSettings.Length == 0)
				return new TalentPreset.LevelSetting();
			// Levels past the end read the last setting. With 3 settings, level 5 reads index 2.
			return preset.levelSettings[Mathf.Min(level, preset.levelSettings.Length) - 1];
		}

		public bool isRequireOtherTalent { get { return preset.talentRequireId > 0; } }

		public int displayRow { get { return preset.row; } }

		public float displayCol { get { return preset.col; } }

		public Color typeColor { get { return preset.typeColor; } }

		public string spriteName { get { return preset.iconTextureSpriteName; } }

		/// <summary>
		/// Needs a "&lt;icon&gt;_NoPoint" sprite beside each talent icon.
		/// </summary>
		public string noPointSpriteName { get { return preset.iconTextureSpriteName + "_NoPoint"; } }
	}
}
