using UnityEngine;

namespace Data
{
	/// <summary>
	/// An achievement as its preset describes it.
	/// </summary>
	public class Achievement
	{
		public AchievementPreset preset;

		public Achievement (AchievementPreset preset)
		{
			this.preset = preset;
		}

		public int achievementId { get { return preset.achievementId; } }

		public int points { get { return preset.points; } }

		public string mainSpriteName { get { return preset.textureMainSpriteName; } }

		public string subSpriteName { get { return preset.textureSubSpriteName; } }

		public string markSpriteName { get { return preset.textureMarkSpriteName; } }

		/// <summary>
		/// Plain achievements draw the sub sprite untinted. UserAchievement overrides this to grey
		/// it out until it is completed.
		/// </summary>
		public virtual Color subSpriteColor { get { return Color.white; } }
	}
}
