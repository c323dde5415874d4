/*
 * Builds the achievement view of the profile dialog: two horizontal lists of the user's completed
 * achievements, basic (NORMAL collections) and special (SPECIAL collections). Each list has an
 * empty-list message, and there is a back button. Setup filters and sorts the achievements, keeps
 * one entry per grouped collection, and hands both lists to ListArea. Tapping an item opens that
 * achievement in a dialog at its icon's screen position. OnButtonEvent forwards touches to both
 * lists and runs onBack when the back button is tapped.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class UserDetailDialog_ACHV : UIComponent 
{
  public Transform mainJoint_T;
  
  public Transform basicListJoint_T;
  public Transform specialListJoint_T;
  public Transform basicTitleLabel_T;
  public Transform specialTitleLabel_T;
  
  Color mainColor = UIConfig.contentTextColor_Brown;
  Color subColor = Common.HexToColor("#ac9b86");
  
  ListArea basicListArea;
  ListArea specialListArea;
  
  List<UserDetailDialog_ACHV_ListData> basicAchievementListDatas;
  List<UserDetailDialog_ACHV_ListData> specialAchievementListDatas;
  
  /// <summary>
  /// Only the first four slots are filled. The drawOrder setter skips the nulls.
  /// </summary>
  Label[] labels = new Label[10];
  
  GrowButton backButton;
  
  Action onBack;
  
  public void Setup (Action onBack, Data.BaseUser baseUser) 
  {
    this.onBack = onBack;
    
    labels[0] = AddLabel (basicTitleLabel_T).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(mainColor).SetSize(4.5f);
    labels[1] = AddLabel (specialTitleLabel_T).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(mainColor).SetSize(4.5f);
    labels[2] = AddLabel (mainJoint_T).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(subColor).SetSize(5.5f);
    labels[3] = AddLabel (mainJoint_T).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(subColor).SetSize(5.5f);
    
    labels[0].SetText("@ui.achievement.collection.type.basic").Commit();
    labels[1].SetText("@ui.achievement.collection.type.special").Commit();
    
    // The empty-list messages sit at x 450, the middle of the 900-wide lists.
    labels[2].localX = 450;
    labels[2].localY = -150f;
    
    labels[3].localX = 450;
    labels[3].localY = -390f;
    
    backButton = GrowButton.Create(mainJoint_T)
      .SetText("@button.back", 6)
      .SetSize(200, 50)
      .SetAnchor(AnchorIds.MIDDLE_CENTER);
    
    backButton.localX = 450f;
    backButton.localY = -550f;
    backButton.tapSound = SfxIds.DIALOG_POPDOWN;
    backButton.Commit ();
    
    var userAchievementList_Basic = baseUser.achievementDict.Values.ToList().FindAll(x => x.isCompleted && x.collection.collectionType == AchievementCollectionType.NORMAL);
    // Basic entries run from the highest achievementId down. Special entries run from the earliest
    // completion time up.
    userAchievementList_Basic.Sort((x,y) => y.achievementId.CompareTo(x.achievementId));
    
    var userAchievementList_Special = baseUser.achievementDict.Values.ToList().FindAll(x => x.isCompleted && x.collection.collectionType == AchievementCollectionType.SPECIAL);
    userAchievementList_Special.Sort((x,y) => x.completeTime.unixTimeStamp.CompareTo(y.completeTime.unixTimeStamp));
    
    // Collection ids already listed, shared by both loops. A grouped collection shows only its
    // first achievement in sort order, e.g. the highest-id one among basic entries. Non-grouped
    // achievements are recorded too but are never skipped.
    var addedAchievementCollections = new List<int>();
    
    // i counts only added entries, so each entry's index equals its position in its list. The tap
    // handlers rely on this.
    var i = 0;
    basicAchievementListDatas = new List<UserDetailDialog_ACHV_ListData>();
    userAchievementList_Basic.ForEach(userAchievement => 
    {
      if (userAchievement.collection.isGrouped && addedAchievementCollections.Contains(userAchievement.collectionId)) return;

      if (userAchievement.isCompleted && userAchievement.collection.collectionType == AchievementCollectionType.NORMAL)
      {
        addedAchievementCollections.Add(userAchievement.collectionId);
        basicAchievementListDatas.Add(new UserDetailDialog_ACHV_ListData(i, userAchievement));
        ++i;
      }
    });
    
    i = 0;
    specialAchievementListDatas = new List<UserDetailDialog_ACHV_ListData>();
    userAchievementList_Special.ForEach(userAchievement => 
    {
      if (userAchievement.collection.isGrouped && addedAchievementCollections.Contains(userAchievement.collectionId)) return;

      if (userAchievement.collection.collectionType == AchievementCollectionType.SPECIAL)
      {
        addedAchievementCollections.Add(userAchievement.collectionId);
        specialAchievementListDatas.Add(new UserDetailDialog_ACHV_ListData(i, userAchievement));
        ++i;
      }
    });
    
    // Items are 150 wide (set in the list data), so six fit across this 900-wide canvas.
    var setting = new ListArea.Setting 
    {
      direction = Direction.HORIZONTAL,
      canvasSize = new Vector2 (900, 160),
      scrollBar = null,
      padding = new RectOffset(0, 0, 0, 0),
      itemPrefabId = PrefabID.UserDetailDialog_ACHV_Basic_ListObject_Prefab,
      onListItemTapped = OnBasicAchievementTapped,
      sortingOrder = -50
    };
    
    basicListArea = ListArea.Create (setting, basicListJoint_T);
    basicListArea.Build (basicAchievementListDatas.ToArray());
    
    setting = new ListArea.Setting 
    {
      direction = Direction.HORIZONTAL,
      canvasSize = new Vector2 (900, 240),
      scrollBar = null,
      padding = new RectOffset(0, 0, 0, 0),
      itemPrefabId = PrefabID.UserDetailDialog_ACHV_Special_ListObject_Prefab,
      onListItemTapped = OnSpecialAchievementTapped,
      sortingOrder = -50
    };
    
    specialListArea = ListArea.Create (setting, specialListJoint_T);
    specialListArea.Build (specialAchievementListDatas.ToArray());
    
    // The empty-list message is set only when that list has no entries.
    labels[2].SetText(basicAchievementListDatas.Count > 0 ? string.Empty : "@ui.achievement.list.empty").Commit();
    labels[3].SetText(specialAchievementListDatas.Count > 0 ? string.Empty : "@ui.achievement.list.empty").Commit();
  }
  
  /// <summary>
  /// i indexes basicAchievementListDatas directly. The screen position comes from the item's icon,
  /// projected through the dialog camera.
  /// </summary>
  public void OnBasicAchievementTapped (int i, ListAreaItemData d, ListAreaItemObject o) 
  {
    DialogController.Show(basicAchievementListDatas[i].userAchievement, basicAchievementListDatas[i].achievementObjectVect, 0.35f);
  }
  
  public void OnSpecialAchievementTapped (int i, ListAreaItemData d, ListAreaItemObject o) 
  {
    DialogController.Show(specialAchievementListDatas[i].userAchievement, specialAchievementListDatas[i].achievementObjectVect, 0.35f);
  }
  
  public override void OnButtonEvent (Button button, ButtonEventId buttonEventId, TouchEvent touchEvent) 
  {
    if (basicListArea != null) 
    {
      basicListArea.OnButtonEvent (button, buttonEventId, touchEvent);
    }
    
    if (specialListArea != null) 
    {
      specialListArea.OnButtonEvent (button, buttonEventId, touchEvent);
    }
    
    // Both lists get every event first. A tap on back then runs onBack, which in the profile
    // dialog switches to HOME and destroys this panel.
    if (button == backButton && buttonEventId == ButtonEventId.TAP) 
    {
      onBack ();
    }

    base.OnButtonEvent (button, buttonEventId, touchEvent);
  }
  
  /// <summary>
  /// Write-only. Labels are drawn 10 above the sprites.
  /// </summary>
  public int drawOrder 
  {
    set {
      spritesDrawOrder = value;
      for (int i = 0; i < labels.Length; i++) if (labels[i] != null) labels[i].drawOrder = value + 10;
    }
  }
}
