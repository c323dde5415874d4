/*
 * Item data shared by both achievement lists. It holds the achievement, fixes each cell at 150 by
 * 160, and finds where the icon sits on screen for the detail dialog.
 */
using UnityEngine;

public class UserDetailDialog_ACHV_ListData : ListAreaItemData 
{
  public Data.UserAchievement userAchievement;
  
  public UserDetailDialog_ACHV_ListData (int index, Data.UserAchievement userAchievement) 
  {
    this.index = index;
    this.userAchievement = userAchievement;
  }
  
  public override float GetWidth ()
  {
    return 150f;
  }
  
  public override float GetHeight ()
  {
    return 160f;
  }
  
  public Vector2 achievementObjectVect
  {
    get { return GetAchievementObjectVect(Game.GetDialogCamera().GetComponent<Camera>()); }
  }
  
  /// <summary>
  /// Projects the icon's world position through targetCamera. Returns (0,0) when no list object is
  /// attached or the object has neither cell type.
  /// </summary>
  public Vector2 GetAchievementObjectVect (Camera targetCamera)
  {
    if (listObject != null) 
    {
      var basicAchievementListObject = listObject.GetComponent<UserDetailDialog_ACHV_Basic_ListObject>();
      var specialAchievementListObject = listObject.GetComponent<UserDetailDialog_ACHV_Special_ListObject>();
      
      if (basicAchievementListObject != null) 
      {
        var v = targetCamera.WorldToScreenPoint(basicAchievementListObject.achievementIcon.transform.position);
        return new Vector2(v.x, v.y);
      }
      
      if (specialAchievementListObject != null) 
      {
        var v = targetCamera.WorldToScreenPoint(specialAchievementListObject.achievementIcon.transform.position);
        return new Vector2(v.x, v.y);
      }
    }
    
    return Vector2.zero;
  }
}
