/*
 * List cell for one achievement. Reset draws the item's achievement as a small icon under
 * containerJoint_T; the icon is created on first use with its point panel hidden.
 */
using UnityEngine;

public class UserDetailDialog_ACHV_Basic_ListObject : ListAreaItemObject 
{
  public Transform containerJoint_T;
  
  AchievementIcon _achievementIcon;
  public AchievementIcon achievementIcon 
  {
    get {
      if (_achievementIcon == null) 
      {
        _achievementIcon = AchievementIcon.Create (containerJoint_T);
				_achievementIcon.isShowPointPanel = false;
      }
      return _achievementIcon;
    }
  }
  
  public override void Reset ()
  {
    var data = (UserDetailDialog_ACHV_ListData)listData;
    
    achievementIcon.SetupSmall(data.userAchievement);

    achievementIcon.drawOrder = -40;
  }
}
