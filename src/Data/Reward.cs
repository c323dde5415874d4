using UnityEngine;

namespace Data
{
	/// <summary>
	/// A reward of one type and amount (or, for fairies and outlooks, the id in rewardValue1).
	/// </summary>
	public class Reward {
		public int rewardId;
		public RewardType rewardType;
		public int rewardValue1;

		public Reward (ApiJson.GameApi.Reward json) : this(json.rewardType, json.rewardValue)
		{
			// Only server rewards carry an id. Rewards built from type and value keep 0.
			this.rewardId = json.rewardId;
		}

		public Reward (int rewardTypeId, int rewardValue)
		{
			// The type is cast as is. Types without a case below give an empty name and no icon.
			this.rewardType = (RewardType)rewardTypeId;
			this.rewardValue1 = rewardValue;
		}

		public string generalRewardName
		{
			get
			{
				switch (rewardType)
				{
				case RewardType.COINS:
					return Translate.T("reward.coin.description", "@num", Common.NumberText(rewardValue1));
				case RewardType.GEMS:
					return Translate.T("reward.gem.description", "@num", Common.NumberText(rewardValue1));
				case RewardType.FAIRY_EGG:
					return Translate.T("reward.fairyegg.description", "@num", Common.NumberText(rewardValue1));
				case RewardType.QUALITY_EGG:
					return Translate.T("reward.qualityegg.description", "@num", Common.NumberText(rewardValue1));
				case RewardType.FAIRY:
					// For fairies, rewardValue1 is the fairy id.
					return new Fairy(rewardValue1).name;
				case RewardType.OUTLOOK:
					// An outlook id missing from outlookDb falls through to an empty name.
					if (Game.runtimeData.outlookDb.ContainsKey(rewardValue1))
						return Game.runtimeData.outlookDb[rewardValue1].name;
					break;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Reward types with no preset icon give null.
		/// </summary>
		public GameObject GetDialogObject()
		{
			switch (rewardType)
			{
			case RewardType.COINS:
				return DialogPresetIcon.Create().SetupShopCoinsIcon(rewardValue1).gameObject;
			case RewardType.GEMS:
				return DialogPresetIcon.Create().SetupShopGemsIcon(rewardValue1).gameObject;
			case RewardType.FAIRY_EGG:
				return DialogPresetIcon.Create().SetupEggsIcon(false, rewardValue1).gameObject;
			case RewardType.QUALITY_EGG:
				return DialogPresetIcon.Create().SetupEggsIcon(true, rewardValue1).gameObject;
			}
			return null;
		}

		public string dialogTitle { get { return Translate.T("ui.reward.claim.title"); } }

		public string dialogDescription { get { return Translate.T("ui.reward.claim.description", "@reward", generalRewardName); } }
	}
}
