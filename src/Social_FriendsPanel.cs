/*
 * Builds and runs the friends tab of the social screen: a header with the player's avatar, name
 * and friend counts, a refresh button, column titles, a scrolling friend list and, when there are
 * no friends, a placeholder panel. SetupAndShow stores the two switch callbacks and starts a
 * coroutine that creates these pieces over several frames. The coroutine then requests the friend
 * list and walks the panel in only once that request answers. After each load the header, rows and
 * placeholder are redrawn from Game.runtimeData.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System;

public class Social_FriendsPanel : UIComponent {
    public Transform mainJoint_T;
    public Transform containerJoint_T;
    public GameObject listPanel_Prefab;
    Social_Friends_ListPanel listPanel;
    Action<Data.BaseUser> onSwitchUser;
    Action<SocialViewMode> onSwitchMode;

    public Transform userAvatarJoint_T;
    UserAvatar userAvatar;

    public tk2dSlicedSprite backgroundSprite;

    GrowButton refreshFriend_Button;
    public Button myselfButton;

    Color headerTextColor = Common.HexToColor("#5f4635");
    Color mainTextColor = UIConfig.titleTextColor;

    public GameObject noFriendPanel_Prefab;
    Social_FriendsPanelNoFriend noFriendPanel;

    /// <summary>
    /// Slots 0 to 4 hold the column titles and slots 5 and 6 hold the name and count header. The
    /// null checks let setup run again without duplicating labels.
    /// </summary>
    Label[] labels = new Label[10];

    /// <summary>
    /// Height of the panel body, 160 below the canvas height. With a canvas of 1280 it is 1120, the
    /// background takes that height and the list gets 1120 - 140 - 20 = 960.
    /// </summary>
    public float contentHeight {
        get {
            return canvasHeight - 160;
        }
    }

    public void SetupAndShow(Action<Data.BaseUser> onSwitchUser, Action<SocialViewMode> onSwitchMode, Action onComplete) {
        this.onSwitchUser = onSwitchUser;
        this.onSwitchMode = onSwitchMode;
        StartCoroutine(_SetupAndShow(onComplete));
    }

    /// <summary>
    /// Sets the walk-in offset to 0 before anything is built, so the contents are created at the
    /// start of the slide. Each yield null defers the following steps to the next frame.
    /// </summary>
    public IEnumerator _SetupAndShow(Action onComplete) {

        OnWalkInOut(0f);


        yield return null;

        backgroundSprite.dimensions = new Vector2(720, contentHeight);

        userAvatar = UserAvatar.Create(userAvatarJoint_T, 1f);
        userAvatar.SetAvatar(Game.runtimeData.user);

        refreshFriend_Button = GrowButton.Create(containerJoint_T)
            .SetText("@button.refresh", new Color(0.3f, 0.2f, 0f), 6.2f)
            .SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover")
            .SetSize(200f, 60f)
            .SetIcon("RefreshIcon", 55f, 0.5f)
            .SetAnchor(AnchorIds.MIDDLE_RIGHT);
        refreshFriend_Button.localX = 695;
        refreshFriend_Button.localY = -55;

        if (labels[0] == null) labels[0] = AddLabel(containerJoint_T)
            .SetPosition(230f, -120f)
            .SetSize(4.5f)
            .SetTextAnchor(TextAnchor.MiddleCenter)
            .SetColor(headerTextColor)
            .SetBold()
            .SetText("@ui.social.list.header.basicInfo")
            .Commit();

        if (labels[1] == null) labels[1] = AddLabel(containerJoint_T)
            .SetPosition(430f, -120f)
            .SetSize(4.5f)
            .SetTextAnchor(TextAnchor.MiddleCenter)
            .SetColor(headerTextColor)
            .SetBold()
            .SetText("@ui.social.list.header.achievement")
            .Commit();

        if (labels[2] == null) labels[2] = AddLabel(containerJoint_T)
            .SetPosition(495f, -120f)
            .SetSize(4.5f)
            .SetTextAnchor(TextAnchor.MiddleCenter)
            .SetColor(headerTextColor)
            .SetBold()
            .SetText("@ui.social.list.header.league")
            .Commit();

        if (labels[3] == null) labels[3] = AddLabel(containerJoint_T)
            .SetPosition(580f, -120f)
            .SetSize(4.5f)
            .SetTextAnchor(TextAnchor.MiddleCenter)
            .SetColor(headerTextColor)
            .SetBold()
            .SetText("@ui.social.list.header.lastLogin")
            .Commit();

        if (labels[4] == null) labels[4] = AddLabel(containerJoint_T)
            .SetPosition(655f, -120f)
            .SetSize(4.5f)
            .SetTextAnchor(TextAnchor.MiddleCenter)
            .SetColor(headerTextColor)
            .SetBold()
            .SetText("@ui.social.list.header.detail")
            .Commit();


        // Labels 5 and 6 get only their style here. ResetHeader fills them with the user's name
        // and the friend counts after each list load.
        if (labels[5] == null) labels[5] = AddLabel(containerJoint_T)
            .SetPosition(140f, -50f)
            .SetSize(7.5f)
            .SetTextAnchor(TextAnchor.LowerLeft)
            .SetColor(mainTextColor)
            .SetBold();


        if (labels[6] == null) labels[6] = AddLabel(containerJoint_T)
            .SetPosition(150f, -55f)
            .SetSize(5.5f)
            .SetTextAnchor(TextAnchor.UpperLeft)
            .SetColor(mainTextColor);
        

        yield return null;

        // The list height leaves 140 for the header above it and 20 at the bottom. A row tap is
        // passed straight to onSwitchUser.
        listPanel = Common.InstantiateAt<Social_Friends_ListPanel>(listPanel_Prefab, containerJoint_T);
        listPanel.localY = -140;
        listPanel.Setup(contentHeight - 140 - 20, (friend) => {
            onSwitchUser(friend);
        });

        yield return null;

        // WalkIn and onComplete wait for the friend list request, so the panel slides in with its
        // data in place.
        LoadFriendList(false, () => {
            WalkIn(onComplete);
        });
    }

    /// <summary>
    /// Hides the list while the request is out. On the answer it redraws the header, rows and
    /// placeholder, then sets drawOrder 20, which needs the avatar and refresh button from the
    /// setup coroutine. A forced load clears the saved scroll position so the rebuilt list starts
    /// at the top.
    /// </summary>
    void LoadFriendList(bool isForce, Action onComplete) {
        
        if (isForce) Game.runtimeData.viewPref_socialFriendListScroll = Vector2.zero;

        listPanel.SetActive(false);

        new API.Friend.List(() => {

            ResetHeader();
            listPanel.Refresh();
            listPanel.SetActive(true);

            ShowNoFriendPanel(Game.runtimeData.ownedFriends.Count() <= 0);

            drawOrder = 20;
            onComplete();

        }, isForce).Request();
    }

    /// <summary>
    /// Creates the placeholder once and keeps it while the player has no friends; hiding it
    /// destroys its game object. drawOrder 100 puts its labels at 130, above this panel's labels,
    /// which sit at 50 after a load sets 20.
    /// </summary>
    void ShowNoFriendPanel(bool show) {

        if (show) {
            if (noFriendPanel == null) {
                noFriendPanel = InstantiateAt<Social_FriendsPanelNoFriend>(noFriendPanel_Prefab, containerJoint_T);
                noFriendPanel.Setup();
                noFriendPanel.localX = 360;
                noFriendPanel.localY = -140;
                noFriendPanel.drawOrder = 100;
            }
        } else {
            if (noFriendPanel != null) {
                DestroyObject(noFriendPanel.gameObject);
            }
        }
    }

    /// <summary>
    /// Write-only. Sprites take the value; the avatar, the refresh button and any created labels
    /// take value + 30.
    /// </summary>
    public int drawOrder {
        set {
            spritesDrawOrder = value;
            userAvatar.drawOrder = value + 30;
            refreshFriend_Button.SetDrawOrder(value + 30).Commit();
            for (int i = 0; i < labels.Length; i++) {
                if (labels[i] != null) {
                    labels[i].drawOrder = value + 30;
                }
            }

        }
    }

    /// <summary>
    /// Rows and header are redrawn only once the list panel exists, but the placeholder check runs
    /// every time.
    /// </summary>
    void OnUserInfoUpdateBC() {
        if (listPanel != null) {
            listPanel.Refresh();
            ResetHeader();
        }
        ShowNoFriendPanel(Game.runtimeData.ownedFriends.Count() <= 0);

    }

    void ResetHeader() {
        labels[5].SetText(Game.runtimeData.user.name).Commit();
        // The count line is a localisation key with #-separated name/value pairs for current
        // friends, the configured maximum and online friends.
        labels[6].SetText(string.Format("@ui.social.friend.list.count#@current#{0}#@max#{1}#@online#{2}",
                Game.runtimeData.ownedFriends.Count(),
                Game.runtimeData.config.friendsMax,
                Game.runtimeData.ownedOnlineFriends.Count())).Commit();
    }

    public override void OnWalkInOut(float offset) {

        mainJoint_T.localPosition = new Vector3(Easing.EaseOutBack(720, 0, offset), 0, 0);
    }

    public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent) {
        base.OnButtonEvent(button, buttonEventId, touchEvent);
        listPanel.OnButtonEvent(button, buttonEventId, touchEvent);
    }

    /// <summary>
    /// The myself button clears the saved selection to 0 so no row shows as selected, redraws the
    /// list and switches to the player's own user. The placeholder's buttons are checked only while
    /// it exists.
    /// </summary>
    public override void OnButtonTap(Button button) {
        if (button == refreshFriend_Button) {
            LoadFriendList(true, ()=> {});

        } else if (button == myselfButton) {
            Game.runtimeData.viewPref_socialFriendListSelectedUserId = 0;
            listPanel.Refresh();
            onSwitchUser(Game.runtimeData.user);

        } else if (noFriendPanel != null && button == noFriendPanel.emptySearchButton) {
            onSwitchMode(SocialViewMode.FRIEND_REQUEST);

        } else if (noFriendPanel != null && button == noFriendPanel.emptyFacebookButton) {
            onSwitchMode(SocialViewMode.FACEBOOK_FRIENDS);

        }
    }


}
