using System.Globalization;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// A character skill a racer uses. It travels in game events as "player,fireTime,param1,param2";
	/// the skill itself is the racer's character's.
	/// </summary>
	public class PlayerSkillData {
		public Player player;
		public SkillPreset currentSkillPreset;
		public string param1 = string.Empty;
		public string param2 = string.Empty;
		public bool isFired = false;
		private double fireTime;

		public PlayerSkillData (Match match, Player player)
		{
			this.player = player;
			currentSkillPreset = player.currentCharacter.skillPreset;
			fireTime = PhotonNetwork.time;
		}

		public PlayerSkillData (Match match, string package)
		{
			string[] f = package.Split(',');
			player = match.GetPlayerBySearchKey(int.Parse(f[0]));
			currentSkillPreset = player.currentCharacter.skillPreset;
			fireTime = double.Parse(f[1], CultureInfo.InvariantCulture);
			param1 = f[2];
			param2 = f[3];
		}

		public string GetPackage()
		{
			return string.Join(",", new string[] { player.searchKey.ToString(), fireTime.ToString("R", CultureInfo.InvariantCulture), param1, param2 });
		}

		public bool isAfterFireTime { get { return PhotonNetwork.time >= fireTime; } }

		public GameObject firePrefab { get { return currentSkillPreset.firePrefab; } }

		public float value3 { get { return currentSkillPreset.value3; } }

		/// <summary>
		/// The skill's hit time (value1), scaled by the user's power over the target's endurance.
		/// </summary>
		public float GetStunDuration(Player target)
		{
			return PlayerItemData.StunDuration(currentSkillPreset.value1, player.characterData.currentPower, target.characterData.currentEndurance);
		}
	}
}
