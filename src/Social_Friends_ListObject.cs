/*
 * Draws one row of the friends list from its Social_Friends_ListData: name, a Facebook or id badge
 * with a second name, achievement points, level, avatar, rank and online status. Reset fills
 * everything from the row data, and the list panel runs it again when the selection changes. The
 * avatar, rank and level icons are created lazily on first access. A FixedUpdate timer rewrites
 * the online status about every two seconds, so the last-seen text keeps moving while the row is
 * shown.
 */
using UnityEngine.UI;
using UnityEngine;

public class Social_Friends_ListObject : ListAreaItemObject {
    public Transform[] labelContainers_Ts;
    public Transform avatarContainer_T;
    UserAvatar _avatar;
    UserAvatar avatar {
        get {
            if (_avatar == null) {
                _avatar = UserAvatar.Create(avatarContainer_T);
            }
            return _avatar;
        }
    }
    public Button moreDetailButton;


    public Transform rankIconJoint_T;
    RankIcon _rankIcon;
    RankIcon rankIcon {
        get {
            if (_rankIcon == null) {
                _rankIcon = RankIcon.Create(rankIconJoint_T);
            }
            return _rankIcon;
        }
    }

    /// <summary>
    /// Only slots 0, 1, 3 and 6 are used, each parented to the container with the same index. So
    /// labelContainers_Ts needs at least seven entries.
    /// </summary>
    Label[] labels = new Label[10];

    public Transform levelJoint_T;
    GameLevelIcon _levelIcon;
    GameLevelIcon levelIcon {
        get {
            if (_levelIcon == null) {
                _levelIcon = GameLevelIcon.Create(levelJoint_T);
            }
            return _levelIcon;
        }
    }

    Color mainColor = UIConfig.contentTextColor_Brown;
    Color subColor = Common.HexToColor("#837058");
    Color lightColor = new Color(0.95f, 0.95f, 0.95f, 1f);

    Social_Friends_ListData friendListData;

    public tk2dBaseSprite mainBackgroundSprite;

    public tk2dSprite typeSprite;

    void SetupLabel() {

        if (labels[0] == null) labels[0] = AddLabel(labelContainers_Ts[0])
            .SetSize(5.8f)
            .SetTextAnchor(TextAnchor.LowerLeft)
            .SetColor(mainColor)
            .SetBold();

        if (labels[1] == null) labels[1] = AddLabel(labelContainers_Ts[1])
            .SetSize(5.2f)
            .SetTextAnchor(TextAnchor.MiddleLeft)
            .SetColor(subColor);

        
        if (labels[3] == null) labels[3] = AddLabel(labelContainers_Ts[3])
            .SetSize(5f)
            .SetTextAnchor(TextAnchor.MiddleCenter)
            .SetColor(mainColor)
            .SetBold();


        if (labels[6] == null) labels[6] = AddLabel(labelContainers_Ts[6])
            .SetSize(5.5f)
                .SetTextAnchor(TextAnchor.MiddleCenter)
                .SetBorder(true, new Color(0,0,0))
            .SetColor(lightColor)
            .SetBold();
                

    }

    float currentUpdateInterval = 0;
    float updateInterval = 2;
    /// <summary>
    /// The timer is checked before it grows, so the refresh runs on the first step after more than
    /// two seconds have built up. Inside FixedUpdate, Time.deltaTime gives the fixed step.
    /// </summary>
    void FixedUpdate() {

        if (currentUpdateInterval > updateInterval) {
            currentUpdateInterval = 0;
            UpdateOnlineStatus();
        }

        currentUpdateInterval += Time.deltaTime;
    }

    /// <summary>
    /// Does nothing until Reset has stored the row data. Online friends show green online text;
    /// others show how long it has been since their last update, in light brown.
    /// </summary>
    void UpdateOnlineStatus() {

        if (friendListData != null) {

            if (friendListData.friend.isOnline) {
                labels[3].SetText("@ui.currentlyOnline").SetColor("#4e7434").Commit();

            } else {

                labels[3].SetText(friendListData.friend.lastUpdatedTime.GetTimeSpanString()).SetColor("#baa48c").Commit();
            }
        }
    }

    /// <summary>
    /// Layers the row: sprites at the value, the level icon 10 above, the avatar and rank icon 20
    /// above and the labels 30 above. Reset uses 510.
    /// </summary>
    public int drawOrder {
        set {
            spritesDrawOrder = value;
            levelIcon.drawOrder = value + 10;
            avatar.drawOrder = value + 20;
            rankIcon.drawOrder = value + 20;

            for (int i = 0; i < labels.Length; i++) {
                if (labels[i] != null) {
                    labels[i].drawOrder = value + 30;
                }
            }

        }
    }

    public override void Reset() {

        // The cast assumes the list was built from Social_Friends_ListData, which is what the
        // friends list panel builds.
        friendListData = (Social_Friends_ListData)listData;

        SetupLabel();

        labels[0].SetText(friendListData.friend.name).Commit();

        if (friendListData.friend.facebook.isFacebookConnected) {
            typeSprite.SetSprite("badgeFacebook");
            labels[1].SetText(friendListData.friend.facebook.facebookName).Commit();

        } else {
            typeSprite.SetSprite("badgeUid");
            labels[1].SetText(friendListData.friend.searchKeyObject.name).Commit();
        }

        labels[6].SetText(friendListData.friend.achievementPoints.ToString()).Commit();

        levelIcon.Setup(friendListData.friend);

        UpdateOnlineStatus();

        avatar.SetAvatar(friendListData.friend);
        rankIcon.isShowPointPanel = true;
        rankIcon.Setup(friendListData.friend);

        // The highlight follows the saved selected id, so rows reset after a tap switch their
        // background to match.
        if (friendListData.isSelected) {
            mainBackgroundSprite.SetSprite("ListObjectPanel_1Selected");

        } else {
            mainBackgroundSprite.SetSprite("ListObjectPanel_1");

        }

        drawOrder = 510;
        base.Reset();
    }

    public override void OnButtonTap(Button button) {
        if (button == moreDetailButton) {
            DialogController.Show(friendListData.friend);
        }
        base.OnButtonTap(button);
    }

}
