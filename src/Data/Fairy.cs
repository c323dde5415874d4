using UnityEngine;

namespace Data
{
	/// <summary>
	/// A fairy from its preset. Id 0 is "no fairy" and reads as an empty preset.
	/// </summary>
	public class Fairy
	{
		public int fairyId;
		FairyPreset preset;

		public Fairy (int fairyId)
		{
			this.fairyId = fairyId;
			// Any id without a preset, 0 included, gets an empty preset. Members then read its
			// defaults instead of throwing.
			if (!RSProductionData.Get().fairyPresetDict.TryGetValue(fairyId, out preset))
				preset = new FairyPreset();
		}

		public string name { get { return Translate.T(preset.nameTK); } }

		public string descriptionText { get { return Translate.T(preset.descriptionTK); } }

		public string detailText { get { return Translate.T(preset.detailTK, "@var1", Common.Round(value1, 2), "@var2", Common.Round(preset.value2, 2)); } }

		public float value1 { get { return preset.value1; } }

		public FairyRank fairyRank { get { return preset.fairyRank; } }

		public string rankName { get { return preset.fairyRank.ToString(); } }

		public GameObject modelPrefab { get { return preset.fairyPrefab; } }

		public RuntimeAnimatorController animatorOverrideController { get { return preset.animationController; } }

		public float animationIdleSpeed { get { return preset.animationIdleSpeed; } }

		public string iconSpriteName { get { return preset.iconTextureSpriteName; } }

		/// <summary>
		/// The sprite name is built from the rank enum's name, so a border sprite must exist for
		/// every FairyRank.
		/// </summary>
		public string iconBorderSpriteName { get { return "FairyBorder_" + preset.fairyRank; } }

		public string iconBorderTagSpriteName { get { return "FairyBorderTag_" + preset.fairyRank; } }
	}
}
