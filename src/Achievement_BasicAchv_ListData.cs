/*
 * Holds one achievement row: its position index, the user achievement it shows, and the callback
 * run with that achievement's id when its reward is claimed.
 */
using UnityEngine;
using System;

public class Achievement_BasicAchv_ListData : ListAreaItemData
{
	public Data.UserAchievement userAchievement;
	public System.Action<int> onClaim;
	
	public Achievement_BasicAchv_ListData(int index, Data.UserAchievement userAchievement, System.Action<int> onClaim)
	{
		this.index = index;
		this.userAchievement = userAchievement;
		this.onClaim = onClaim;
	}
	
	public override float GetWidth()
	{
		return 1160;
	}
	
	public override float GetHeight()
	{
		return 180;
	}
	
	public int achievementId { get { return userAchievement.achievementId; } }
}
