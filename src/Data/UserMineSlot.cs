using System.Linq;

namespace Data
{
	/// <summary>
	/// One of the user's mine slots, read live from the user's slot records (the API calls replace
	/// and edit those). Slot ids start at 1 and index the jewel config's mineSlotPrice from 0.
	/// </summary>
	public class UserMineSlot
	{
		public int slotId;
		User user;

		public UserMineSlot (User user, int slotId)
		{
			this.user = user;
			this.slotId = slotId;
		}

		/// <summary>
		/// Looked up on every access, so it follows the records the API calls replace. Throws if
		/// slotId has no record.
		/// </summary>
		ApiJson.GameApi.MineSlot json { get { return user.apiMineSlotsDict[slotId]; } }

		MineSlot.MineType mineType { get { return (MineSlot.MineType)json.mineType; } }

		public ITime mineStartTime { get { return new ITime(json.mineStartTime); } }

		public ITime mineFinishTime { get { return new ITime(json.mineFinishTime); } }

		public MineSlot.MineSlotStatus status
		{
			get
			{
				// Lock is checked first, then emptiness, and only then the finish time.
				if (!json.isUnlocked)
					return MineSlot.MineSlotStatus.LOCKED;
				if (mineType == MineSlot.MineType.NONE)
					return MineSlot.MineSlotStatus.STANDBY;
				return mineFinishTime.isExpired ? MineSlot.MineSlotStatus.MINE_FINISH : MineSlot.MineSlotStatus.MINING;
			}
		}

		/// <summary>
		/// Slots are unlocked in order.
		/// </summary>
		public bool canUnlock
		{
			// Every lower-numbered slot must be unlocked. Slot 1 has none below it, so it only
			// needs to be locked.
			get { return status == MineSlot.MineSlotStatus.LOCKED && user.apiMineSlotsDict.Values.Where(s => s.mineSlotId < slotId).All(s => s.isUnlocked); }
		}

		public bool canMine { get { return status == MineSlot.MineSlotStatus.STANDBY; } }

		public bool canSpeedUp { get { return status == MineSlot.MineSlotStatus.MINING; } }

		public bool canFinish { get { return status == MineSlot.MineSlotStatus.MINE_FINISH; } }

		public GameDiamond unlockGems
		{
			get
			{
				var prices = RSProductionData.Get().configData.jewelConfig.mineSlotPrice;
				// Slot 1 costs prices[0]. Slots past the list cost the last price.
				return new GameDiamond(prices[UnityEngine.Mathf.Clamp(slotId - 1, 0, prices.Length - 1)]);
			}
		}

		/// <summary>
		/// An empty slot shows its number, such as "#3".
		/// </summary>
		public string name { get { return mineType == MineSlot.MineType.NONE ? "#" + slotId : MineSlot.GetMineTypeTitle(mineType); } }

		public string statusDescription
		{
			get
			{
				switch (status)
				{
					case MineSlot.MineSlotStatus.MINING: return mineFinishTime.GetTimeLeftString(false);
					case MineSlot.MineSlotStatus.MINE_FINISH: return Translate.T("ui.jewel.refine.finish.action");
					default: return string.Empty;
				}
			}
		}
	}
}
