/*
 * Row data for one special achievement: the achievement, its list index and the callback to run
 * when it is claimed, with a fixed 1160 by 240 row size.
 */
using System;

public class Achievement_SpecialAchv_ListData : ListAreaItemData
{
	public Data.UserAchievement userAchievement;
	public Action<int> onClaim;

	public int achievementId {
		get {
			return userAchievement.achievementId;
		}
	}
	
	public Achievement_SpecialAchv_ListData(int index, Data.UserAchievement userAchievement, Action<int> onClaim)
	{
		this.index = index;
		this.userAchievement = userAchievement;
		this.onClaim = onClaim;
	}
	
	public override float GetWidth ()
	{
		return 1160;
	}
	public override float GetHeight ()
	{
		return 240;
	}
}
