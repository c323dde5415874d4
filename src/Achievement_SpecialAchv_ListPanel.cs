/*
 * Shows the special achievement collections as a vertical list of rows between two break-line
 * sprites. Setup places the sprites and list from the canvas size, then calls Refresh. Refresh
 * destroys any previous ListArea and builds a new one from the production presets: one entry per
 * visible special collection, with claimable entries first. Claiming calls Claim on the user's
 * achievement, and OnUserInfoUpdateBC rebuilds the list through Refresh.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Achievement_SpecialAchv_ListPanel : UIComponent
{
	ListArea listArea;
	List<Achievement_SpecialAchv_ListData> achievementListDatas;

	public Transform mainJoint_T;
	public tk2dSlicedSprite canvasBreakTop_Sprite;
	public tk2dSlicedSprite canvasBreakBot_Sprite;

	ListArea.Setting listAreaSetting;
	public Dictionary<int, Data.UserAchievement> addedCollectionAchievementMap;

	public void Setup()
	{
		// Centres the 1160-wide rows. The list starts 80 below the top, just under the top break
		// line at -79.
		mainJoint_T.localPosition = new Vector3((canvasWidth-1160)/2,-80,0);
		canvasBreakTop_Sprite.transform.localPosition = new Vector3(canvasWidth/2,-79);
		canvasBreakBot_Sprite.transform.localPosition = new Vector3(canvasWidth/2,-canvasHeight+180-1);


		// The height leaves 80 above and 180 below for the bottom break line, so a 720-high canvas
		// gives a 460-high list.
		listAreaSetting = new ListArea.Setting() {
				direction = Direction.VERTICAL,
				canvasSize = new Vector2(canvasWidth,canvasHeight-80-180),
				scrollBar = null,
				padding = new RectOffset(0,0,30,30),
				itemPrefabId = PrefabID.Achievement_SpecialAchv_ListObject_Prefab,
				sortingOrder = 200,
		};
		Refresh();

		walkInOut = 0;
	}
	
	
	public void Refresh()
	{
		// The previous list area is destroyed first, so each Refresh leaves one list.
		if (listArea != null) {
			UnityEngine.Object.DestroyObject (listArea.gameObject);
		}

		listArea = ListArea.Create(listAreaSetting, mainJoint_T);
			
		var j = 0;
		achievementListDatas = new List<Achievement_SpecialAchv_ListData>();

		addedCollectionAchievementMap = new Dictionary<int,Data.UserAchievement> ();
		// Walks the presets in order and keeps the first visible achievement of each special
		// collection. A hidden collection contributes only a completed achievement.
		RSProductionData.Get().achievementPresets.ToList ().ForEach (ap => {
			var userAchievement = Game.runtimeData.user.achievementDict[ap.achievementId]; 
			if(userAchievement.collection.collectionType == AchievementCollectionType.SPECIAL) {
				if((userAchievement.collection.isHidden && userAchievement.isCompleted) || !userAchievement.collection.isHidden) {
					if(!addedCollectionAchievementMap.ContainsKey(userAchievement.collectionId)) {
						addedCollectionAchievementMap.Add(userAchievement.collectionId, userAchievement);
					}
				}
			}
		});	

		addedCollectionAchievementMap.Values.ToList ().ForEach (userAchievement=>{
			achievementListDatas.Add(new Achievement_SpecialAchv_ListData(j, userAchievement, OnClaimReward));
			j++;
		});
		
		// Weighted comparison: canClaim (weight 4, claimable first) outweighs isCompleted (weight
		// 2, incomplete first), which outweighs the index j (weight 1). A claimable entry comes
		// before any non-claimable one, and between two non-claimable entries the incomplete one
		// comes first.
		achievementListDatas.Sort((Achievement_SpecialAchv_ListData x, Achievement_SpecialAchv_ListData y) => {
			return 2*x.userAchievement.isCompleted.CompareTo(y.userAchievement.isCompleted) +
					4*y.userAchievement.canClaim.CompareTo(x.userAchievement.canClaim) +
					x.index.CompareTo(y.index);
		});

		
		listArea.Build(achievementListDatas.ToArray());
	}
	
	void OnUserInfoUpdateBC()
	{
		Refresh();
	}
	
	void OnClaimReward(int achievementId)
	{
		var user = Game.runtimeData.user;
		var userAchievement = user.achievementDict[achievementId];
		
		userAchievement.Claim();
	}
	
	public override void OnButtonEvent (Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
	{
		if (listArea != null) {
			listArea.OnButtonEvent (button, buttonEventId, touchEvent);
		}
		
		base.OnButtonEvent (button, buttonEventId, touchEvent);
	}


	public override void OnWalkInOut (float offset)
	{
		walkInOut = offset;
		base.OnWalkInOut (offset);
	}
	/// <summary>
	/// Slides the whole panel from -canvasWidth at 0 to 0 at 1 and sets sprite alpha. Setup sets it
	/// to 0, so the panel starts hidden.
	/// </summary>
	public float walkInOut {
		set {
			transform.localPosition = new Vector3(Easing.EaseInCubic(-canvasWidth,0,value), 0,0);
			spritesAlpha = value;
		}
	}

}
