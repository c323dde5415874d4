/*
 * Builds the dialog's header row: the avatar, the game level icon, the user's full name and the
 * achievement points. The achievement block is placed after the name is laid out, so its position
 * follows the name's width. The drawOrder setter layers these parts and needs Setup to have run
 * first, because it touches every object Setup creates.
 */
using UnityEngine;

using Data;

public class UserDetailDialog_Header : UIComponent{
    
    private Color mainColor = UIConfig.contentTextColor_Brown;
    private Color subColor = Common.HexToColor("#ac9b86");

    public Transform mainJoint_T;
    public Transform userAvatarJoint_T;
    public Transform achievementJoint_T;

    private Label usernameTitleLabel;
    private Label achievementPointLabel;
    private GameLevelIcon gameLevelIcon;

    private UserAvatar userAvatar;

    // Properties
    public new int drawOrder{
        set{
            spritesDrawOrder = value;
            // The avatar is at +5, the name and level icon at +10, and the points at +20, so the
            // points text sorts above the rest.
            userAvatar.drawOrder = value + 5;
            usernameTitleLabel.drawOrder = value + 10;
            achievementPointLabel.drawOrder = value + 20;
            gameLevelIcon.drawOrder = value + 10;
        }
    }

    // Methods
    public void Setup(BaseUser baseUser){

        userAvatar = UserAvatar.Create(this.userAvatarJoint_T, 1f);
        userAvatar.SetAvatar( baseUser );

        gameLevelIcon = GameLevelIcon.Create( mainJoint_T );
        gameLevelIcon.Setup( baseUser );

        usernameTitleLabel = AddLabel(mainJoint_T)
            .SetColor( mainColor )
            .SetSize( 8.5f )
            .SetBold( true )
            .SetTextAnchor( TextAnchor.MiddleLeft );
        usernameTitleLabel.localX = 40f;
        usernameTitleLabel.SetText( baseUser.fullName ).Commit();

        // The width is read after the name has been set and committed, and it is used below to
        // place the achievement block.
        float width = usernameTitleLabel.width;
        achievementPointLabel = AddLabel(achievementJoint_T)
            .SetSize( 5.5f )
            .SetTextAnchor( TextAnchor.MiddleCenter )
            .SetBorder( true, new Color( 0,0,0 ) )
            .SetColor( new Color(1f,1f,1f,1f) )
            .SetBold( true );
        achievementPointLabel.SetText( baseUser.achievementPoints.ToString() ).Commit();
        achievementPointLabel.localY = 5;

        // The achievement block starts 50 units past the name's right edge. For example, a name at
        // x 40 that is 200 wide puts it at x 290.
        achievementJoint_T.localPosition = new Vector3( usernameTitleLabel.localX + width + 50f, 0, 0 );

    }

}
