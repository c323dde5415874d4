/*
 * Lobby screen that builds the corner panels, routes input, and drives the flows for creating or
 * joining a team match, random match search, character and fairy switching, and lobby tutorials.
 * OnPreLoading runs a coroutine that leaves any Photon room, checks the equipped fairy, starts
 * music and builds the panels over several frames before signalling completion. OnWalkedIn
 * animates the panels in, then clears isBusy and turns on invitation polling in the left panel's
 * team match panel. isBusy is the shared input gate: each asynchronous action sets it, and the
 * matching success, failure or cancel callbacks clear it. While the friend selection panel exists,
 * it receives all taps and button events.
 */
using UnityEngine;
using System;
using System.Collections;
using Data;


public class Lobby_View : DragView 
{

    public Transform leftTopJoint_T;
    public Transform rightTopJoint_T;
    public Transform leftBottomJoint_T;
    public Transform rightBottomJoint_T;
    public Transform middleCenterJoint_T;

    // Top-Left
    public GameObject leftPanel_Prefab;
    Lobby_LeftPanel leftPanel;

    // Top-Right
    public GameObject rightPanel_Prefab;
    Lobby_RightPanel rightPanel;

    // Bottom-Left
    public GameObject navigationPanel_Prefab;
    Lobby_NavigationPanel navigationPanel;

    //  friend selection panel
    public GameObject friendSelectionPrefab;
    private Lobby_FriendSelection_Panel friendSelection_Panel;

    private Matching_NavigationPanel matchingPanel;


    private TeamCreateHandler teamCreateHandler;
    private TeamJoinHandler teamJoinHandler;
    /// <summary>
    /// Starts true, so input to the panels stays blocked until OnWalkedIn's navigation walk-in
    /// finishes.
    /// </summary>
    private bool isBusy = true;
 

    protected override ViewIndex _GetViewIndex()
    {
        return ViewIndex.LOBBY;
    }

    public override void OnPreLoading(Action onComplete)
    {
        StartCoroutine(_OnPreLoading(onComplete));
    }

    public IEnumerator _OnPreLoading(Action onComplete)
    {

        // Leaving any Photon room on entry means a match always starts from outside a room.
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom();
        }

        Game.GetActivity().SetGAScreen(GoogleAnalyticsScreen.LOBBY);

        // If the equipped fairy is no longer in stock, the user falls back to fairy 0.
        var userFairy = new Data.UserFairy(Game.runtimeData.user, Game.runtimeData.user.currentFairyId);
        if(userFairy.isInStock == false)
        {
            Game.runtimeData.user.UpdateFairy(0);
        }


        AudioManager.bgm.Play(BgmIds.MATCH_MAKING);

        // The yields spread the panel creation and the Refresh calls over separate frames.
        // onComplete runs only after the third yield.
        yield return null;

        // top-left
        leftPanel = Common.InstantiateAt<Lobby_LeftPanel>(leftPanel_Prefab, leftTopJoint_T);
        leftPanel.localX = 30f;
        leftPanel.localY = -30f;
        // The left panel receives both team-match handlers, which reach the team match panel and
        // its create and join panels.
        leftPanel.Setup(OnCreateTeamMatch, OnJoinTeamMatch);


        // top-right
        rightPanel = Common.InstantiateAt<Lobby_RightPanel>(rightPanel_Prefab, rightTopJoint_T);
        rightPanel.localX = -30f;
        rightPanel.localY = -30f;
        rightPanel.Setup(OnSwitchCharacter, OnSwitchFairy);

       

        // bottom-left
        matchingPanel =Matching_NavigationPanel.Create(leftBottomJoint_T);
        matchingPanel.Setup(OnMatchCancel,OnMatchFound);

        navigationPanel = Common.InstantiateAt<Lobby_NavigationPanel>(navigationPanel_Prefab, leftBottomJoint_T);
        navigationPanel.Setup(OnBackToHome, OnMatch);

        yield return null;

        leftPanel.Refresh();
        rightPanel.Refresh();
        navigationPanel.Refresh();
        yield return null;

        onComplete();

    }

 
    /// <summary>
    /// Flow: the friend selection panel opens. On confirm, a Match request is made with (false, 2).
    /// Its first callback shows loading and starts a TeamCreateHandler, which on success destroys
    /// itself and opens TEAMMATCH with the invitations, and on failure just clears isBusy. The
    /// second callback shows a service-down dialog whose OK clears isBusy. The third returns to
    /// HOME.
    /// </summary>
    private void OnCreateTeamMatch()
    {
        isBusy = true;
        AudioManager.sfx.Play(SfxIds.UI_TAP);
        friendSelection_Panel= InstantiateAt<Lobby_FriendSelection_Panel>(friendSelectionPrefab, middleCenterJoint_T);
        friendSelection_Panel.Setup();
        friendSelection_Panel.Show((invitations) =>
        {
            new API.Battle.Match(false, 2,
                () => {

                DialogController.ShowLoading();
                teamCreateHandler = new TeamCreateHandler(invitations,
                           () =>
                           {
                               DialogController.DismissCurrent();
                               teamCreateHandler.Destroy();
                               ViewController.SwitchView(ViewIndex.TEAMMATCH, "hostInvitations", invitations);
                           }, () =>
                           {
                               DialogController.DismissCurrent();
                               isBusy = false;
                           });

                }, ()=> {

                var dialog = new DialogSetting();
                dialog.SetTitle("@ui.match.service.down.title");
                dialog.SetSubTitle("@ui.match.service.down.description");
                dialog.AddButton("@button.ok", () => {

                    isBusy = false;

                }, true);
                DialogController.Show(dialog);

            }, ()=> { ViewController.SwitchView(ViewIndex.HOME); }).Request(true);
        } , () => {
            // Show's second callback only clears isBusy.
            isBusy = false;
        });

    }
    /// <summary>
    /// Same shape as team creation, using (false, 3) and a TeamJoinHandler. Here loading is shown
    /// before the request is sent, not inside the first callback.
    /// </summary>
    private void OnJoinTeamMatch(Data.GameInvitation gameInvitation)
    {
        isBusy = true;

        AudioManager.sfx.Play(SfxIds.UI_MATCH_MAKE);
        DialogController.ShowLoading();

        new API.Battle.Match(false, 3, () => {

            teamJoinHandler = new TeamJoinHandler(gameInvitation, () => {

                DialogController.DismissCurrent();
                teamJoinHandler.Destroy();
                ViewController.SwitchView(ViewIndex.TEAMMATCH);

            }, () => {

                DialogController.DismissCurrent();
                isBusy = false;
            },false);

        }, ()=> {

            var dialog = new DialogSetting();
            dialog.SetTitle("@ui.match.service.down.title");
            dialog.SetSubTitle("@ui.match.service.down.description");
            dialog.AddButton("@button.ok", () => {

                isBusy = false;

            }, true);
            DialogController.Show(dialog);


        }, () => { ViewController.SwitchView(ViewIndex.HOME); }).Request(true);

    }

    private void OnSwitchCharacter(Data.Character character)
    {
        // Only unlocked characters are switched and saved. The pending-update value is 0 when the
        // current character is synced with the server, otherwise its character id.
        if (Game.runtimeData.user.characters[character.characterId].isUnlocked)
        {
            Game.runtimeData.user.SwitchCharacter(character.characterId);
            PPs.baseData.pendingUpdate_CurrentCharacter = Game.runtimeData.user.isCurrentCharacterSyncWithServer ? 0 : Common.CharacterEnum2CharacterId(Game.runtimeData.user.currentCharacter.characterId);
            PPs.SaveBaseData();
        }

        rightPanel.Refresh();
        

        // The platform preview shows the tapped character's look even when that character is
        // locked.
        characterPlatformControl.Setup(character.outlookSet, Game.runtimeData.user.currentFairyId);
    }
    private void OnSwitchFairy(int fairyId)
    {
        Game.runtimeData.user.UpdateFairy(fairyId);
        rightPanel.Refresh();

        characterPlatformControl.Setup(Game.runtimeData.user.currentCharacter.outlookSet, Game.runtimeData.user.currentFairyId);
    }


    /// <summary>
    /// isBusy stays set through the search. It clears only when the navigation panel walks back in
    /// after a cancel, or the view changes when a match is found.
    /// </summary>
    private void OnMatch()
    {
        isBusy = true;

        AudioManager.sfx.Play(SfxIds.UI_MATCH_MAKE);
        navigationPanel.WalkOut(()=> {

            matchingPanel.Search();

        }, 0.2f);

        
    }

    private void OnMatchFound(Data.Match match)
    {
        // The found match is passed to GAMEPLAY only after the elements have walked out.
        WalkOutElements(() => { ViewController.SwitchView(ViewIndex.GAMEPLAY,"match",match); });
    }
    private void OnMatchCancel()
    {
        isBusy = true;

        navigationPanel.WalkIn(()=> {

            isBusy = false;

        }, 0.2f);
    }


    private void OnBackToHome()
    {
        WalkOutElements(() => { ViewController.SwitchView(ViewIndex.HOME); });

    }

    /// <summary>
    /// All three walk-outs take 0.2 s, and only the navigation panel's completion calls onComplete.
    /// isBusy is not cleared because a view switch follows.
    /// </summary>
    private void WalkOutElements(Action onComplete)
    {
        isBusy = true;

        leftPanel.WalkOut(null, 0.2f);
        rightPanel.WalkOut(null, 0.2f);
        navigationPanel.WalkOut(()=> { onComplete(); }, 0.2f);
    }

    public override void OnWalkedIn()
    {
        leftPanel.WalkIn(null, 0.2f);
        rightPanel.WalkIn(null, 0.2f);
        navigationPanel.WalkIn(()=> {

            isBusy = false;
            // Invitation polling starts only here, so team match panels appear after the lobby is
            // shown.
            leftPanel.teamMatchPanel.isListen = true;
            Tutorial_Control();
            // RESULT's play again asks for the search the match button starts.
            if(_viewData.GetParam<bool>("autoJoin")) OnMatch();
        }, 0.2f);

        // The platform setup runs through RunDelayAction with a zero delay, not inline.
        Common.RunDelayAction(() => {
            characterPlatformControl.Setup(Game.runtimeData.user.currentCharacter.outlookSet, Game.runtimeData.user.currentFairyId);
        }, 0f);

        base.OnWalkedIn();
    }


    public override void OnButtonTap(Button button)
    {
        if(friendSelection_Panel!=null)
        {
            friendSelection_Panel.OnButtonTap(button);
        }
        else
        {
            // The matching panel gets taps even while busy, so its cancel control works during a
            // search.
            matchingPanel.OnButtonTap(button);

            if(isBusy)
            {
                return;
            }

            navigationPanel.OnButtonTap(button);
            leftPanel.OnButtonTap(button);
            rightPanel.OnButtonTap(button);
        }
    }

   public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
    {
        if (friendSelection_Panel != null)
        {
            friendSelection_Panel.OnButtonEvent(button, buttonEventId, touchEvent);
        }
        else
        {
            // Only the right panel's button events are gated by isBusy. The base handler always
            // runs.
            if (!isBusy)
            {
                rightPanel.OnButtonEvent(button, buttonEventId, touchEvent);
        
            }
            base.OnButtonEvent(button, buttonEventId, touchEvent);
        }
        
    }
    


    /// <summary>
    /// The override is empty, so drags on the lobby do nothing.
    /// </summary>
    public override void OnDragAreaUpdate(float x, float y)
    {

    }

    /// <summary>
    /// If the lobby checkpoint is not passed, five guided steps run. Their completion saves the
    /// checkpoint and calls this method again, which moves on to the second check.
    /// </summary>
    private void Tutorial_Control()
    {
        if(!TutorialControl.IsPassed(TutorialCheckPoint.GAMEPLAY_LOBBY))
        {
            GroundySetting g = new GroundySetting();
            g.AddScript(new GroundyScript("Tutorial.33"));
            g.AddScript(new GroundyScript("Tutorial.59").SetLightBox(new Vector2(canvasWidth - 450, 30), new Vector2(440, 220)));
            g.AddScript(new GroundyScript("Tutorial.60").SetLightBox(new Vector2(canvasWidth - 450, 295), new Vector2(440, 350)).SetGroundyPosition(GroundyScript.GroundyPosition.TOP));
            g.AddScript(new GroundyScript("Tutorial.61").SetLightBox(new Vector2(10f, 295), new Vector2(440, 300)).SetGroundyPosition(GroundyScript.GroundyPosition.TOP));
            g.AddScript(new GroundyScript("Tutorial.34").SetLightBox(new Vector2(canvasWidth / 2 - 630/2, canvasHeight -150), new Vector2(630,150)).SetGroundyPosition(GroundyScript.GroundyPosition.TOP));
            g.SetCompleteAction(() => {

                TutorialControl.SaveTutorialCheckPoint(TutorialCheckPoint.GAMEPLAY_LOBBY);
                Tutorial_Control();

            });
            DialogController.Show(g);
        }
        else if(!TutorialControl.IsPassed(TutorialCheckPoint.GAMEPLAY_END))
        {
            GroundySetting g = new GroundySetting();
            // For the end checkpoint, one box of 630 by 150 is highlighted at the bottom centre,
            // with x equal to canvasWidth/2 - 315. Completing it starts a match search.
            g.AddScript(new GroundyScript(new Vector2(canvasWidth / 2 - 630 / 2, canvasHeight - 150), new Vector2(630, 150)));
            g.SetCompleteAction(() => {
                OnMatch();
            });
            DialogController.Show(g);
                      
        }
    }

}
