using System.Linq;

namespace Data
{
	/// <summary>
	/// A jewel kind from its preset; its art and position name come from the jewel config.
	/// </summary>
	public class Jewel
	{
		public int jewelId;
		protected JewelPreset preset;

		public Jewel (int jewelId)
		{
			this.jewelId = jewelId;
			preset = RSProductionData.Get().jewelPresetDict[jewelId];
		}

		static JewelConfig config { get { return RSProductionData.Get().configData.jewelConfig; } }

		public string name { get { return Translate.T(preset.nameTK); } }

		public string galleryIdText { get { return "No." + jewelId.ToString("000"); } }

		/// <summary>
		/// One line per valid stat bonus.
		/// </summary>
		public string description
		{
			get
			{
				if (preset.characterStatsBonuses == null)
					return string.Empty;
				return string.Join("\n", preset.characterStatsBonuses.Where(b => b.isValid).Select(b => b.GetDescription()).ToArray());
			}
		}

		public string positionDescription { get { return Translate.T(config.jewelTypes[(int)preset.jewelType].name); } }

		public string iconTextureSpriteName
		{
			get { return config.jewels[(int)preset.jewelType - 1].itemTextures[(int)preset.jewelQuality - 1]; }
		}
	}
}
