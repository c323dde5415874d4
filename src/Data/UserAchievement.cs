using UnityEngine;

namespace Data
{
	/// <summary>
	/// An achievement with a user's record of it; the record is null while it is not completed.
	/// </summary>
	public class UserAchievement : Achievement
	{
		public BaseUser user;
		ApiJson.GameApi.BaseUser.Achievement record;

		public UserAchievement (BaseUser user, AchievementPreset preset, ApiJson.GameApi.BaseUser.Achievement record) : base(preset)
		{
			this.user = user;
			this.record = record;
		}

		public int collectionId { get { return preset.collectionId; } }

		public AchievementCollectionPreset collection { get { return RSProductionData.Get().achievementCollectionPresetDict[collectionId]; } }

		/// <summary>
		/// A record with completeTime 0 does not count as completed.
		/// </summary>
		public bool isCompleted { get { return record != null && record.completeTime > 0; } }

		public bool isClaimed { get { return record != null && record.isClaimed; } }

		/// <summary>
		/// Only the signed-in user's own achievements can be claimed.
		/// </summary>
		public bool canClaim { get { return isCompleted && !isClaimed && user.isMe; } }

		public ITime completeTime { get { return new ITime(record != null ? record.completeTime : 0); } }

		public Reward reward { get { return preset.reward; } }

		public int requirement { get { return preset.requirement; } }

		/// <summary>
		/// Progress is all or nothing, so progressRatio is only 0 or 1. A requirement of 0 gives 0.
		/// </summary>
		public int currentProgress { get { return isCompleted ? requirement : 0; } }

		public float progressRatio { get { return requirement > 0 ? (float)currentProgress / requirement : 0f; } }

		public string name { get { return Translate.T(preset.nameTK); } }

		public string fullName { get { return Translate.T(collection.nameTK) + " " + name; } }

		public string detail { get { return Translate.T(preset.detailTK, "@num", Common.NumberText(requirement)); } }

		public string fullDetail { get { return Translate.T(collection.detailTK, "@num", Common.NumberText(requirement)); } }

		/// <summary>
		/// Shown at half grey until completed.
		/// </summary>
		public override Color subSpriteColor { get { return isCompleted ? Color.white : new Color(0.5f, 0.5f, 0.5f); } }

		public void Claim ()
		{
			// The callback is empty, so this object's record is not changed by the claim.
			new API.User.AchievementClaim(achievementId, () => {}).Request(true);
		}
	}
}
