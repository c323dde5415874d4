/*
 * Runs the social screen: a navigation panel, a user info panel and one content panel at a time
 * under rightTopJoint_T. SwitchMode starts walk-out on every live content panel. After a delay it
 * builds the panel for the new mode, whose ready callback clears isBusy. While isBusy is set,
 * button taps and events are dropped. Mode NONE also walks out the navigation and info panels and
 * returns to the home view. OnSwitchUser keeps the info panel and the character platform showing
 * the same user.
 */
using UnityEngine;
using System.Collections.Generic;

public class Social_View : DragView
{
    // Variables
    bool isBusy = true;

    // Reference to social management.
    public Transform leftTopJoint_T;
    public Transform rightTopJoint_T;
    public Transform leftBottomJoint_T;
    public Transform rightBottomJoint_T;

    // Reference to component views.
    NavigationPanel navigationPanel;

    public GameObject friendsPanel_Prefab;
    Social_FriendsPanel friendsPanel;

    public GameObject friendRequestsPanel_Prefab;
    Social_FriendRequestsPanel friendRequestsPanel;

    public GameObject facebookPanel_Prefab;
    Social_FacebookPanel facebookPanel;

    public GameObject facebookBindPanel_Prefab;
    Social_FacebookBindPanel facebookBindPanel;

    public GameObject renamePanel_Prefab;
    Social_RenamePanel renamePanel;

    public GameObject redeemPanel_Prefab;
    Reward_RedeemPanel redeemPanel;

    /// <summary>
    /// Starts as the enum default; SwitchMode ignores a request for the mode already current.
    /// </summary>
    SocialViewMode currentMode;

    // Reference to user info.
    public Transform userInfoPanelJoint_T;

    public GameObject userInfoPanel_Prefab;
    Social_UserInfo_Panel userInfoPanel;

    protected override ViewIndex _GetViewIndex()
    {
        return ViewIndex.SOCIAL;
    }

    public override void OnPreLoading(System.Action onComplete)
    {
        // Setup Navigation Panel.
        var navSettings = new List<NavButtonSetting>();

        // The last argument is the badge count; only the request button gets a live count.
        navSettings.Add(new NavButtonSetting("@ui.social.nav.friend", "UI_Icon_Social", () =>
        {
            SwitchMode(SocialViewMode.FRIENDS);
        }, 0));

        navSettings.Add(new NavButtonSetting("@ui.social.nav.facebook", "UI_Icon_Social_Facebook", () =>
        {
            SwitchMode(SocialViewMode.FACEBOOK_FRIENDS);
        }, 0));

        navSettings.Add(new NavButtonSetting("@ui.social.nav.request", "UI_Icon_Social_Invitation", () =>
        {
            SwitchMode(SocialViewMode.FRIEND_REQUEST);
        }, Game.runtimeData.filteredFriendRequests.Count));

        navSettings.Add(new NavButtonSetting("@ui.social.nav.rename", "UI_Icon_UserRename", () =>
        {
            SwitchMode(SocialViewMode.RENAME);
        }, 0));

        // Redeem is added last, so the first four button indices never shift; RefreshBadge relies
        // on index 2 being the request button.
        if (Game.runtimeData.config.featureRedeem)
        {
            navSettings.Add(new NavButtonSetting("@ui.social.nav.redeem", "UI_Icon_RewardRedeem", () =>
            {
                SwitchMode(SocialViewMode.REDEEM);
            }, 0));
        }

        navigationPanel = NavigationPanel.Create(leftBottomJoint_T);
        // The first callback is the back action, which switches to NONE and so goes home.
        navigationPanel.Setup(() =>
        {
            SwitchMode(SocialViewMode.NONE);
        }, navSettings.ToArray());

        // Create UserInfo Panel.
        userInfoPanel = Common.InstantiateAt<Social_UserInfo_Panel>(userInfoPanel_Prefab, userInfoPanelJoint_T);
        // Centres a 720-wide panel; for example, a canvas 1280 wide gives x 280.
        userInfoPanel.localX = (canvasWidth - 720f) / 2;
        userInfoPanel.localY = -15f;
        userInfoPanel.Setup();

        // Fills the info panel and character with the user's own data before loading finishes.
        OnSwitchUser(Game.runtimeData.user);

        base.OnPreLoading(onComplete);
    }

    void OnSwitchUser(Data.BaseUser baseUser)
    {
        // Update UserInfo Panel
        userInfoPanel.Refresh(baseUser);

        // Update chracter.
        characterPlatformControl.Setup(baseUser.currentCharacter.outlookSet, 0);
    }

    public override void OnWalkedIn()
    {
        // Input stays blocked until the first content panel reports ready; FRIENDS opens only
        // after the info panel finishes walking in.
        isBusy = true;

        navigationPanel.WalkIn(null, 0.2f);

        userInfoPanel.Refresh(Game.runtimeData.user);
        userInfoPanel.WalkIn(()=>{

            SwitchMode(SocialViewMode.FRIENDS);

        },0.2f);

        base.OnWalkedIn();
    }

    public void SwitchMode(SocialViewMode mode)
    {
        // A repeat selection returns before isBusy is set, so input stays open.
        if (mode == currentMode)
            return;

        isBusy = true;

        WalkOutCurrent(mode, () =>
        {
            switch (mode)
            {
                case SocialViewMode.NONE:
                    ViewController.SwitchView(ViewIndex.HOME);
                    break;
                case SocialViewMode.FRIENDS:
                    SwitchToFriendMode();
                    break;
                case SocialViewMode.FACEBOOK_FRIENDS:
                    SwitchToFacebookMode();
                    break;
                case SocialViewMode.FRIEND_REQUEST:
                    SwitchToFriendRequestsMode();
                    break;
                case SocialViewMode.RENAME:
                    SwitchToRenameMode();
                    break;
                case SocialViewMode.REDEEM:
                    SwitchToRedeemMode();
                    break;
            }
        });
    }

    /// <summary>
    /// Every non-null content panel gets walk-out-and-destroy over 0.2. Destroyed Unity objects
    /// compare equal to null, so stale fields are skipped on later calls.
    /// </summary>
    void WalkOutCurrent(SocialViewMode toMode, System.Action onComplete)
    {
        if (friendsPanel != null)
            friendsPanel.WalkOutAndDestroy(null, 0.2f);
        if (friendRequestsPanel != null)
            friendRequestsPanel.WalkOutAndDestroy(null, 0.2f);
        if (facebookPanel != null)
        	facebookPanel.WalkOutAndDestroy(null, 0.2f);
        if (facebookBindPanel != null)
            facebookBindPanel.WalkOutAndDestroy(null, 0.2f);
        if (renamePanel != null)
            renamePanel.WalkOutAndDestroy(null, 0.2f);
        if (redeemPanel != null)
            redeemPanel.WalkOutAndDestroy(null, 0.2f);

        if (toMode == SocialViewMode.NONE)
        {
            navigationPanel.WalkOut(null, 0.2f);
            userInfoPanel.WalkOut(null, 0.2f);
        }

        // With a panel showing, the next one is built after 0.22, just past the 0.2 walk-out. With
        // nothing showing yet, it is built at once.
        if (currentMode != SocialViewMode.NONE)
            Common.RunDelayAction(onComplete, 0.22f);
        else
            onComplete();
    }

    /// <summary>
    /// Re-shows the selected friend in FRIENDS mode or the user in RENAME mode, then refreshes the
    /// request badge at index 2.
    /// </summary>
    void OnUserInfoUpdateBC()
    {
        if (currentMode == SocialViewMode.FRIENDS)
            OnSwitchUser(currentSelectedUser);

        if (currentMode == SocialViewMode.RENAME)
            OnSwitchUser(Game.runtimeData.user);

        navigationPanel.RefreshBadge(2, Game.runtimeData.filteredFriendRequests.Count);
    }

	/// <summary>
	/// A stored id above 0 selects that friend from ownedFriends; 0 or below means the user
	/// themselves.
	/// </summary>
	public Data.BaseUser currentSelectedUser
    {
        get
        {
            if (Game.runtimeData.viewPref_socialFriendListSelectedUserId > 0)
            {
                return Game.runtimeData.ownedFriends[Game.runtimeData.viewPref_socialFriendListSelectedUserId];
            }
            else
            {
                return Game.runtimeData.user;
            }
        }
    }

    void SwitchToFriendMode()
    {
        currentMode = SocialViewMode.FRIENDS;

        // Destroys any earlier instance so one friends panel exists at a time.
        if (friendsPanel != null)
        {
            DestroyObject(friendsPanel.gameObject);
        }

        friendsPanel = Common.InstantiateAt<Social_FriendsPanel>(friendsPanel_Prefab, rightTopJoint_T);
        friendsPanel.localX = -10;
        friendsPanel.localY = -10;
        // Callbacks in order: a picked user is shown, a requested mode is switched to, and the
        // ready callback unblocks input and shows the current selection.
        friendsPanel.SetupAndShow((Data.BaseUser baseUser) =>
        {
            OnSwitchUser(baseUser);
        }, (SocialViewMode mode)=>{

            SwitchMode(mode);

        }, () =>
        {
            isBusy = false;
            OnSwitchUser(currentSelectedUser);
        });
    }

    void SwitchToFacebookMode()
    {
        currentMode = SocialViewMode.FACEBOOK_FRIENDS;

        if (facebookPanel != null)
            DestroyObject(facebookPanel.gameObject);

        if (facebookBindPanel != null)
            DestroyObject(facebookBindPanel.gameObject);

        // The connection flag decides between the friend list and the bind panel.
        if (Game.runtimeData.user.facebook.isFacebookConnected)
        {
            facebookPanel = Common.InstantiateAt<Social_FacebookPanel>(facebookPanel_Prefab, rightTopJoint_T);
            facebookPanel.localX = -10;
            facebookPanel.localY = -10;
            facebookPanel.SetupAndShow(() =>
            {
                isBusy = false;
                OnSwitchUser(Game.runtimeData.user);
            }, () =>
            {
                SwitchMode(SocialViewMode.FRIENDS);
            });
        }
        else
        {
            facebookBindPanel = Common.InstantiateAt<Social_FacebookBindPanel>(facebookBindPanel_Prefab, rightTopJoint_T);
            facebookBindPanel.localX = -10;
            facebookBindPanel.localY = -10;
            facebookBindPanel.SetupAndShow(()=>{

                isBusy = false;
                OnSwitchUser(Game.runtimeData.user);

            },()=>{
                isBusy = true;

                facebookBindPanel.WalkOut(() =>
                {
                    DestroyObject(facebookBindPanel.gameObject);
                    SwitchToFacebookMode();
                }, 0.2f);
            });
        }
    }

    void SwitchToFriendRequestsMode()
    {
        currentMode = SocialViewMode.FRIEND_REQUEST;

        if (friendRequestsPanel != null)
        {
            DestroyObject(friendRequestsPanel.gameObject);
        }

        friendRequestsPanel = Common.InstantiateAt<Social_FriendRequestsPanel>(friendRequestsPanel_Prefab, rightTopJoint_T);
        friendRequestsPanel.localX = -10;
        friendRequestsPanel.localY = -10;
        friendRequestsPanel.SetupAndShow((Data.BaseUser baseUser) =>
        {
            OnSwitchUser(baseUser);
        }, () =>
        {
            OnSwitchUser(Game.runtimeData.user);
            isBusy = false;
        });
    }

    void SwitchToRenameMode()
    {
        currentMode = SocialViewMode.RENAME;

        if (renamePanel != null)
        {
            DestroyObject(renamePanel.gameObject);
        }

        renamePanel = Common.InstantiateAt<Social_RenamePanel>(renamePanel_Prefab, rightTopJoint_T);
        renamePanel.localX = -10;
        renamePanel.localY = -10;
        renamePanel.SetupAndShow(() =>
        {
            OnSwitchUser(Game.runtimeData.user);
            isBusy = false;
        });
    }

    void SwitchToRedeemMode()
    {
        currentMode = SocialViewMode.REDEEM;

        if (redeemPanel != null)
        {
            DestroyObject(redeemPanel.gameObject);
        }

        redeemPanel = Common.InstantiateAt<Reward_RedeemPanel>(redeemPanel_Prefab, rightTopJoint_T);
        redeemPanel.localX = -10;
        redeemPanel.localY = -10;
        redeemPanel.SetupAndShow(() =>
        {
            OnSwitchUser(Game.runtimeData.user);
            isBusy = false;
        });
    }

    /// <summary>
    /// Taps go to the navigation panel, the info panel and every live content panel; each acts only
    /// on its own buttons.
    /// </summary>
    public override void OnButtonTap(Button button)
    {
        if (isBusy)
            return;

        navigationPanel.OnButtonTap(button);
        userInfoPanel.OnButtonTap(button);

        if (friendsPanel != null)
            friendsPanel.OnButtonTap(button);
        if (facebookPanel != null)
            facebookPanel.OnButtonTap(button);
        if (friendRequestsPanel != null)
            friendRequestsPanel.OnButtonTap(button);
        if (facebookBindPanel != null)
            facebookBindPanel.OnButtonTap(button);
        if (renamePanel != null)
            renamePanel.OnButtonTap(button);
        if (redeemPanel != null)
            redeemPanel.OnButtonTap(button);
    }

    /// <summary>
    /// Events go to the base view, then to the friends, Facebook, request and redeem panels when
    /// they exist.
    /// </summary>
    public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
    {
        if (isBusy)
            return;

        base.OnButtonEvent(button, buttonEventId, touchEvent);

        if (friendsPanel != null)
            friendsPanel.OnButtonEvent(button, buttonEventId, touchEvent);
        if (facebookPanel != null)
            facebookPanel.OnButtonEvent(button, buttonEventId, touchEvent);
        if (friendRequestsPanel != null)
            friendRequestsPanel.OnButtonEvent(button, buttonEventId, touchEvent);
        if (redeemPanel != null)
            redeemPanel.OnButtonEvent(button, buttonEventId, touchEvent);
    }

    /// <summary>
    /// Empty override: drag-area updates have no effect in this view.
    /// </summary>
    public override void OnDragAreaUpdate(float x, float y)
    {

    }
}
