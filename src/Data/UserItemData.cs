using UnityEngine;

namespace Data
{
	/// <summary>
	/// An item a racer holds, at the racer's level and reforge. It becomes ready to fire
	/// Game.Config.playerItemReadyTime seconds after pickup unless isWaitTimeNeed is cleared. It
	/// travels in game events as "owner,itemId".
	/// </summary>
	public class UserItemData : ItemData
	{
		Player owner;
		public bool isUsed;
		public bool isRollEffect;
		public bool isDesmondSkill;
		public bool isWaitTimeNeed = true;
		float pickupTime;

		public UserItemData (Player player, int itemId) : base(itemId, 1)
		{
			owner = player;
			pickupTime = Time.time;
			ItemData owned;
			if (player != null && player.itemDataDict.TryGetValue(itemId, out owned))
			{
				level = owned.level;
				reforge = owned.reforge;
			}
		}

		public UserItemData (Match match, string package) : this(match.GetPlayerBySearchKey(int.Parse(package.Split(',')[0])), int.Parse(package.Split(',')[1]))
		{
		}

		public string GetPackage ()
		{
			return owner.searchKey + "," + itemId;
		}

		public bool isItemReady
		{
			get { return !isWaitTimeNeed || Time.time - pickupTime >= Game.Config.playerItemReadyTime; }
		}
	}
}
