/*
 * Drives the team-matching lobby screen. A coroutine builds the emotion panel, invitation
 * controller, matching handler, navigation and header panels and four player slots across frames.
 * After that, the view polls the handler about once a second to refresh the navigation panel and
 * the slots. Slot 0 always shows the local player and slots 1–3 show the first three roommates, a
 * mapping shared by the refresh code and by incoming emotions. An isBusy flag stops navigation
 * taps once a search has started or while the friend picker is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Data;

public class TeamMatch_View : View {

    // ===========================================================
    // Fields
    // ===========================================================
    public Transform leftBottomJoint_T;
    public Transform middleCenterJoint_T;

    public GameObject navigationPanel_Prefab;
    private TeamMatch_NavigationPanel navigationPanel;

    public Transform userInfoPanelJoint;
    public GameObject teamMatch_UserInfo_Prefab;
    /// <summary>
    /// Four fixed slots, laid out from left to right.
    /// </summary>
    private TeamMatch_UserInfoPanel[] userInfoPanels = new TeamMatch_UserInfoPanel[4];

    private TeamMatchingHandler matchingHandler;

    public Transform middleCenter_T;
    public GameObject header_Prefab;
    private TeamMatch_HeaderPanel headerPanel;

    private Gameplay_Interface_EmotionPanel emotionPanel;

    public Transform invitationController_T;
    public GameObject invitationController_Prefab;
    private Lobby_InvitationController invitationController;

    public GameObject friendSelectionPrefab;
    private Lobby_FriendSelection_Panel friendSelection_Panel;

    /// <summary>
    /// Seconds accumulated since the last poll in FixedUpdate.
    /// </summary>
    private float updateInterval = 0f;
    /// <summary>
    /// Set when a search starts or while the friend picker is open. While it is true, OnButtonTap
    /// returns before reaching the navigation panel, the invitation controller and the base view.
    /// </summary>
    private bool isBusy = false;

    #region Lifecycle-related Methods

    protected override ViewIndex _GetViewIndex() {
        return ViewIndex.TEAMMATCH;
    }

    public override void OnPreLoading(Action onComplete) {
        Game.GetActivity().SetGAScreen(GoogleAnalyticsScreen.PRIVATE_ROOM);
        // Setup runs as a coroutine so that the work is spread across frames; onComplete is passed
        // through and called at the coroutine's end.
        StartCoroutine(_OnPreLoading(onComplete));
    }
    public IEnumerator _OnPreLoading(Action onComplete) {

        var hostInvitations = _viewData.GetParam<List<GameInvitation>>("hostInvitations");
        // The view acts as host only when the view data carries a non-empty hostInvitations list;
        // a null or empty list both mean non-host.
        bool isHost = (hostInvitations != null && hostInvitations.Count > 0);

        emotionPanel = Gameplay_Interface_EmotionPanel.Create(leftBottomJoint_T,
            delegate(int emotionId) {
                OnEmotionClicked(emotionId);
            });
        emotionPanel.localY = 140;
        // The emotion panel starts fully walked out; OnWalkedIn brings it in after the player
        // slots.
        emotionPanel.OnWalkInOut(0f);

        invitationController = InstantiateAt<Lobby_InvitationController>(invitationController_Prefab, invitationController_T);
        invitationController.Setup();

        // Handler callbacks: a found match opens gameplay with the match passed as the "match"
        // parameter, the second callback returns to the lobby, and received emotions are routed to
        // the matching slot.
        matchingHandler = new TeamMatchingHandler(isHost,
            delegate(Match match) {
                ViewController.SwitchView(ViewIndex.GAMEPLAY, "match", match);
            },
            delegate() {
                ViewController.SwitchView(ViewIndex.LOBBY);
            },
            delegate(int senderId, int emotionId) {
                OnEmotionRecieved(senderId, emotionId);
            }
        );
        AudioManager.bgm.Play(BgmIds.MATCH_MAKING);
        
        // Yields one frame between creating the handler and building the panels that read from it.
        yield return null;
        
        navigationPanel = Common.InstantiateAt<TeamMatch_NavigationPanel>(navigationPanel_Prefab, leftBottomJoint_T);
        navigationPanel.Setup(isHost, 
            delegate() {
                OnBackToLobby();
            }, delegate() {
                OnStartSearch();
            }, delegate() {
                OnInviteMore();
            });
        
        headerPanel = Common.InstantiateAt<TeamMatch_HeaderPanel>(header_Prefab, middleCenter_T);
        headerPanel.Setup(hostInvitations);
        headerPanel.localY = 350;

        // User Info Panel
        userInfoPanels[0] = Common.InstantiateAt<TeamMatch_UserInfoPanel>(teamMatch_UserInfo_Prefab, userInfoPanelJoint);
        userInfoPanels[1] = Common.InstantiateAt<TeamMatch_UserInfoPanel>(teamMatch_UserInfo_Prefab, userInfoPanelJoint);
        userInfoPanels[2] = Common.InstantiateAt<TeamMatch_UserInfoPanel>(teamMatch_UserInfo_Prefab, userInfoPanelJoint);
        userInfoPanels[3] = Common.InstantiateAt<TeamMatch_UserInfoPanel>(teamMatch_UserInfo_Prefab, userInfoPanelJoint);
        userInfoPanels[0].Setup();
        userInfoPanels[1].Setup();
        userInfoPanels[2].Setup();
        userInfoPanels[3].Setup();
        // Slots are 300 units apart and centred on the joint, at x = -450, -150, 150 and 450.
        userInfoPanels[0].localX = -450;
        userInfoPanels[1].localX = -150;
        userInfoPanels[2].localX = 150;
        userInfoPanels[3].localX = 450;
        userInfoPanels[0].localY = 50;
        userInfoPanels[1].localY = 50;
        userInfoPanels[2].localY = 50;
        userInfoPanels[3].localY = 50;
        // A roommate slot reads the master-client flag only when that roommate exists. With two
        // roommates, slot 3 gets false.
        userInfoPanels[0].Refresh(matchingHandler.GetBaseUser(0), PhotonNetwork.isMasterClient);
        userInfoPanels[1].Refresh(matchingHandler.GetBaseUser(1), MultiplayController.roommates.Length > 0 ? MultiplayController.roommates[0].isMasterClient : false);
        userInfoPanels[2].Refresh(matchingHandler.GetBaseUser(2), MultiplayController.roommates.Length > 1 ? MultiplayController.roommates[1].isMasterClient : false);
        userInfoPanels[3].Refresh(matchingHandler.GetBaseUser(3), MultiplayController.roommates.Length > 2 ? MultiplayController.roommates[2].isMasterClient : false);

        yield return null;
        
        onComplete();
    }

    public void FixedUpdate() {
        
        // Does nothing until the preload coroutine has created both the navigation panel and the
        // handler.
        if(navigationPanel == null || matchingHandler == null) return;
        
        updateInterval += Time.deltaTime;
        // Refreshes once the accumulator passes one second and then resets it to zero, so
        // consecutive polls are a little over a second apart.
        if(updateInterval > 1f) {
            navigationPanel.Refresh(matchingHandler);
            userInfoPanels[0].Refresh(matchingHandler.GetBaseUser(0), PhotonNetwork.isMasterClient);
            userInfoPanels[1].Refresh(matchingHandler.GetBaseUser(1), MultiplayController.roommates.Length > 0 ? MultiplayController.roommates[0].isMasterClient : false);
            userInfoPanels[2].Refresh(matchingHandler.GetBaseUser(2), MultiplayController.roommates.Length > 1 ? MultiplayController.roommates[1].isMasterClient : false);
            userInfoPanels[3].Refresh(matchingHandler.GetBaseUser(3), MultiplayController.roommates.Length > 2 ? MultiplayController.roommates[2].isMasterClient : false);
            updateInterval = 0f;
        }
    }

    private void OnStartSearch() {
        isBusy = true;
        AudioManager.sfx.Play(SfxIds.UI_MATCH_MAKE);
        matchingHandler.PublicRoom();
    }

    private void OnEmotionClicked(int emotionId) {
        if(matchingHandler != null) {
            matchingHandler.SendEmotion(emotionId);
        }
    }

    private void OnEmotionRecieved(int senderId, int emotionId) {

        // Emotions from the local player go to slot 0, and a roommate at index i goes to slot i +
        // 1, matching how the slots are filled on refresh.
        if(senderId == PhotonNetwork.player.ID) {
            userInfoPanels[0].PopUpEmotion(emotionId);
        } else {
            for(int i=0;i<MultiplayController.roommates.Length;i++) {
                if(MultiplayController.roommates[i].ID == senderId) {
                    userInfoPanels[i+1].PopUpEmotion(emotionId);
                }
            }
        }
    }

    private void OnInviteMore() {
        
        // Users who already hold an invitation are collected from the handler's invitation keys
        // and passed to the picker as the already-in list.
        var alreadyIn = new List<int>();
        foreach(int uid in matchingHandler.invitations.Keys) {
            alreadyIn.Add(uid);
        }

        isBusy = true;
        AudioManager.sfx.Play(SfxIds.UI_TAP);
        friendSelection_Panel = InstantiateAt<Lobby_FriendSelection_Panel>(friendSelectionPrefab, middleCenterJoint_T);
        friendSelection_Panel.Setup();
        friendSelection_Panel.Show(
            delegate(List<GameInvitation> invitations) {
                matchingHandler.AddInvitations(invitations);
                headerPanel.Refresh(matchingHandler.invitations.Values.ToList());
                isBusy = false;
            },
            delegate() {
                isBusy = false;
            },
            alreadyIn
        );
    }

    private void OnBackToLobby() {
        matchingHandler.CancelAndQuit(TeamMatchingHandler.FailType.TIMEOUT, true);
    }

    #endregion

    #region Pointer & Click Event Handling Methods

    public override void OnButtonTap(Button button) {
        
        // The friend picker, the player slots and the emotion panel receive every tap even while
        // busy, so the picker keeps working while it holds isBusy.
        if(friendSelection_Panel != null) {
            friendSelection_Panel.OnButtonTap(button);
        }
        userInfoPanels[0].OnButtonTap(button);
        userInfoPanels[1].OnButtonTap(button);
        userInfoPanels[2].OnButtonTap(button);
        userInfoPanels[3].OnButtonTap(button);
        emotionPanel.OnTouchDown(button);
        
        // Past this point, taps are dropped while busy: the navigation panel, the invitation
        // controller and the base view do not receive them.
        if(isBusy) return;
        
        navigationPanel.OnButtonTap(button);
        invitationController.OnButtonTap(button);
        base.OnButtonTap(button);
    }

    public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent) {
        
        if(friendSelection_Panel != null) {
            friendSelection_Panel.OnButtonEvent(button, buttonEventId, touchEvent);
        }

        base.OnButtonEvent(button, buttonEventId, touchEvent);
    }

    #endregion

    #region Animation Methods

    public override void OnWalkedIn() {
        
        // The navigation and header panels walk in over 0.2 s while the slots tween together. The
        // emotion panel follows only after the slot tween completes, over 0.4 s.
        navigationPanel.WalkIn(delegate() {}, 0.2f);
        headerPanel.WalkIn(delegate() {}, 0.2f);
        
        Common.iTweenChange(this.gameObject, 0.2f,
            delegate(float offset) {
                userInfoPanels[0].walkInOut = offset;
                userInfoPanels[1].walkInOut = offset;
                userInfoPanels[2].walkInOut = offset;
                userInfoPanels[3].walkInOut = offset;
            },
            delegate() {
                emotionPanel.WalkIn(delegate() {}, 0.4f);
        });

        base.OnWalkedIn();
    }

    public override bool ShouldWalkOut() {
        return base.ShouldWalkOut();
    }
    #endregion
}
