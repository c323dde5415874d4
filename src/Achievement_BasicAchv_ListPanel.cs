/*
 * Shows a vertical list with one achievement per NORMAL-type collection. Setup positions the frame
 * from the canvas size, stores the list settings and calls Refresh. Refresh destroys and rebuilds
 * the whole ListArea, picks one achievement per collection and sorts the rows. A row's claim calls
 * Claim on the user's achievement, and OnUserInfoUpdateBC rebuilds the list.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class Achievement_BasicAchv_ListPanel : UIComponent
{
	ListArea listArea;
	
	List<Achievement_BasicAchv_ListData> achievementListDatas;
	
	public Transform mainJoint_T;
	public tk2dSlicedSprite canvasBreakTop_Sprite;
	public tk2dSlicedSprite canvasBreakBot_Sprite;
	ListArea.Setting listAreaSetting;
	public Dictionary<int, Data.UserAchievement> addedCollectionAchievementMap;
	
	public void Setup()
	{
		mainJoint_T.localPosition = new Vector3((canvasWidth - 1160) / 2,-80,0);
		canvasBreakTop_Sprite.transform.localPosition = new Vector3(canvasWidth / 2,-79);
		// The list canvas gives up 80 units at the top and 180 at the bottom; the bottom break
		// line sits one unit above that band.
		canvasBreakBot_Sprite.transform.localPosition = new Vector3(canvasWidth / 2, -canvasHeight + 180 - 1);
		
		listAreaSetting = new ListArea.Setting()
		{
			direction = Direction.VERTICAL,
			canvasSize = new Vector2(canvasWidth, canvasHeight - 80 - 180),
			scrollBar = null,
			padding = new RectOffset(0, 0, 30, 30),
			itemPrefabId = PrefabID.Achievement_BasicAchv_ListObject_Prefab,
			sortingOrder = 200,
		};
		
		Refresh();
		
		walkInOut = 0;
	}
	
	/// <summary>
	/// Uses listAreaSetting, so Setup must have run first.
	/// </summary>
	public void Refresh()
	{
		if (listArea != null)
			GameObject.DestroyObject(listArea.gameObject);
		
		listArea = ListArea.Create(listAreaSetting, mainJoint_T);
		
		int index = 0;
		achievementListDatas = new List<Achievement_BasicAchv_ListData>();
		addedCollectionAchievementMap = new Dictionary<int, Data.UserAchievement>();
		// Presets are walked in stored order. The first achievement of a collection is kept, and a
		// later one replaces it only while the kept entry is completed but not claimable, so each
		// collection stops at a claimable or unfinished entry.
		RSProductionData.Get().achievementPresets.ToList().ForEach((AchievementPreset ap) =>
		{
			Data.UserAchievement userAchievement = Game.runtimeData.user.achievementDict[ap.achievementId];
			
			if (userAchievement.collection.collectionType == AchievementCollectionType.NORMAL)
			{
				if (addedCollectionAchievementMap.ContainsKey(userAchievement.collectionId))
				{
					if ((addedCollectionAchievementMap[userAchievement.collectionId].canClaim == false) && (addedCollectionAchievementMap[userAchievement.collectionId].isCompleted == true))
					{
						addedCollectionAchievementMap[userAchievement.collectionId] = userAchievement;
					}
				}
				else
				{
					addedCollectionAchievementMap.Add(userAchievement.collectionId, userAchievement);
				}
			}
		});
		
		// Indices follow the dictionary's enumeration order and later break ties in the sort.
		addedCollectionAchievementMap.Values.ToList().ForEach((Data.UserAchievement userAchievement) =>
		{
			achievementListDatas.Add(new Achievement_BasicAchv_ListData(index++, userAchievement, OnClaimReward));
		});
		
		// Weights 4, 2 and 1 let canClaim dominate, then isCompleted, then index. If x can claim
		// and y cannot, false.CompareTo(true) gives -1, times 4 is -4, and the other terms add at
		// most 3, so x comes first. Incomplete rows precede completed ones.
		achievementListDatas.Sort((x, y) => 2 * (x.userAchievement.isCompleted.CompareTo(y.userAchievement.isCompleted)) + 4 * (y.userAchievement.canClaim.CompareTo(x.userAchievement.canClaim)) + x.index.CompareTo(y.index));
		
		listArea.Build(achievementListDatas.ToArray());
	}
	
	void OnUserInfoUpdateBC()
	{
		Refresh();
	}
	
	/// <summary>
	/// Only calls Claim; the list is not rebuilt here.
	/// </summary>
	void OnClaimReward(int achievementId)
	{
		Game.runtimeData.user.achievementDict[achievementId].Claim();
	}
	
	public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
	{
		// The list receives the event before the base component.
		if (listArea != null)
			listArea.OnButtonEvent(button, buttonEventId, touchEvent);
		base.OnButtonEvent(button, buttonEventId, touchEvent);
	}
	
	public override void OnWalkInOut(float offset)
	{
		walkInOut = offset;
		base.OnWalkInOut(offset);
	}
	
	/// <summary>
	/// Slides in from one canvas width to the left with a cubic ease and sets sprite alpha to the
	/// same value, so 0 is off-screen and transparent and 1 is in place and opaque.
	/// </summary>
	public float walkInOut
	{
		set
		{
			this.transform.localPosition = new Vector3(Easing.EaseInCubic(-canvasWidth, 0, value), 0, 0);
			spritesAlpha = (value);
		}
	}
}
