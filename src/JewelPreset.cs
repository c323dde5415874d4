using UnityEngine;

[System.Serializable]
public class JewelPreset
{
	public enum Type
	{
		NONE = 0,
		JEWEL_TYPE_1 = 1,
		JEWEL_TYPE_2 = 2,
		JEWEL_TYPE_3 = 3,
		JEWEL_TYPE_4 = 4,
	}

	public enum Quality
	{
		NONE = 0,
		JEWEL_QUALITY_1 = 1,
		JEWEL_QUALITY_2 = 2,
		JEWEL_QUALITY_3 = 3,
		JEWEL_QUALITY_4 = 4,
		JEWEL_QUALITY_5 = 5,
	}

	/// <summary>
	/// Used as the key in the jewel lookup, so it must be unique across presets.
	/// </summary>
	public int id					= 0;

	public string nameTK			= string.Empty;
	public Type jewelType			= Type.NONE;
	public Quality jewelQuality		= Quality.NONE;

	/// <summary>
	/// May be null when the preset defines no bonuses.
	/// </summary>
	public CharacterStatsBonus[] characterStatsBonuses = null;
}
