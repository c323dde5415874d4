using UnityEngine;

namespace Data
{
	/// <summary>
	/// Mine slot states and the texts of the mine types. A mine type indexes the jewel config's
	/// mineTime and mineCost from 0 (COIN_MINE) and is sent to the server as its number.
	/// </summary>
	public static class MineSlot
	{
		public enum MineSlotStatus
		{
			LOCKED = 0,
			STANDBY = 1,
			MINING = 2,
			MINE_FINISH = 3,
		}

		public enum MineType
		{
			NONE = 0,
			COIN_MINE = 1,
			GEM_MINE = 2,
			SEPCIAL_MINE = 3,
		}

		static JewelConfig config { get { return RSProductionData.Get().configData.jewelConfig; } }

		static string Key (MineType mineType, string part)
		{
			return "ui.jewel.refine.mine.mode.0" + (int)mineType + "." + part;
		}

		public static string GetMineTypeTitle (MineType mineType)
		{
			return Translate.T(Key(mineType, "title"));
		}

		public static string GetMineTypeDescription (MineType mineType)
		{
			return Translate.T(Key(mineType, "description"));
		}

		public static Color GetMineTypeTitleColor (MineType mineType)
		{
			switch (mineType)
			{
				case MineType.COIN_MINE: return Common.HexToColor("#ffd34d");
				case MineType.GEM_MINE: return Common.HexToColor("#6fd8ff");
				default: return Common.HexToColor("#d98cff");
			}
		}

		public static string GetMineTimeDescription (MineType mineType)
		{
			return ITime.Second2TimeLeftString(config.mineTime[(int)mineType - 1]);
		}

		public static string GetMineCostDescription (MineType mineType)
		{
			return Common.NumberText(config.mineCost[(int)mineType - 1]);
		}
	}
}
