/*
 * Draws one row of the friend ranking list. Each Reset reads the row's League_FriendListData and
 * creates the avatar, rank and level icons and four labels under mainJoint_T, but only the first
 * time. It then fills them from the row's user and places the right-hand elements relative to the
 * row width. Because the created labels and icons are reused, later Resets only refresh text,
 * sprites, positions and draw order. The more-detail button opens a dialog for the row's user.
 */
using UnityEngine;

public class League_FriendListObject : ListAreaItemObject {
    
    public Transform mainJoint_T;
    
    UserAvatar _userAvatar;
    
    /// <summary>
    /// Built on first access and cached, so every Reset reuses the same avatar; its Y of -50
    /// matches the line the labels sit on.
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
    
    RankIcon _rankIcon;
    
    /// <summary>
    /// Same lazy pattern as the avatar, scaled to 0.6 and placed on the same -50 line.
    /// </summary>
    RankIcon rankIcon {
        get {
            if(_rankIcon == null) {
                _rankIcon = RankIcon.Create(mainJoint_T);
                _rankIcon.localY = -50.0f;
                _rankIcon.localScale = 0.6f;
            }
            
            return _rankIcon;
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
    public tk2dSlicedSprite panelBackgroundSprite;
    
    private League_FriendListData friendListData;
    
    private Color mainColor = UIConfig.contentTextColor_Brown;
    private Color subColor = Common.HexToColor("#837058");
    private Color lightColor = new Color(0.95f, 0.95f, 0.95f, 1);
    
    /// <summary>
    /// Ten slots, but only indices 0 to 3 are filled; the drawOrder setter skips the empty slots.
    /// </summary>
    private Label[] labels = new Label[10];
    
    public override void Reset() {
        // The cast assumes the list area gave this object League_FriendListData; any other data
        // type throws InvalidCastException here.
        friendListData = (League_FriendListData)listData;
        
        // Labels are created only on the first Reset. Positions that depend on the width (labels 2
        // and 3) therefore use the width from that first call, while the icons and button below
        // are re-placed on every Reset.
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
            .SetPosition(240.0f, -50.0f)
            .SetSize(6.0f)
            .SetTextAnchor(TextAnchor.MiddleLeft)
            .SetColor(mainColor)
            .SetBold(true);
        }
        
        if(labels[2] == null) {
            labels[2] = AddLabel(mainJoint_T)
            .SetPosition(listData.GetWidth() - 220.0f, -35.0f)
            .SetSize(6.0f)
            .SetTextAnchor(TextAnchor.MiddleLeft)
            .SetColor(mainColor)
            .SetBold(true);
        }
        
        if(labels[3] == null) {
            labels[3] = AddLabel(mainJoint_T)
            .SetPosition(listData.GetWidth() - 220.0f, -65.0f)
            .SetSize(5.5f)
            .SetTextAnchor(TextAnchor.MiddleLeft)
            .SetColor(subColor);
        }
        
        // The index is zero-based and the int addition happens before the string concatenation, so
        // index 0 shows "1.".
        labels[0]
        .SetText(friendListData.index + 1 + ".")
        .Commit();
        
        labels[1]
        .SetText(friendListData.baseUser.name)
        .Commit();
        
        labels[2]
        .SetText(friendListData.baseUser.rank.fullName)
        .Commit();
        
        // Passes a localisation key, a placeholder name and the rank score text that fills it.
        labels[3]
        .SetText("@ui.league.points", "@point", friendListData.baseUser.rank.rankScoreText)
        .Commit();
        
        userAvatar.SetAvatar(friendListData.baseUser);
        rankIcon.Setup(friendListData.baseUser, true);
        gameLevelIcon.Setup(friendListData.baseUser);
        
        // The right-hand positions are measured from the row width. For a width of 600, the button
        // lands at 550 and the rank icon at 330.
        userAvatar.localX = 120.0f;
        gameLevelIcon.localX = 200.0f;
        moreDetailButton.localX = listData.GetWidth() - 50.0f;
        rankIcon.localX = listData.GetWidth() - 270.0f;
        
        // Widens the background to the row width while keeping its height, then re-centres the
        // collider so taps hit the whole row.
        panelBackgroundSprite.dimensions = new Vector2(listData.GetWidth(), panelBackgroundSprite.dimensions.y);
        Common.SetColliderCenter(boxCollider, panelBackgroundSprite.dimensions);
        
        // The current player's row gets a different panel sprite.
        if(friendListData.baseUser.isMe) {
            panelBackgroundSprite.SetSprite("ListObjectPanel_2");
        }
        else {
            panelBackgroundSprite.SetSprite("ListObjectPanel_1");
        }
        
        // Layers the row above the list's sortingOrder of 1500: sprites at 1510, icons at 1520,
        // labels at 1530.
        drawOrder = 1510;
    }
    
    /// <summary>
    /// Write-only. Reading the three icon getters also creates them if they do not exist yet.
    /// </summary>
    int drawOrder {
        set {
            spritesDrawOrder = value;
            rankIcon.drawOrder = value + 10;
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
    /// The base call still runs, so the list item's own tap handling happens after the dialog
    /// opens.
    /// </summary>
    public override void OnButtonTap(Button button) {
        if(button == moreDetailButton) {
            DialogController.Show(friendListData.baseUser);
        }

        base.OnButtonTap(button);
    }
}
