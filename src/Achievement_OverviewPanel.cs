/*
 * Builds the achievement overview: two horizontally scrolling shelves, one for completed special
 * achievements and one for completed basic ones, each with a centred title and a message shown
 * when it is empty. Setup does the work in one pass. It lays out labels and shelf sprites from the
 * canvas width, filters and sorts the user's completed achievements, reduces each grouped
 * collection to one entry, and builds a ListArea for each shelf. Tapping a shelf item opens the
 * achievement dialog for that entry. Button events go to both list areas, and OnWalkInOut slides
 * and fades the whole panel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Achievement_OverviewPanel : UIComponent
{
	public Transform mainJoint_T;
	public Transform innerJoint_T;
	public Transform basicListJoint_T;
	public Transform specialListJoint_T;
	public Transform basicTitleLabel_T;
	public Transform specialTitleLabel_T;

	ListArea basicListArea;
	ListArea specialListArea;

	List<UserDetailDialog_ACHV_ListData> basicAchievementListDatas;
	List<UserDetailDialog_ACHV_ListData> specialAchievementListDatas;

	Color mainColor = UIConfig.titleTextColor;
	Color subColor = UIConfig.contentTextColor_Brown;
	/// <summary>
	/// Setup fills only the first four slots; the drawOrder setter skips the null ones.
	/// </summary>
	Label[] labels = new Label[10];


	public tk2dSlicedSprite specialCupboardSprite;
	public tk2dSlicedSprite basicCupboardSprite;
	/// <summary>
	/// Horizontal margin on each side. panelWidth subtracts it twice, so a 1280-wide canvas gives
	/// 1280 - 300 = 980 for the shelves.
	/// </summary>
	float padding = 150;
	
	
	float panelWidth {
		get {
			return canvasWidth - padding*2;
		}
	}
	
	public void Setup()
	{
		// Shifts the content right by the left margin, so a shelf panelWidth wide sits centred in
		// the canvas.
		innerJoint_T.localPosition = new Vector3(padding, 290, innerJoint_T.localPosition.z);

		var user = Game.runtimeData.user;
		labels[0] = AddLabel(basicTitleLabel_T).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(subColor).SetSize(4.5f);
		labels[1] = AddLabel(specialTitleLabel_T).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(subColor).SetSize(4.5f);
		// labels[2] and labels[3] are the empty-list messages for the special and basic shelves.
		// They are centred at half the panel width (490 for a 980 panel), at y -150 and -390.
		labels[2] = AddLabel(innerJoint_T).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(mainColor).SetSize(5.5f);
		labels[3] = AddLabel(innerJoint_T).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(mainColor).SetSize(5.5f);

		labels[0].SetText("@ui.achievement.collection.type.basic").Commit();
		labels[1].SetText("@ui.achievement.collection.type.special").Commit();
		
		labels[0].localY = -2f;
		labels[1].localY = -2f;
		labels[2].localX = panelWidth/2;
		labels[2].localY = -150;
		labels[3].localX = panelWidth/2;
		labels[3].localY = -390;

		specialCupboardSprite.dimensions = new Vector2(panelWidth, specialCupboardSprite.dimensions.y);
		basicCupboardSprite.dimensions = new Vector2(panelWidth, basicCupboardSprite.dimensions.y);
		

		specialTitleLabel_T.localPosition = new Vector3(panelWidth/2, -30, 0);
		basicTitleLabel_T.localPosition = new Vector3(panelWidth/2, -30, 0);

		// The basic shelf lists the highest achievementId first. The special shelf lists
		// achievements in the order they were completed, oldest first.
		var completedBasicAchievements = user.achievementDict.Values.ToList().FindAll(x=>x.isCompleted && x.collection.collectionType == AchievementCollectionType.NORMAL);
		completedBasicAchievements.Sort((x,y)=> y.achievementId.CompareTo(x.achievementId));
		var completedSpecialAchievements = user.achievementDict.Values.ToList().FindAll(x=> x.isCompleted && x.collection.collectionType == AchievementCollectionType.SPECIAL);
		completedSpecialAchievements.Sort((x,y)=> x.completeTime.unixTimeStamp.CompareTo(y.completeTime.unixTimeStamp));
		
		// Collection ids already placed. Both loops share this list, so a grouped collection id
		// taken by a basic entry also keeps out special entries with that id. A grouped collection
		// shows only its first achievement in sort order, e.g. the highest id for a basic
		// collection.
		var addedAchievementCollections = new List<int>();
		// j becomes each entry's index and always equals its position in its list, which the tap
		// handlers rely on.
		var j = 0;
		basicAchievementListDatas = new List<UserDetailDialog_ACHV_ListData>();
		completedBasicAchievements.ForEach(userAchievement => {
			if(userAchievement.collection.isGrouped && addedAchievementCollections.Contains(userAchievement.collectionId))return;
			if(userAchievement.isCompleted && userAchievement.collection.collectionType == AchievementCollectionType.NORMAL) {
				addedAchievementCollections.Add(userAchievement.collectionId);
				basicAchievementListDatas.Add(new UserDetailDialog_ACHV_ListData(j, userAchievement));
				j++;
			}
		});

		j = 0;
		specialAchievementListDatas = new List<UserDetailDialog_ACHV_ListData>();
		completedSpecialAchievements.ForEach(userAchievement => {
			if(userAchievement.collection.isGrouped && addedAchievementCollections.Contains(userAchievement.collectionId))return;
			if(userAchievement.collection.collectionType == AchievementCollectionType.SPECIAL) {
				addedAchievementCollections.Add(userAchievement.collectionId);
				specialAchievementListDatas.Add(new UserDetailDialog_ACHV_ListData(j,userAchievement));
				j++;
			}
		});

		// The two shelves share the panel width, have no scroll bar and no padding. They differ in
		// height (160 versus 240), item prefab and tap handler.
		var settings = new ListArea.Setting() {
				direction = Direction.HORIZONTAL,
				canvasSize = new Vector2(panelWidth,160),
				scrollBar = null,
				padding = new RectOffset(0,0,0,0),
				itemPrefabId = PrefabID.UserDetailDialog_ACHV_Basic_ListObject_Prefab,
				onListItemTapped = OnBasicAchievementTapped,
				sortingOrder = -50,
		};
		basicListArea = ListArea.Create(settings, basicListJoint_T);
		basicListArea.Build(basicAchievementListDatas.ToArray());
		
		settings = new ListArea.Setting() {
				direction = Direction.HORIZONTAL,
				canvasSize = new Vector2(panelWidth,240),
				scrollBar = null,
				padding = new RectOffset(0,0,0,0),
				itemPrefabId = PrefabID.UserDetailDialog_ACHV_Special_ListObject_Prefab,
				onListItemTapped = OnSpecialAchievementTapped,
				sortingOrder = -50,
		};
		specialListArea = ListArea.Create(settings, specialListJoint_T);
		specialListArea.Build(specialAchievementListDatas.ToArray());
		
		// The message is emptied when a shelf has entries, so it only appears on an empty shelf.
		labels[2].SetText(specialAchievementListDatas.Count > 0? string.Empty : "@ui.achievement.list.empty").Commit();
		labels[3].SetText(basicAchievementListDatas.Count > 0? string.Empty : "@ui.achievement.list.empty").Commit();
		// Set after all labels exist, so each label gets -100 + 10 = -90.
		drawOrder = -100;
		// Starts the panel off-screen and transparent, so a later walk-in animates it into place.
		OnWalkInOut(0);
	}


	/// <summary>
	/// i indexes basicAchievementListDatas directly. The dialog opens at the item's position as
	/// seen by the activity camera.
	/// </summary>
	public void OnBasicAchievementTapped(int i, ListAreaItemData d, ListAreaItemObject o)
	{
		DialogController.Show(basicAchievementListDatas[i].userAchievement, basicAchievementListDatas[i].GetAchievementObjectVect(Game.GetActivityCamera().GetComponent<Camera>()), 0.35f);
	}
	
	public void OnSpecialAchievementTapped(int i, ListAreaItemData d, ListAreaItemObject o)
	{
		DialogController.Show(specialAchievementListDatas[i].userAchievement, specialAchievementListDatas[i].GetAchievementObjectVect(Game.GetActivityCamera().GetComponent<Camera>()), 0.35f);
	}
	
	/// <summary>
	/// Both shelves get the event before the base handler. Either may still be null before Setup.
	/// </summary>
	public override void OnButtonEvent (Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
	{
		if (basicListArea != null) {
			basicListArea.OnButtonEvent (button, buttonEventId, touchEvent);
		}
		if (specialListArea != null) {
			specialListArea.OnButtonEvent (button, buttonEventId, touchEvent);
		}
		base.OnButtonEvent (button, buttonEventId, touchEvent);
	}
	


	
	
	/// <summary>
	/// Write-only. Sprites take the value, and every label created so far draws 10 above it.
	/// </summary>
	public int drawOrder {
		set {
			spritesDrawOrder = value;
			for(int i=0; i<labels.Length; i++) {
				if(labels[i] != null) labels[i].drawOrder = value + 10;
			}
		}
	}
	
	/// <summary>
	/// offset runs from 0 (a full canvas width to the left, fully transparent) to 1 (in place,
	/// opaque). The position uses cubic easing.
	/// </summary>
	public override void OnWalkInOut (float offset)
	{
		base.OnWalkInOut (offset);
		mainJoint_T.localPosition = new Vector3(Easing.EaseInCubic(-canvasWidth,0,offset), 0,0);
		spritesAlpha = offset;
	}
	
}
