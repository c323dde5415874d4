/*
 * Shows one user's avatar and name and opens a detail dialog for that user. Setup creates the
 * avatar and name label, and drawOrder and walkInOut write to both, so Setup must run first.
 * Refresh stores the user that the detail button later passes, together with the room id given to
 * Setup. walkInOut moves the panel vertically and sets its transparency from the same value.
 */
using UnityEngine;

public class Social_UserInfo_Panel : UIComponent
{
    // Component Joints
    public Transform mainJoint_T;

    // Components
    public Transform avatarContainer_T;
    UserAvatar avatar;
    public Button moreDetailButton;

    // Components
    public Transform nameLabelContainer_T;
    Label nameLabel;

    // Variables
    Data.BaseUser currentUser;
    string roomId = string.Empty;

    public void Setup(string roomId = "")
    {
        this.roomId = roomId;
        avatar = UserAvatar.Create(avatarContainer_T, 1);
        nameLabel = AddLabel(nameLabelContainer_T).SetSize(6.3f).SetTextAnchor(TextAnchor.MiddleLeft).SetColor("#ffffff").SetBorder(true, new Color(0, 0, 0)).SetBold(true);
        drawOrder = 10;
        // Ends hidden: offset 0 gives zero alpha on sprites, avatar and label.
        walkInOut = 0f;
    }

    public void Refresh(Data.BaseUser baseUser)
    {
        currentUser = baseUser;

        // Avatar
        avatar.SetAvatar(currentUser);

        // Name.
        nameLabel.SetText(currentUser.name).Commit();
    }

    public override void OnWalkInOut(float offset)
    {
        // Routes the offset through walkInOut so position and alpha follow the animation.
        walkInOut = offset;
        base.OnWalkInOut(offset);
    }

    public int drawOrder
    {
        set
        {
            spritesDrawOrder = value;
            avatar.drawOrder = value + 10;
            nameLabel.drawOrder = value + 10;
        }
    }

    public float walkInOut
    {
		set
        {
            // Offset 0 puts the joint at y 150 and offset 1 at y 0; the same offset is the alpha,
            // so the panel fades in as it drops into place.
            mainJoint_T.localPosition = new Vector3(0f, Easing.EaseOutCubic(150, 0, value), 0);
    		spritesAlpha = value;
            avatar.alpha = value;
		    nameLabel.alpha = value;
        }
    }

    public override void OnButtonTap(Button button)
    {
        if(button == moreDetailButton)
        {
            // currentUser is whatever Refresh last stored; before any Refresh it is null.
            DialogController.Show(currentUser, roomId);
        }

        base.OnButtonTap(button);
    }
}
