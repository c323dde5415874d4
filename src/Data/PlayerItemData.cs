using System.Globalization;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// An item a racer fires, at the racer's level and reforge. It travels in game events as
	/// "owner,itemId,level,reforge,guid,fireTime,param1"; param1 carries the target's search key
	/// for the items that aim.
	/// </summary>
	public class PlayerItemData : ItemData {
		public Player owner;
		public string guid;
		public string param1 = string.Empty;
		public bool isFired = false;
		public bool isHit = false;
		private double fireTime;

		/// <summary>
		/// The item the racer holds now.
		/// </summary>
		public PlayerItemData (Match match, Player player) : this(match, player, player.characterData.currentItem.itemId)
		{
		}

		public PlayerItemData (Match match, Player player, int itemId) : base(itemId, 1)
		{
			ItemData owned;
			if (player.itemDataDict.TryGetValue(itemId, out owned)) {
				level = owned.level;
				reforge = owned.reforge;
			}
			owner = player;
			guid = System.Guid.NewGuid().ToString("N");
			fireTime = PhotonNetwork.time;
		}

		public PlayerItemData (Match match, string package) : this(match, package.Split(','))
		{
		}

		PlayerItemData (Match match, string[] f) : base(int.Parse(f[1]), int.Parse(f[2]), int.Parse(f[3]))
		{
			owner = match.GetPlayerBySearchKey(int.Parse(f[0]));
			guid = f[4];
			fireTime = double.Parse(f[5], CultureInfo.InvariantCulture);
			param1 = f[6];
		}

		public string GetPackage()
		{
			return string.Join(",", new string[] {
				owner.searchKey.ToString(), itemId.ToString(), level.ToString(), reforge.ToString(), guid,
				fireTime.ToString("R", CultureInfo.InvariantCulture), param1 });
		}

		/// <summary>
		/// Fired items start at the same network time on every client.
		/// </summary>
		public bool isAfterFireTime { get { return PhotonNetwork.time >= fireTime; } }

		public GameObject fireItemPrefab { get { return isReforge ? reforgeSetting.fireItemPrefab : itemPreset.fireItemPrefab; } }

		public string announcerSpriteName { get { return isReforge ? reforgeSetting.announcerSpriteName : itemPreset.announcerSpriteName; } }

		/// <summary>
		/// Where the owner stands, in the playground's space.
		/// </summary>
		public Vector3 GetFirePosition()
		{
			PlayerPhysicsControl physics = owner.playerControl.physicsControl;
			return new Vector3(physics.localX, physics.localY, physics.localZ);
		}

		/// <summary>
		/// The level's hit time (value1), scaled by the owner's power over the target's endurance.
		/// </summary>
		public float GetStunDuration(Player player)
		{
			UserItemData ownerItem = new UserItemData(owner, itemId);
			float power = owner.characterData.currentPower + StatBonusManager.GetStateBouns(StatBonusManager.Type.CAST_BONUS_POWER, owner, ownerItem);
			float endurance = player.characterData.currentEndurance + StatBonusManager.GetStateBouns(StatBonusManager.Type.DEFENSE_BONUS_ENDURANCE, player, ownerItem);
			return StunDuration(currentLevelSetting.value1, power, endurance);
		}

		/// <summary>
		/// Equal power and endurance give the base time; a missing stat leaves it unscaled.
		/// </summary>
		internal static float StunDuration(float baseDuration, float power, float endurance)
		{
			if (power > 0f && endurance > 0f)
				baseDuration *= power / endurance;
			return Mathf.Max(0.1f, baseDuration);
		}
	}
}
