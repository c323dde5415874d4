/*
 * Draws one Facebook-friend row and runs its add-friend flow. Reset binds the row to its
 * Social_FriendRequests-style data object, Social_Facebook_ListData. It creates the two labels the
 * first time, fills in the name and avatar, and sets the draw order. The avatar is created lazily
 * on first access. A tap on addFriendButton opens a confirmation dialog. Only that dialog's
 * confirm button sends the API.Facebook.Friend.Add request, and each of the request's five
 * callbacks shows its own result or error dialog.
 */
using System;
using UnityEngine;

using API;
using Data;

public class Social_Facebook_ListObject : ListAreaItemObject
{
	#region Layer Joint
	public Transform avatarContainer_T;
	#endregion

	#region Joints, Do not modified in editor

    private UserAvatar _avatar;
    /// <summary>
    /// Created under avatarContainer_T on first access, so Reset and the drawOrder setter share one
    /// instance. avatarContainer_T must be assigned before first use.
    /// </summary>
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
    public Button addFriendButton;
	#endregion
	
    #region Variables

    Color mainColor = UIConfig.contentTextColor_Brown;

    /// <summary>
    /// Slot 0 holds the friend's name and slot 1 holds the fixed add caption.
    /// </summary>
    Label[] labels = new Label[2];

    Social_Facebook_ListData facebookListData;
    #endregion

    public override void Reset()
    {
        // This explicit cast throws InvalidCastException if the bound data is of another item
        // type.
        facebookListData = (Social_Facebook_ListData) listData;
        // The null checks make label creation happen only once per reused row object. Later resets
        // only change the name text.
        if( labels[0] == null )
        {
            labels[0] = AddLabel(transform).SetPosition(140, -50).SetSize(6.0f).SetTextAnchor(TextAnchor.MiddleLeft)
                .SetColor(mainColor).SetBold(true);
        }     

        if(labels[1] == null)
        {
            labels[1] = AddLabel(transform).SetPosition(585, -50).SetSize(5.5f).SetTextAnchor(TextAnchor.MiddleCenter)
                .SetColor(mainColor).SetBold(true).SetText("@ui.social.facebook.add").Commit();
        }

        labels[0].SetText(facebookListData.facebookUser.facebookName).Commit();
        avatar.SetAvatar(facebookListData.facebookUser);

		// This is set after both labels exist, because the drawOrder setter uses labels[0] and
		// labels[1] directly.
		drawOrder = 510;

        base.Reset();
    }

	#region getset

	/// <summary>
	/// This property has a setter only. The row sprites get the value, and the avatar and both
	/// labels get value + 20; for example, 510 becomes 530.
	/// </summary>
	public int drawOrder
	{
		set
		{
			spritesDrawOrder = value;
			
			// 头像绘制顺序
			avatar.drawOrder = (value + 20);
			labels[0].drawOrder = (value + 20);
            labels[1].drawOrder = (value + 20);
		}
	}
	#endregion

	/// <summary>
	/// The base handler runs for every tap, including taps on addFriendButton.
	/// </summary>
	public override void OnButtonTap(Button button)
    {

        if (button == addFriendButton)
        {
            AddFacebookFriend(facebookListData.facebookUser);
        }
        
        base.OnButtonTap(button);
    }

    /// <summary>
    /// The confirm lambda captures the facebookUser parameter rather than facebookListData, so it
    /// acts on the user shown when the dialog opened, even if the row is bound to other data later.
    /// </summary>
    void AddFacebookFriend(FacebookUser facebookUser)
    {
        DialogSetting dialogSetting = new DialogSetting();
        dialogSetting.SetTitle("@dialog.social.facebook.add.title");
        dialogSetting.SetSubTitle("@dialog.social.facebook.add.description", "@name", facebookUser.facebookName);
		dialogSetting.SetCancelButton(null);
		dialogSetting.SetDialogIcon("UI_Icon_Social_Facebook", 1);
		dialogSetting.AddButton("@dialog.social.facebook.add.confirm", () => { ConfirmedAddFacebookFriend(facebookUser); }, true);
        DialogController.Show(dialogSetting);
    }

    /// <summary>
    /// There is one callback for each outcome the Add request can report: success, target not
    /// found, adding oneself, own friend limit, and target's friend limit.
    /// </summary>
    void ConfirmedAddFacebookFriend( FacebookUser facebookUser )
    {

        Action<FacebookUser, Data.Friend> successCallBack = (FacebookUser fbUser, Data.Friend friend) => {

            DialogSetting dialogSetting = new DialogSetting();
            dialogSetting.SetTitle("@dialog.social.facebook.add.title");
            // The success text shows the returned friend's name with the Facebook name in
            // parentheses; for example, names "A" and "B" give "A(B)".
            dialogSetting.SetSubTitle("@dialog.social.facebook.add.description.ok", "@name", friend.name + "(" + fbUser.facebookName + ")");
			dialogSetting.SetDialogIcon("UI_Icon_Social_Facebook", 1);
            dialogSetting.AddButton("@button.ok");
            DialogController.Show(dialogSetting);
        };

        Action notFoundFriendCallback = () => {

            DialogSetting dialogSetting = new DialogSetting();
            dialogSetting.SetTitle("@error.social.friend.add.title");
            dialogSetting.SetSubTitle("@error.social.friend.add.targetinvalid.description");
			dialogSetting.SetDialogIcon("UI_Icon_FriendRequest_Warning", 1);
            dialogSetting.AddButton("@button.ok");
            DialogController.Show(dialogSetting);
        };

        Action addMyselfCallback = () => {

            DialogSetting dialogSetting = new DialogSetting();
            dialogSetting.SetTitle("@error.social.friend.add.title");
            dialogSetting.SetSubTitle("@error.social.friend.add.addmyself.description");
			dialogSetting.SetDialogIcon("UI_Icon_FriendRequest_Warning", 1);
            dialogSetting.AddButton("@button.ok");
            DialogController.Show(dialogSetting);
        };

        Action userUpperLimitCallback = () => {

            DialogSetting dialogSetting = new DialogSetting();
            dialogSetting.SetTitle("@error.social.friendmax.title");
            // The configured maximum friend count is filled in for @count.
            dialogSetting.SetSubTitle("@error.social.friendmax.description", "@count", Game.runtimeData.config.friendsMax);
			dialogSetting.SetDialogIcon("UI_Icon_FriendRequest_Warning", 1);
            dialogSetting.AddButton("@button.ok");
            DialogController.Show(dialogSetting);
        };

        Action targetUpperLimitCallback = () => {

            DialogSetting dialogSetting = new DialogSetting();
            dialogSetting.SetTitle("@error.social.friend.add.title");
            dialogSetting.SetSubTitle("@error.social.friend.add.targetfriendmax.description");
			dialogSetting.SetDialogIcon("UI_Icon_FriendRequest_Warning", 1);
            dialogSetting.AddButton("@button.ok");
            DialogController.Show(dialogSetting);
        };
    
        new API.Facebook.Friend.Add(facebookUser, successCallBack, notFoundFriendCallback, addMyselfCallback, userUpperLimitCallback, targetUpperLimitCallback).Request(true);
    }
}
