using UnityEngine;

[System.Serializable]
public class CharacterStatsBonus 
{
	public enum Type
	{
		NONE									= 0,

		STATS_SPEED_FLAT						= 1,
		STATS_ACCELERATION_FLAT					= 2,
		STATS_POWER_FLAT						= 3,
		STATS_ENDURANCE_FLAT					= 4,

		ITEM_AVAILABLE_ITEM_SP_ADD				= 1001,
		ITEM_INAVAILABLE_SPEED_ADD				= 1002,
		ITEM_POWER_UP_FORWARD_PLAYER			= 1003,

		ONHIT_TARGET_CASTER_SP_ADD				= 1101,
		ONHIT_TARGET_SHIELD_CASTER_SPEED_RESET	= 1102,
		ONHIT_TARGET_LIMIT_ACCELERTAION			= 1103,
		ONHIT_TAGET_SPEED_ADD					= 1104,

		ONHIT_SELF_SLOW_ONLY_2ITEMS				= 1151,
		ONHIT_SELF_SLOW_ONLY_ALL				= 1152,

		DRAW_ITEM_WHEN_DIVE						= 1201,
		DRAW_ITEM_WHEN_USE_SKILL				= 1202,

		DRAW_EXTRA_ITEM_SP_ADD					= 1251,

		CAST_ITEM_SHIELD_UP						= 1301,
		CAST_ITEM_ENDURANCE_ADD					= 1302,

		CAN_CAST_ITEM_WHEN_KNOCK				= 2001,
		REDUCE_TRAP_TIME						= 2002,
		IGNORE_SLOW_TRAP						= 2003,
		REDUCE_RESPAWN_TIME						= 2004,
		FALL_BEHIND_SPEED_UP					= 2005,
		DOUBLE_SKILL_BAR						= 2006,
		CAST_BOOTS_AFTER_FALL					= 2007,

		COPY_JEWEL_1							= 3001,
		COPY_JEWEL_3							= 3003,
	}

	public Type type				= CharacterStatsBonus.Type.NONE	;
	public float Value1				= 0f;
	public float value2				= 0f;

	/// <summary>
	/// Positive values gain a plus sign; zero and negatives are shown as formatted.
	/// </summary>
	public string value1String		{ get { return this.Value1 > 0 ? "+" + Common.NumberText(this.Value1) : Common.NumberText(this.Value1); }}
	public string value2String		{ get { return this.value2 > 0 ? "+" + Common.NumberText(this.value2) : Common.NumberText(this.value2); }}

	/// <summary>
	/// A bonus counts only when it has a type and a non-zero first value; value2 is not checked.
	/// </summary>
	public bool			isValid		{ get
		{
			if (type == Type.NONE) return false;
			if (Value1 == 0) return false;
			return true;
		}
	}
	/// <summary>
	/// Only the four flat stat types have text; every other type returns an empty string.
	/// </summary>
	public string GetDescription() 
	{
		string nameTK = string.Empty;
		switch(this.type)
		{
			case CharacterStatsBonus.Type.STATS_SPEED_FLAT:
				nameTK = "jewel.bonus.name.1";
				break;
			case CharacterStatsBonus.Type.STATS_ACCELERATION_FLAT:
				nameTK = "jewel.bonus.name.2";
				break;
			case CharacterStatsBonus.Type.STATS_POWER_FLAT:
				nameTK = "jewel.bonus.name.3";
				break;
			case CharacterStatsBonus.Type.STATS_ENDURANCE_FLAT:
				nameTK = "jewel.bonus.name.4";
				break;
		}
		// The placeholders @var1 and @var2 in the translated text are replaced by the signed
		// values.
		return string.IsNullOrEmpty (nameTK) ? string.Empty : Translate.T(nameTK, new object[] {"@var1", this.value1String, "@var2", this.value2String});
	}
}
