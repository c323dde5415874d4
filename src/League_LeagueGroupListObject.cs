/*
 * Draws one row of the league group standings. Each Reset reads the row's LeagueUser, creates the
 * avatar, level icon and four labels the first time, and shows place, name and score. It also
 * shows the groupLifting movement as "=" or as a number with an up or down icon. It then sizes the
 * background to the row width and sets draw order, reusing the created labels and icons on later
 * Resets.
 */
using UnityEngine;
using Data;

public class League_LeagueGroupListObject : ListAreaItemObject {
    
    public Transform mainJoint_T;
    
    UserAvatar _userAvatar;
    
    /// <summary>
    /// Created on first access and cached, at scale 0.7 on the row's -50 line.
    /// </summary>
    UserAvatar userAvatar {
        get {
            if(_userAvatar == null) {
                _userAvatar = UserAvatar.Create(mainJoint_T, 1.0f);
                _userAvatar.localY = -50.0f;
                _userAvatar.localScale = 0.7f;
            }
            
            return _userAvatar;
        }
    }

    GameLevelIcon _gameLevelIcon;
    
    GameLevelIcon gameLevelIcon {
        get {
            if(_gameLevelIcon == null) {
                _gameLevelIcon = GameLevelIcon.Create(mainJoint_T);
                _gameLevelIcon.localY = -50.0f;
                _gameLevelIcon.localScale = 0.8f;
            }
            
            return _gameLevelIcon;
        }
    }
    
    public Button moreDetailButton;
    public tk2dSprite liftingIcon;
    public tk2dSlicedSprite panelBackgroundSprite;
    
    private League_LeagueGroupListData thisListData;
    
    private Color mainColor = UIConfig.contentTextColor_Brown;
    private Color subColor = Common.HexToColor("#837058");
    private Color lightColor = new Color(0.95f, 0.95f, 0.95f, 1);
    private Color increaseColor = Common.HexToColor("#4a7616");
    private Color decreaseColor = Common.HexToColor("#762616");

    /// <summary>
    /// Ten slots, but only indices 0 to 3 are used.
    /// </summary>
    private Label[] labels = new Label[10];
    
    public override void Reset() {
        // Throws InvalidCastException if the list area supplies any other data type.
        thisListData = (League_LeagueGroupListData)listData;
        
        if(labels[0] == null) {
            labels[0] = AddLabel(mainJoint_T)
            .SetPosition(50.0f, -50.0f)
            .SetSize(6.5f)
            .SetTextAnchor(TextAnchor.MiddleCenter)
            .SetColor(mainColor)
            .SetBold(true);
        }
        
        if(labels[1] == null) {
            labels[1] = AddLabel(mainJoint_T)
            .SetPosition(340.0f, -50.0f)
            .SetSize(6.0f)
            .SetTextAnchor(TextAnchor.MiddleLeft)
            .SetColor(mainColor)
            .SetBold(true);
        }
        
        // Centre-anchored 190 from the right edge, using the width from the first Reset only.
        if(labels[2] == null) {
            labels[2] = AddLabel(mainJoint_T)
            .SetPosition(listData.GetWidth() - 190.0f, -50.0f)
            .SetSize(5.5f)
            .SetTextAnchor(TextAnchor.MiddleCenter)
            .SetColor(subColor)
            .SetBold(true);
        }
        
        // Colour and anchor are left unset at creation because every Reset sets them based on the
        // sign of groupLifting.
        if(labels[3] == null) {
            labels[3] = AddLabel(mainJoint_T)
            .SetPosition(120.0f, -50.0f)
            .SetSize(6.0f)
            .SetBold(true);
        }

        labels[0]
        .SetText(thisListData.index + 1 + ".")
        .Commit();
        
        labels[1]
            .SetText(thisListData.leagueUser.name)
            .Commit();
        
        labels[2]
            .SetText(thisListData.leagueUser.rank.rankScoreText)
            .Commit();
        
        // No movement: a centred "=" at x 120 in the main colour, with the lifting icon hidden.
        if(thisListData.leagueUser.groupLifting == 0) {
            labels[3]
            .SetText("=")
            .SetColor(mainColor)
            .SetTextAnchor(TextAnchor.MiddleCenter)
            .Commit();
            
            labels[3].localX = 120.0f;
            
            liftingIcon.gameObject.SetActive(false);
        }
        else if(thisListData.leagueUser.groupLifting > 0) {
            labels[3]
            .SetText(Mathf.Abs(thisListData.leagueUser.groupLifting) + "")
            .SetColor(increaseColor)
            .SetTextAnchor(TextAnchor.MiddleLeft)
            .Commit();
            
            labels[3].localX = 130.0f;
            
            liftingIcon.gameObject.SetActive(true);
            liftingIcon.SetSprite("rankUp");
        }
        else {
            labels[3]
            .SetText(Mathf.Abs(thisListData.leagueUser.groupLifting) + "")
            .SetColor(decreaseColor)
            .SetTextAnchor(TextAnchor.MiddleLeft)
            .Commit();
                
            labels[3].localX = 130.0f;
                
            liftingIcon.gameObject.SetActive(true);
            liftingIcon.SetSprite("rankDown");
        }
        
        userAvatar.SetAvatar(thisListData.leagueUser);
        gameLevelIcon.Setup(thisListData.leagueUser.gameLevel);
        
        userAvatar.localX = 220.0f;
        gameLevelIcon.localX = 300.0f;
        // The icon is placed again on every Reset, with z set to 0.
        liftingIcon.transform.localPosition = new Vector3(100.0f, -50.0f);
        moreDetailButton.localX = listData.GetWidth() - 50.0f;
        
        // Stretches the background to the row width and re-centres the collider so it covers the
        // whole row.
        panelBackgroundSprite.dimensions = new Vector2(listData.GetWidth(), panelBackgroundSprite.dimensions.y);
        Common.SetColliderCenter(boxCollider, panelBackgroundSprite.dimensions);
        
        // The current player's row uses a different panel sprite.
        if(thisListData.leagueUser.isMe) {
            panelBackgroundSprite.SetSprite("ListObjectPanel_2");
        }
        else {
            panelBackgroundSprite.SetSprite("ListObjectPanel_1");
        }
        
        drawOrder = 1510;
    }
    
    /// <summary>
    /// Sprites go at the given order, avatar and level icon 10 above, and labels 20 above. Reading
    /// the getters creates the icons if needed.
    /// </summary>
    int drawOrder {
        set {
            spritesDrawOrder = value;
            userAvatar.drawOrder = value + 10;
            gameLevelIcon.drawOrder = value + 10;
            
            for(int i = 0; i < labels.Length; i++) {
                if(labels[i] != null) {
                    labels[i].drawOrder = value + 20;
                }
            }
        }
    }
    
    /// <summary>
    /// The base call runs after the dialog opens, so the list item's default tap handling still
    /// happens.
    /// </summary>
    public override void OnButtonTap(Button button) {
        if(button == moreDetailButton) {
            DialogController.Show(thisListData.leagueUser);
        }

        base.OnButtonTap(button);
    }
}
