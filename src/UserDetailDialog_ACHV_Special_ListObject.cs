/*
 * Shows one achievement as a small icon in a list row. The icon is created on first access under
 * containerJoint_T with its point panel hidden. Each Reset then fills it from the row's data.
 */
using UnityEngine;

public class UserDetailDialog_ACHV_Special_ListObject : ListAreaItemObject{
   
    public Transform containerJoint_T;

    private AchievementIcon _achievementIcon;
    public AchievementIcon achievementIcon{
        get{
            if( _achievementIcon == null ){
                _achievementIcon = AchievementIcon.Create( containerJoint_T );
                _achievementIcon.isShowPointPanel = false;
            }
            return _achievementIcon;
        }
    }


    public override void Reset(){
        UserDetailDialog_ACHV_ListData data = (UserDetailDialog_ACHV_ListData)(object)listData;

        achievementIcon.SetupSmall( data.userAchievement );
        achievementIcon.drawOrder = -40;
    }
    
}
