/*
 * Runs the character-selection step of registration. OnPreLoading reads the registration data
 * passed under "data", sets up the platforms controller and instantiates the navigation, info and
 * two name panels at corner joints. OnWalkedIn opens in selection or confirmation depending on
 * whether a character is already chosen, and shows the introduction tutorial on first visit. From
 * then on, platform taps, navigation callbacks and drags come through this view: picking a
 * character shows confirmation and info, cancel returns to selection, confirm stores the choice
 * and moves to the set-name view, and back clears account data and returns to the landing view.
 */
using UnityEngine;

public class Register_SelectCharacter_View : DragView {
    public GameObject namePanel_Prefab;
    public GameObject navigationPanel_Prefab;
    public GameObject infoPanel_Prefab;

    public Register_SelectCharacter_PlatformsController platformsController;

    Register_SelectCharacter_NamePanel leftNamePanel;
    Register_SelectCharacter_NamePanel rightNamePanel;
    Register_SelectCharacter_NavigationPanel navigationPanel;
    Register_SelectCharacter_InfoPanel infoPanel;

    public Transform leftTopJoint_T;
    public Transform rightTopJoint_T;
    public Transform leftBottomJoint_T;
    public Transform rightBottomJoint_T;

    /// <summary>
    /// Pending choice; it is written into regData only by OnNavConfirm.
    /// </summary>
    CharacterId currentCharacterId;

    Data.RegisterData regData;

    protected override ViewIndex _GetViewIndex() { return ViewIndex.REGISTER_SELECTCHARACTER; }

    /// <summary>
    /// The platforms controller is set up before infoPanel.Setup receives it, and onComplete is
    /// called synchronously at the end.
    /// </summary>
    public override void OnPreLoading(System.Action onComplete) {
        regData = _viewData.GetParam<Data.RegisterData>("data");

        platformsController.Setup(OnCharacterClicked);

        navigationPanel = Common.InstantiateAt<Register_SelectCharacter_NavigationPanel>(navigationPanel_Prefab, leftBottomJoint_T);
        navigationPanel.Setup(OnNavBack, OnNavCancel, OnNavConfirm);

        infoPanel = Common.InstantiateAt<Register_SelectCharacter_InfoPanel>(infoPanel_Prefab, leftTopJoint_T);
        infoPanel.Setup(platformsController);
        

        leftNamePanel = Common.InstantiateAt<Register_SelectCharacter_NamePanel>(namePanel_Prefab, leftTopJoint_T);
        leftNamePanel.Setup(new Data.Character(CharacterId.PAGO), true);
        // Offsets pull each name panel 50 units in from its top corner, rightward for the left
        // panel, leftward for the right one, and 50 units down for both.
        leftNamePanel.localX = 50;
        leftNamePanel.localY = -50;

        rightNamePanel = Common.InstantiateAt<Register_SelectCharacter_NamePanel>(namePanel_Prefab, rightTopJoint_T);
        rightNamePanel.Setup(new Data.Character(CharacterId.KAPU), false);
        rightNamePanel.localX = -50;
        rightNamePanel.localY = -50;

        onComplete();
    }

    /// <summary>
    /// Switching to NONE hides the navigation group so no button reacts during the exit. Account
    /// data is cleared and the landing view loaded only after the 0.3 s name-panel fade completes.
    /// </summary>
    void OnNavBack() {
        navigationPanel.SwitchMode(Register_SelectCharacter_NavigationPanel.Mode.NONE);

        navigationPanel.WalkOut(null, 0.3f);
        platformsController.WalkOut(null, 0);

        BackgroundController.LoadBackbround(BackgroundId.LANDING);
        Common.iTweenChange(gameObject, 0.3f, (offset) => {
            leftNamePanel.walkInOut = 1 - offset;
            rightNamePanel.walkInOut = 1 - offset;
        }, () => {
            new Data.AccountData().ClearData();
            ViewController.SwitchView(ViewIndex.LANDING);
        });
    }

    /// <summary>
    /// Returns to selection: outlooks are reset, name panels fade back in, platforms walk in and
    /// the info panel walks out.
    /// </summary>
    void OnNavCancel() {
        SelectedCharacter(CharacterId.NONE);
        platformsController.WalkIn(null, 0);
        infoPanel.WalkOut();

        navigationPanel.SwitchMode(Register_SelectCharacter_NavigationPanel.Mode.SELECTION);
    }

    void OnNavConfirm() {
        // Switching to NONE disables cancel and confirm so confirm cannot fire twice. regData is
        // updated and the set-name view loaded only when the navigation panel's 0.3 s walk-out
        // completes.
        navigationPanel.SwitchMode(Register_SelectCharacter_NavigationPanel.Mode.NONE);

        platformsController.WalkOut(null, 0);
        infoPanel.WalkOut();
        navigationPanel.WalkOut(() => {
            regData.selectedCharacter = currentCharacterId;
            ViewController.SwitchView(ViewIndex.REGISTER_SETNAME, "data", regData);
        }, 0.3f);
    }

    /// <summary>
    /// Records the pending choice, moves the platforms, and shows the confirmation group with this
    /// character's name and its info panel.
    /// </summary>
    public void OnCharacterClicked(CharacterId characterId) {
        AudioManager.sfx.Play(SfxIds.UI_TAP);

        Data.Character characterData = new Data.Character(characterId);
        currentCharacterId = characterId;

        SelectedCharacter(characterId);

        navigationPanel.SwitchMode(Register_SelectCharacter_NavigationPanel.Mode.CONFIRMATION, characterData);
        infoPanel.WalkIn(characterData);
    }

    public override void OnWalkedIn() {
        // When regData arrives with a character already chosen, the screen opens straight into
        // confirmation for it; otherwise it opens in selection.
        if (regData.selectedCharacter == CharacterId.NONE) {
            navigationPanel.SwitchMode(Register_SelectCharacter_NavigationPanel.Mode.SELECTION);
        }
        else {
            Data.Character characterData = new Data.Character(regData.selectedCharacter);
            infoPanel.WalkIn(characterData);
            navigationPanel.SwitchMode(Register_SelectCharacter_NavigationPanel.Mode.CONFIRMATION, characterData);
        }

        currentCharacterId = regData.selectedCharacter;
        SelectedCharacter(regData.selectedCharacter);

        // The introduction tutorial is queued only after the navigation bar has walked in, and
        // keeps appearing on later visits until its completion action saves the checkpoint. Its
        // light box starts at (100, 100) and is canvasWidth - 200 wide, so on a 640-wide canvas it
        // is 440 wide, leaving 100 on each side.
        navigationPanel.WalkIn(() => {
            if (!TutorialControl.IsPassed(TutorialCheckPoint.INTRODUCTION)) {
                GroundySetting setting = new GroundySetting();
                setting.AddScript("Tutorial.1");
                setting.AddScript("Tutorial.2");
                setting.AddScript(new GroundyScript("Tutorial.3")
                    .SetLightBox(new Vector2(100, 100), new Vector2(canvasWidth - 200, canvasHeight * 0.7f)));
                setting.AddScript(new GroundyScript("Tutorial.4")
                    .SetLightBox(new Vector2(100, 100), new Vector2(canvasWidth - 200, canvasHeight * 0.7f)));
                setting.SetCompleteAction(() => {
                    TutorialControl.SaveTutorialCheckPoint(TutorialCheckPoint.INTRODUCTION);
                });
                DialogController.Show(setting);
            }
        }, 0.3f);

        base.OnWalkedIn();
    }

    /// <summary>
    /// Shared by platform taps, cancel and walk-in. NONE resets both platforms to their default
    /// outlooks and fades the name panels in; any character fades them out and, on a first visit,
    /// starts the character tutorial.
    /// </summary>
    void SelectedCharacter(CharacterId characterId) {
        if (characterId == CharacterId.NONE) {
            platformsController.UpdateOutlook(new Data.Character(CharacterId.PAGO).outlookSet);
            platformsController.UpdateOutlook(new Data.Character(CharacterId.KAPU).outlookSet);

            Common.iTweenChange(gameObject, 0.3f, (offset) => {
                leftNamePanel.walkInOut = offset;
                rightNamePanel.walkInOut = offset;
            });
        }
        else {
            Common.iTweenChange(gameObject, 0.3f, (offset) => {
                leftNamePanel.walkInOut = 1 - offset;
                rightNamePanel.walkInOut = 1 - offset;
            });

            // FIRST TIME
            if (!TutorialControl.IsPassed(TutorialCheckPoint.EXPLAIN_CHARACTER)) {
                // Three dialog chains are nested, each shown from the previous chain's completion
                // action, so the EXPLAIN_CHARACTER checkpoint is saved only when the last script
                // of the third chain completes. The first script and script 19 depend on which
                // character was picked.
                GroundySetting setting = new GroundySetting();
                setting.AddScript(characterId == CharacterId.PAGO ? "Tutorial.5.1" : "Tutorial.5.2");
                setting.AddScript("Tutorial.6");
                setting.AddScript("Tutorial.7");
                setting.AddScript("Tutorial.8");
                setting.SetCompleteAction(() => {
                    GroundySetting setting2 = new GroundySetting();
                    setting2.AddScript(new GroundyScript("Tutorial.9")
                        .SetLightBox(new Vector2(20, 95), new Vector2(500, 400)));
                    setting2.AddScript(new GroundyScript("Tutorial.10")
                        .SetLightBox(new Vector2(310, 170), new Vector2(210, 110)));
                    setting2.AddScript(new GroundyScript("Tutorial.11")
                        .SetLightBox(new Vector2(310, 300), new Vector2(210, 110)));
                    setting2.AddScript(new GroundyScript("Tutorial.12")
                        .SetLightBox(new Vector2(160, 375), new Vector2(210, 110)));
                    setting2.AddScript(new GroundyScript("Tutorial.13")
                        .SetLightBox(new Vector2(10, 300), new Vector2(210, 110)));
                    setting2.AddScript(new GroundyScript("Tutorial.14")
                        .SetLightBox(new Vector2(10, 170), new Vector2(210, 110)));
                    setting2.AddScript(new GroundyScript("Tutorial.15")
                        .SetLightBox(new Vector2(160, 85), new Vector2(210, 110)));
                    setting2.AddScript(new GroundyScript("Tutorial.16")
                        .SetLightBox(new Vector2(20, 95), new Vector2(500, 400)));
                    setting2.SetCompleteAction(() => {
                        GroundySetting setting3 = new GroundySetting();

                        Data.Character characterData = new Data.Character(characterId);
                        setting3.AddScript(new GroundyScript("Tutorial.17")
                            .SetGroundyPosition(GroundyScript.GroundyPosition.TOP)
                            .SetLightBox(new Vector2(20, 470), new Vector2(480, 220)));
                        setting3.AddScript(new GroundyScript("Tutorial.18")
                            .SetGroundyPosition(GroundyScript.GroundyPosition.TOP)
                            .SetLightBox(new Vector2(20, 470), new Vector2(480, 220)));
                        // Script 19 receives the translated skill name and the character's max MP
                        // as @skillName and @skillPoint.
                        setting3.AddScript(new GroundyScript(characterId == CharacterId.PAGO ? "Tutorial.19.1" : "Tutorial.19.2", 
                            "@skillName", Translate.T(characterData.skillPreset.nameTK),
                            "@skillPoint", characterData.maxMp)
                            .SetGroundyPosition(GroundyScript.GroundyPosition.TOP)
                            .SetLightBox(new Vector2(20, 470), new Vector2(480, 220)));
                        setting3.AddScript("Tutorial.20");
                        setting3.SetCompleteAction(() => {
                            TutorialControl.SaveTutorialCheckPoint(TutorialCheckPoint.EXPLAIN_CHARACTER);
                        });
                        DialogController.Show(setting3);
                    });
                    DialogController.Show(setting2);
                });
                DialogController.Show(setting);
            }
        }
        // Runs for both branches; the drag offset is reset to zero so the next drag starts from
        // the new pose.
        platformsController.SelectedCharacter(characterId);
        SetDragOffset(0, 0);
    }

    /// <summary>
    /// Every tap is forwarded to all three children; the platforms controller and navigation panel
    /// act only on their own buttons.
    /// </summary>
    public override void OnButtonTap(Button button) {
        base.OnButtonTap(button);
        platformsController.OnButtonTap(button);
        navigationPanel.OnButtonTap(button);
        infoPanel.OnButtonTap(button);
    }

    public override void OnDragAreaUpdate(float x, float y) {
        // Only the horizontal drag is used, and it becomes the selected character's yaw.
        platformsController.OnDrag(x);
    }
}
