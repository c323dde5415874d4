/*
 * Draws one friend-request row. Reset binds the row to its Social_FriendRequests_ListData and
 * creates the two labels the first time. It fills in the name, search key name, level icon and
 * avatar, picks the selected or normal background from the shared selection, and sets draw order.
 * The avatar and level icon are created lazily. The accept and reject buttons call the friend's
 * AcceptFriendRequest or RejectFriendRequest with a null argument.
 */
using UnityEngine;
using Data;

public class Social_FriendRequests_ListObject : ListAreaItemObject
{
	#region Layer Joint

	public Transform[] labelContainers_Ts;
    public Transform avatarContainer_T;

    #endregion
    #region Joints, Do not modified in editor

    private UserAvatar _avatar;
    UserAvatar avatar
    {
        get
        {
            if(_avatar == null)
            {
                _avatar = UserAvatar.Create(avatarContainer_T, 1.0f);
            }
            return _avatar;
        }
    }

    #endregion
    #region prefabs

    public Button acceptButton;
    public Button rejectButton;

	#endregion

    Social_FriendRequests_ListData friendListData;

    #region Variables

    Color mainColor = UIConfig.contentTextColor_Brown;
    public tk2dBaseSprite mainBackgroundSprite;

    Color subColor = Common.HexToColor("#837058");
    Color lightColor = new  Color(0.95f,0.95f,0.95f,1f);

    public tk2dSprite typeSprite;
    public Transform levelJoint_T;

    /// <summary>
    /// Only slots 0 and 1 are ever filled; the drawOrder loop skips the null slots.
    /// </summary>
    Label[] labels = new Label[10];

    GameLevelIcon _levelIcon;
    GameLevelIcon levelIcon
    {
        get
        {
            if (_levelIcon == null)
            {
                _levelIcon = GameLevelIcon.Create(levelJoint_T);
            }

            return _levelIcon;
        }
    }

    #endregion

    #region Method

    void SetupLabel()
    {
        if(labels[0] == null)
        {
            // labelContainers_Ts must have at least two entries, one for each label.
            labels[0] = AddLabel(labelContainers_Ts[0]).SetSize(5.8f).SetTextAnchor(TextAnchor.LowerLeft)
                .SetColor(mainColor).SetBold(true);
        }

        if(labels[1] == null)
        {
            labels[1] = AddLabel(labelContainers_Ts[1]).SetSize(5.2f).SetTextAnchor(TextAnchor.MiddleLeft)
                .SetColor(subColor);
        }
        
    }

	/// <summary>
	/// This property has a setter only. For 510, the sprites get 510, the level icon 520, the
	/// avatar 530 and the labels 540.
	/// </summary>
	public int drawOrder
	{
		set
		{
			spritesDrawOrder = value;
			
			// 头像绘制顺序
			avatar.drawOrder = (value + 20);

            for (int i = 0; i < labels.Length; i++ )
            {
                if(labels[i] != null)
                    labels[i].drawOrder = ( value + 30 );
            }
            levelIcon.drawOrder = value + 10;
		}
	}

    #endregion
    public override void Reset()
    {
        friendListData = (Social_FriendRequests_ListData) listData;

        SetupLabel();
        
        labels[0].SetText(friendListData.friend.name).Commit();
        
        typeSprite.SetSprite("badgeUid");
        labels[1].SetText(friendListData.friend.searchKeyObject.name).Commit();
        levelIcon.Setup(friendListData.friend);
        avatar.SetAvatar(friendListData.friend);

        // The selection lives in runtimeData. After a tap, the list panel resets every visible row
        // so these backgrounds update.
        if (friendListData.isSelected)
        {
            mainBackgroundSprite.SetSprite("ListObjectPanel_1Selected");
        }
        else
        {
            mainBackgroundSprite.SetSprite("ListObjectPanel_1");
        }

		drawOrder = 510;

        base.Reset();
    }

    /// <summary>
    /// The base handler runs for every tap, including accept and reject.
    /// </summary>
    public override void OnButtonTap(Button button)
    {    
		if ( button == acceptButton )
        {
            friendListData.friend.AcceptFriendRequest(null);
        }
		else if ( button == rejectButton )
        {
            friendListData.friend.RejectFriendRequest(null);
        }

        base.OnButtonTap(button);
    }
}
