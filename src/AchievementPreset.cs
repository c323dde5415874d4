using UnityEngine;

[System.Serializable]
public class AchievementCollectionPreset 
{
	public int					achievementCollectionId	= 0;
	public bool					isGrouped				= false;
	public bool					isAccumulated			= false;
	public bool					isHidden				= false;
	public AchievementCollectionType	collectionType;
	public string				nameTK					= string.Empty;
	public string				detailTK				= string.Empty;
}

[System.Serializable]
public class AchievementPreset 
{
	public int				collectionId	= 0;
	public int				achievementId	= 0;
	public int				points			= 0;
	public int				requirement		= 0;
	public int				rewardValue		= 0;
	public AchievementRewardType	rewardType	= AchievementRewardType.COINS;
	public int				rewardTypeId	= -1;
	public string			textureMainSpriteName;
	public string			textureSubSpriteName;
	public string			textureMarkSpriteName;
	public string			nameTK			= string.Empty;
	public string			detailTK		= string.Empty;

	/// <summary>
	/// Builds a new reward from the current type id and value on every read.
	/// </summary>
	public Data.Reward reward 		{ get { return new Data.Reward(rewardTypeId, rewardValue); }}

	/// <summary>
	/// Ignores server data for a different achievement id, so a mismatched record leaves this
	/// preset unchanged.
	/// </summary>
	public void UpdateDataFromServer(ApiJson.DatabaseApi.AchievementData achievementData)
	{
		if (this.achievementId != achievementData.achievementId)
		{
			return;
		}
		this.points = achievementData.points;
		this.rewardTypeId = achievementData.rewardType;
		this.rewardValue = achievementData.rewardValue;
	}
}
