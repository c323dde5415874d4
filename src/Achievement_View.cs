/*
 * Hosts the achievement screen: a navigation panel with overview, common and special buttons, two
 * headers, and one content panel at a time. Preloading builds the navigation and headers and sets
 * the badges. Once the view has walked in, SwitchMode shows the overview. Each mode change runs
 * SwitchOut, which walks out and destroys the current panel, then SwitchIn, which creates and sets
 * up a new panel for the new mode. Every visit therefore rebuilds its content. Taps and button
 * events are ignored while a switch is in progress.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class Achievement_View : View
{
	//Assign the prefabs that will be used in the view
	NavigationPanel navigationPanel;
	public GameObject basicList_Prefab;
	public GameObject specialList_Prefab;
	Achievement_BasicAchv_ListPanel basicListPanel;
	Achievement_SpecialAchv_ListPanel specialListPanel;
	public Transform leftTopJoint_T;
	public Transform leftMid_T;
	public Transform leftBottomJoint_T;
	MyAssetHeader myAssetHeader;
	public GameObject viewHeader_Prefab;
	Achievement_ViewHeader achievementViewHeader;
	public GameObject overview_Prefab;
	Achievement_OverviewPanel overviewPanel;
	bool isBusy;
	
	AchievementViewMode currentMode;

	protected override ViewIndex _GetViewIndex ()
	{
		return ViewIndex.ACHIEVEMENT;
	}
	
	public override void OnPreLoading (Action onComplete)
	{
		StartCoroutine(_OnPreLoading(onComplete));
	}
	
	/// <summary>
	/// Builds everything in one frame, waits one more frame, then reports completion.
	/// </summary>
	public IEnumerator _OnPreLoading(Action onComplete)
	{
				
		//Instantiate the navigation panel and setup buttons
		navigationPanel = NavigationPanel.Create(leftBottomJoint_T);
		// The common and special buttons come second and third; OnUserInfoUpdateBC refreshes
		// badges 1 and 2.
		navigationPanel.Setup(OnBack,
								new NavButtonSetting("@ui.achievement.nav.overview", "UI_Icon_Achievement", ()=>{
									SwitchMode(AchievementViewMode.OVERVIEW);
								}),
								new NavButtonSetting("@ui.achievement.nav.common", "UI_Icon_Achievement_Common", ()=>{
									SwitchMode(AchievementViewMode.BASIC);
								}),
								new NavButtonSetting("@ui.achievement.nav.special", "UI_Icon_Achievement_Special", ()=>{
									SwitchMode(AchievementViewMode.SPECIAL);
								}));
			
		//Instantiate the asset header
		myAssetHeader = MyAssetHeader.Create(leftTopJoint_T);
		myAssetHeader.localX = canvasWidth/2;
		achievementViewHeader = Common.InstantiateAt<Achievement_ViewHeader>(viewHeader_Prefab, leftTopJoint_T);
		achievementViewHeader.Setup();
		achievementViewHeader.localX = canvasWidth/2;
		OnUserInfoUpdateBC();
		
		yield return null;
		
		onComplete();
	}
	

	/// <summary>
	/// Each badge counts achievements of its collection type that are completed, not yet claimed
	/// and claimable.
	/// </summary>
	void OnUserInfoUpdateBC()
	{
		//Reset the badge number
		navigationPanel.RefreshBadge(1, Game.runtimeData.user.achievementDict.Values.ToList().FindAll(x=> x.isCompleted && !x.isClaimed && x.canClaim && x.collection.collectionType == AchievementCollectionType.NORMAL).Count());
		navigationPanel.RefreshBadge(2, Game.runtimeData.user.achievementDict.Values.ToList().FindAll(x=> x.isCompleted && !x.isClaimed && x.canClaim && x.collection.collectionType == AchievementCollectionType.SPECIAL).Count());
	}
	
	/// <summary>
	/// isBusy stays true from the start of the walk-out until the new panel's walk-in calls back,
	/// so input cannot start a second switch on top of this one.
	/// </summary>
	void SwitchMode(AchievementViewMode mode)
	{
		isBusy = true;
		// currentMode changes only after the old panel has walked out, so SwitchOut still works on
		// the mode being left.
		SwitchOut(()=>{
			currentMode = mode;
			SwitchIn(()=>{
				isBusy = false;
			});
		});
	}
	
	/// <summary>
	/// NONE has no panel and completes at once. The overview pairs with achievementViewHeader and
	/// the two lists with myAssetHeader. The header walks out alongside the panel with no callback
	/// of its own.
	/// </summary>
	void SwitchOut(Action onComplete)
	{
		switch(currentMode) {
		case AchievementViewMode.NONE:
			onComplete();
			break;
		case AchievementViewMode.OVERVIEW:
			achievementViewHeader.WalkOut(null, 0.2f);
			overviewPanel.WalkOutAndDestroy(onComplete, 0.2f);
			break;
		case AchievementViewMode.BASIC:
			myAssetHeader.WalkOut(null, 0.2f);
			basicListPanel.WalkOutAndDestroy(onComplete, 0.2f);
			break;
		case AchievementViewMode.SPECIAL:
			myAssetHeader.WalkOut(null, 0.2f);
            specialListPanel.WalkOutAndDestroy(onComplete, 0.2f);
			break;
		}
	}
	
	/// <summary>
	/// Each case creates a new panel, calls Setup before WalkIn, and walks the matching header in.
	/// </summary>
	void SwitchIn(Action onComplete)
	{
		switch(currentMode) {
		case AchievementViewMode.NONE:
			onComplete();
			break;
		case AchievementViewMode.OVERVIEW:
			overviewPanel = Common.InstantiateAt<Achievement_OverviewPanel>(overview_Prefab, leftMid_T);
			overviewPanel.Setup();
			overviewPanel.WalkIn(onComplete, 0.2f);
			achievementViewHeader.WalkIn(null, 0.2f);
			break;
		case AchievementViewMode.BASIC:
			basicListPanel = Common.InstantiateAt<Achievement_BasicAchv_ListPanel>(basicList_Prefab, leftTopJoint_T);
			basicListPanel.Setup();
			basicListPanel.WalkIn(onComplete, 0.2f);
			myAssetHeader.WalkIn(null, 0.2f);
			break;
		case AchievementViewMode.SPECIAL:
			specialListPanel = Common.InstantiateAt<Achievement_SpecialAchv_ListPanel>(specialList_Prefab, leftTopJoint_T);
			specialListPanel.Setup();
			specialListPanel.WalkIn(onComplete, 0.2f);
			myAssetHeader.WalkIn(null, 0.2f);
			break;
		}
	}
		

	/// <summary>
	/// Walks out the navigation and the current panel, then switches to the home view.
	/// </summary>
	void OnBack()
	{
		navigationPanel.WalkOut(null, 0.2f);
		SwitchOut(()=>{
			ViewController.SwitchView(ViewIndex.HOME);
		});
	}

	public override void OnWalkedIn ()
	{
		//This will called after the view walked into the screen
		navigationPanel.WalkIn(null, 0.2f);
		SwitchMode(AchievementViewMode.OVERVIEW);
		base.OnWalkedIn ();
	}
	
	public override void OnButtonTap (Button button)
	{		
		if(isBusy)return;
		
		navigationPanel.OnButtonTap(button);
		myAssetHeader.OnButtonTap(button);
		base.OnButtonTap (button);
	}
	
	public override void OnButtonEvent (Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
	{
		if(isBusy)return;

		if (basicListPanel != null) {
			basicListPanel.OnButtonEvent (button, buttonEventId, touchEvent);
		}
		if (specialListPanel != null) {
			specialListPanel.OnButtonEvent (button, buttonEventId, touchEvent);
		}
		if (overviewPanel != null) {
			overviewPanel.OnButtonEvent (button, buttonEventId, touchEvent);
		}
		base.OnButtonEvent (button, buttonEventId, touchEvent);
	}
	
}
