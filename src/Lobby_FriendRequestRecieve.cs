/*
 * A friend-request row holding an avatar, up to ten labels and accept and reject buttons. Tapping
 * accept or reject calls AcceptFriendRequest or RejectFriendRequest on the row's friend with a
 * null argument, then passes the tap to the base Button.
 */
using UnityEngine;

public class Lobby_FriendRequestRecieve : Button
{
	public Transform[] labelContainers_Ts;
	private Label[] labels = new Label[10];
	
	public Transform avatarContainer_T;
	private UserAvatar _avatar;
	private UserAvatar avatar
	{
		get
		{
			if (_avatar == null)
			{
				_avatar = UserAvatar.Create(avatarContainer_T, 1.0f);
			}
			return _avatar;
		}
	}
	
	public Button acceptButton;
	public Button rejectButton;

	private Social_FriendRequests_ListData friendListData;
	public tk2dBaseSprite mainBackgroundSprite;

	private Color mainColor = UIConfig.titleTextColor;
	private Color subColor = Common.HexToColor("#837058");
	private Color lightColor = new Color (0.95f,0.95f,0.95f, 1);

	public int drawOrder
	{
		set
		{
			spritesDrawOrder = value;
			avatar.drawOrder = value + 20;
			// Label slots that were never created stay null and are skipped; labels draw at +30,
			// above the avatar at +20.
			for(int i = 0; i < labels.Length; i++)
			{
				if (labels[i] != null)
				{
					labels[i].drawOrder = value + 30;
				}
			}
		}
	}
	
	public override void OnButtonTap(Button button)
	{
		if (button == acceptButton)
		{
			friendListData.friend.AcceptFriendRequest(null);
		}
		else if (button == rejectButton)
		{
			friendListData.friend.RejectFriendRequest(null);
		}
		
		base.OnButtonTap (button);
	}
}
