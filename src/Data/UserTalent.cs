namespace Data
{
	/// <summary>
	/// A talent at the level a user's talent manager holds, with what it needs to be learnt.
	/// </summary>
	public class UserTalent : Talent
	{
		public UserTalent (UserTalentManager manager, int talentId) : base(talentId, manager.GetCurrentLevel(talentId))
		{
		}

		public int maxLevel { get { return preset.maxLevel; } }

		public bool isMax { get { return currentLevel >= maxLevel; } }

		public int typeRequiredPoint { get { return preset.typeRequirePoint; } }

		public int talentRequiredId { get { return preset.talentRequireId; } }

		public int talentRequiredPoint { get { return preset.talentRequireLevel; } }

		public Talent parentTalent { get { return new Talent(preset.talentRequireId); } }

		public string description { get { return Describe(currentLevelSetting); } }

		public string nextLevelDescription { get { return Describe(LevelAt(currentLevel + 1)); } }

		string Describe (TalentPreset.LevelSetting setting)
		{
			return Translate.T(preset.descriptionTK, "@var1", Common.Round(setting.value1, 2), "@var2", Common.Round(setting.value2, 2));
		}
	}
}
