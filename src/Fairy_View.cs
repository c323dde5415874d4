/*
 * Runs the fairy screen, which switches between draw, buy and view modes, performs egg draws
 * through the server and shows results and tutorial steps. _OnPreLoading builds the panels under
 * the corner joints hidden and enters DRAW. SwitchMode walks the current mode's panels out before
 * walking the new mode's panels in, while isBusy makes OnButtonTap drop taps during transitions
 * and draws. OnSelectedEgg checks the local egg count, sends the draw request and on reply chains
 * the platform animation into the result panel, whose dismissal continues the tutorial through
 * Tutorial_Control.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using API;

public class Fairy_View : DragView {
    /// <summary>
    /// Set true at the start of each mode change, draw and back action, and cleared by their final
    /// walk-in callbacks; while true, OnButtonTap ignores every tap.
    /// </summary>
    public bool isBusy = false;
    public GameObject drawResultPanel_Prefab;
    private Fairy_DrawResultPanel drawResultPanel;

    public GameObject navigationPanel_Prefab;
    private Fairy_NavigationPanel navigationPanel;

    public GameObject infoPanel_Prefab;
    private Fairy_InfoPanel infoPanel;

    public Transform leftTopJoint_T;
    public Transform rightTopJoint_T;
    public Transform leftBottomJoint_T;
    public Transform rightBottomJoint_T;
    public Transform middleCenterJoint_T;
    public Transform middleCenterJoint2_T;

    private MyAssetHeader myAssetHeader;

    public Fairy_Draw_PlatformsController platformsController;
    public GameObject drawTypePanel_Prefab;
    private Fairy_DrawTypePanel drawTypePanelCoins;
    private Fairy_DrawTypePanel drawTypePanelDiamonds;

    public GameObject buyEggPanel_Prefab;
    private Fairy_BuyEggPanel buyEggPanel;

    /// <summary>
    /// Names the mode whose panels are on screen; SwitchMode changes it only after the old mode has
    /// finished walking out.
    /// </summary>
    private FairyViewMode currentMode;

    public Fairy_FairyPlatformController fairyPlatformController;
    /// <summary>
    /// Fairy id of the last successful draw, shown by the info panel when VIEW opens; it stays 1
    /// until a draw reply arrives.
    /// </summary>
    int lastDrawId = 1;







    protected override ViewIndex _GetViewIndex() {
        return ViewIndex.FAIRY;
    }

    public override void OnPreLoading(Action onComplete) {
        StartCoroutine(_OnPreLoading(onComplete));
    }

    /// <summary>
    /// Every panel is created and hidden before the first mode is entered, so WalkOutMode and the
    /// SwitchTo methods find them; the yields give the new objects a frame before SwitchMode and
    /// again before onComplete.
    /// </summary>
    public IEnumerator _OnPreLoading(Action onComplete) {
        infoPanel = Common.InstantiateAt<Fairy_InfoPanel>(infoPanel_Prefab, leftTopJoint_T);
        infoPanel.Setup(fairyPlatformController);
        infoPanel.SetActive(false);

        buyEggPanel = Common.InstantiateAt<Fairy_BuyEggPanel>(buyEggPanel_Prefab, middleCenterJoint_T);
        buyEggPanel.Setup();
        buyEggPanel.SetActive(false);

        navigationPanel = Common.InstantiateAt<Fairy_NavigationPanel>(navigationPanel_Prefab, leftBottomJoint_T);
        // Back presses go to OnBack and mode choices go to SwitchMode.
        navigationPanel.Setup(OnBack, delegate (FairyViewMode mode) {
            SwitchMode(mode);
        });

        // My Asset Header.
        myAssetHeader = MyAssetHeader.Create(leftTopJoint_T);
        // Offsets the header half the canvas width to the right of the left-top joint.
        myAssetHeader.localX = canvasWidth / 2f;

        platformsController.Setup(OnSelectedEgg);


        // Fairy Type Panels.
        {
            drawTypePanelCoins = Common.InstantiateAt<Fairy_DrawTypePanel>(drawTypePanel_Prefab, leftTopJoint_T);
            drawTypePanelDiamonds = Common.InstantiateAt<Fairy_DrawTypePanel>(drawTypePanel_Prefab, rightTopJoint_T);

            // The two panels share one prefab and mirror each other: 30 in from their own top
            // corner joint and 100 down, differing otherwise only by the Setup argument.
            drawTypePanelCoins.localX = 30f;
            drawTypePanelCoins.localY = -100f;

            drawTypePanelDiamonds.localX = -30f;
            drawTypePanelDiamonds.localY = -100f;

            drawTypePanelCoins.Setup(0);
            drawTypePanelDiamonds.Setup(1);
        }

        yield return null;

        // isForce makes the switch run even though currentMode may already equal DRAW.
        SwitchMode(FairyViewMode.DRAW, true);

        yield return null;
        onComplete();
    }


    /// <summary>
    /// Egg type 0 needs at least one fairyEgg and any other type needs at least one qualityEgg;
    /// this is only a local count check, and the fairy itself comes from the server reply. With no
    /// egg only the block sound plays and isBusy is left unchanged.
    /// </summary>
    public void OnSelectedEgg(int eggTypeId) {
        bool isAvailable = false;
        if (eggTypeId == 0) {
            if (Game.runtimeData.user.fairyEggs > 0) {
                isAvailable = true;
            }
        }
        else {
            if (Game.runtimeData.user.qualityEggs > 0) {
                isAvailable = true;
            }
        }

        if (isAvailable) {
            // For effect: Button Click
            AudioManager.sfx.Play(SfxIds.UI_TAP);
            platformsController.presetDict[eggTypeId].fairyPlatform.PlayClickEffect();

            // isBusy stays true through the server call and animation until the result panel
            // finishes walking in.
            isBusy = true;

            // Connect to Server.
            new API.User.FairyDraw(eggTypeId, delegate (int outFairyId, int outFairyCount) {
                this.lastDrawId = outFairyId;

                // Pause BGM
                AudioManager.bgm.Pause();

                // Create Reward Panel
                drawResultPanel = Common.InstantiateAt<Fairy_DrawResultPanel>(drawResultPanel_Prefab, middleCenterJoint2_T);
                // The result panel is created hidden; when dismissed its callback restores the
                // isTutorial value saved by Tutorial_Control and passes the drawn id on, which is
                // the only way to reach the FAITY_EGG_DRAW step.
                drawResultPanel.Setup(new Data.Fairy(outFairyId), outFairyCount, delegate {
                    Game.runtimeData.user.isTutorial = this.tutorialLock;
                    Tutorial_Control(outFairyId);
                });
                drawResultPanel.SetActive(false);

                // onSettled fires after the platform has removed the fairy model; the onComplete
                // callback does nothing.
                platformsController.presetDict[eggTypeId].fairyPlatform.PlayDrawAnimation(
                    outFairyId,
                    delegate {
                        // Continue BGM.
                        AudioManager.bgm.Resume();
                        AudioManager.sfx.Play(SfxIds.DIALOG_POPUP);

                        // Reward Show.
                        drawResultPanel.SetActive(true);
                        drawResultPanel.WalkIn(delegate {
                            isBusy = false;
                        }, 0.35f);
                    },
                    delegate {
                        // no use
                    }
                );

                Data.Fairy fairy = new Data.Fairy(outFairyId);
                // The analytics event is sent as soon as the animation starts, not when it ends,
                // with the fairy name and count.
                Game.GetActivity().SetGAEvent(GoogleAnalyticsEventCategory.DrawFairy, "Complete", fairy.name, outFairyCount);
            }).Request(false);
        }
        else {
            // No egg available.
            AudioManager.sfx.Play(SfxIds.UI_TAP_BLOCK);
        }
    }

    private void SwitchMode(FairyViewMode mode, bool isForce = false) {
        // Asking for the current mode again does nothing unless forced.
        if (currentMode == mode && !isForce) return;

        // The header walks out only when going from DRAW or BUY into VIEW, and walks back in only
        // when leaving VIEW for DRAW or BUY, so it stays visible in DRAW and BUY.
        if (currentMode == FairyViewMode.DRAW || currentMode == FairyViewMode.BUY) {
            if (mode == FairyViewMode.VIEW) {
                myAssetHeader.WalkOut(null);
            }
        }

        if (mode == FairyViewMode.DRAW || mode == FairyViewMode.BUY) {
            if (currentMode == FairyViewMode.VIEW) {
                myAssetHeader.WalkIn(null);
            }
        }

        isBusy = true;
        // currentMode still names the old mode until the walk-out callback runs.
        WalkOutMode(currentMode,
            delegate {
                currentMode = mode;
                switch (currentMode) {
                    case FairyViewMode.DRAW:
                        SwitchToDraw(delegate {
                            isBusy = false;
                        });
                        break;
                    case FairyViewMode.BUY:
                        SwitchToBuy(delegate {
                            isBusy = false;
                        });
                        break;
                    case FairyViewMode.VIEW:
                        SwitchToView(delegate {
                            isBusy = false;
                        });
                        break;
                }
            });
    }

    /// <summary>
    /// Each case hides its own panels and calls onComplete when its last walk-out ends; in DRAW
    /// only the diamond panel's walk-out is awaited, the coin panel's is not.
    /// </summary>
    private void WalkOutMode(FairyViewMode mode, Action onComplete) {
        switch (mode) {
            case FairyViewMode.NONE:
                onComplete();
                break;
            case FairyViewMode.DRAW:
                platformsController.SelectedEggs(-1);
                drawTypePanelCoins.WalkOut(null);
                drawTypePanelDiamonds.WalkOut(delegate {
                    platformsController.SetActive(false);
                    onComplete();
                });
                break;
            case FairyViewMode.BUY:
                buyEggPanel.WalkOut(delegate {
                    buyEggPanel.SetActive(false);
                    onComplete();
                });
                break;
            case FairyViewMode.VIEW:
                // Leaving VIEW refreshes the fairy platform controller before the info panel walks
                // out.
                fairyPlatformController.Refresh();
                infoPanel.WalkOut(delegate {
                    infoPanel.SetActive(false);
                    onComplete();
                });
                break;
        }
    }

    private void SwitchToBuy(Action onComplete) {
        buyEggPanel.SetActive(true);
        buyEggPanel.WalkIn(delegate {
            onComplete();
        }, 0.5f);
    }

    private void SwitchToDraw(Action onComplete) {
        platformsController.SetActive(true);
        platformsController.SelectedEggs(3);
        drawTypePanelCoins.WalkIn(null);
        drawTypePanelDiamonds.WalkIn(delegate {
            onComplete();
        });
    }

    private void SwitchToView(Action onComplete) {
        // The info panel is refreshed with lastDrawId's fairy before it becomes visible.
        infoPanel.Refresh(new Data.Fairy(lastDrawId));
        infoPanel.SetActive(true);
        infoPanel.WalkIn(delegate {
            onComplete();
        }, 0.4f);

        onComplete();
    }

    /// <summary>
    /// Walks out the current mode and the navigation panel; only the navigation walk-out callback
    /// switches to HOME, and the mode walk-out callback is empty. isBusy is left true because the
    /// view is being left.
    /// </summary>
    private void OnBack() {
        isBusy = true;
        if (currentMode == FairyViewMode.DRAW || currentMode == FairyViewMode.BUY) {
            myAssetHeader.WalkOut(null);
        }

        WalkOutMode(currentMode, delegate {
        });

        navigationPanel.WalkOut(delegate {
            ViewController.SwitchView(ViewIndex.HOME);
        });
    }

    /// <summary>
    /// Shows navigation and the header, then runs the tutorial without a fairy id, so the
    /// FAITY_EGG_DRAW branch cannot start from here.
    /// </summary>
    public override void OnWalkedIn() {
        navigationPanel.WalkIn(null);
        myAssetHeader.WalkIn(null);

        Tutorial_Control();
        base.OnWalkedIn();
    }

    public override void OnButtonTap(Button button) {
        if (isBusy) return;

        // With no result panel open, every panel receives the tap; while one is open, only a tap
        // on the panel itself is handled and all others are dropped.
        if (drawResultPanel == null) {
            navigationPanel.OnButtonTap(button);
            buyEggPanel.OnButtonTap(button);
            platformsController.OnButtonTap(button);
            myAssetHeader.OnButtonTap(button);
            infoPanel.OnButtonTap(button);
        }
        else if (button == drawResultPanel) {
            // The panel is turned off before its 0.2 s walk-out, then its onCompleted runs and it
            // is destroyed; the destroyed object then compares equal to null under Unity's
            // equality, which reopens the first branch.
            drawResultPanel.isEnable = false;
            drawResultPanel.WalkOut(delegate {
                if (drawResultPanel.onCompleted != null) {
                    drawResultPanel.onCompleted();
                }
                DestroyObject(drawResultPanel.gameObject);
            }, 0.2f);
        }
    }


    /// <summary>
    /// Drags only move the fairy platform in VIEW; DRAW and BUY ignore them.
    /// </summary>
    public override void OnDragAreaUpdate(float x, float y) {
        switch (currentMode) {
            case FairyViewMode.DRAW:
                break;
            case FairyViewMode.VIEW:
                fairyPlatformController.OnDrag(x);
                break;
        }
    }

    /// <summary>
    /// User isTutorial value captured when the FAITY_VIEW tutorial starts; it is written back after
    /// TutorialDone succeeds and whenever a result panel closes.
    /// </summary>
    private bool tutorialLock;

    /// <summary>
    /// Runs the first checkpoint not yet passed, in the order FAITY_VIEW, FAITY_EGG_GET,
    /// FAITY_EGG_DRAW. Each completion saves its checkpoint and leads on: the finish dialog's OK
    /// calls this again, the egg step calls OnSelectedEgg(1), and the draw result's close calls
    /// this with the fairy id. Once all three are passed, nothing happens.
    /// </summary>
    void Tutorial_Control(int fairyId = 0) {
        if (!TutorialControl.IsPassed(TutorialCheckPoint.FAITY_VIEW)) {
            this.tutorialLock = Game.runtimeData.user.isTutorial;
            GroundySetting setting = new GroundySetting();
            setting.AddScript(new GroundyScript("Tutorial.48"));
            setting.AddScript(new GroundyScript("Tutorial.49"));
            setting.AddScript(new GroundyScript("Tutorial.50"));
            setting.AddScript(new GroundyScript("Tutorial.51"));
            setting.AddScript(new GroundyScript("Tutorial.52"));
            setting.SetCompleteAction(delegate {
                // The server is told the tutorial is done before the checkpoint is saved locally
                // and the gift dialog appears.
                new API.User.TutorialDone(true, delegate {
                    Game.runtimeData.user.isTutorial = this.tutorialLock;
                    TutorialControl.SaveTutorialCheckPoint(TutorialCheckPoint.FAITY_VIEW);
                    DialogSetting dialogSetting = new DialogSetting();
                    dialogSetting.SetTitle("@Tutorial.finish.present.title");
                    dialogSetting.SetSubTitle("@Tutorial.finish.present.description");
                    dialogSetting.SetDialogIcon("UI_Icon_GiftUnbox");
                    dialogSetting.AddButton("@button.ok", delegate {
                        Tutorial_Control();
                    }, true);
                    AudioManager.sfx.Play(SfxIds.UI_UNBOX);
                    DialogController.Show(dialogSetting);
                }).Request(true);
            });
            DialogController.Show(setting);
        }
        else if (!TutorialControl.IsPassed(TutorialCheckPoint.FAITY_EGG_GET)) {
            // Tutorial.53

            GroundySetting Setting = new GroundySetting();
            Setting.AddScript(new GroundyScript("Tutorial.53"));
            // Both vectors come from the canvas size; for example, a 1000 by 800 canvas gives
            // (500, 80) and (400, 560).
            Setting.AddScript(new GroundyScript(new Vector2(canvasWidth / 2f, canvasHeight / 2f - canvasHeight * 0.4f), new Vector2(canvasWidth * 0.4f, canvasHeight * 0.7f)));
            Setting.SetCompleteAction(delegate {
                TutorialControl.SaveTutorialCheckPoint(TutorialCheckPoint.FAITY_EGG_GET);
                // OnSelectedEgg(1) checks qualityEggs, so with none it only plays the block sound.
                OnSelectedEgg(1);
            });
            DialogController.Show(Setting);
        }
        else if (!TutorialControl.IsPassed(TutorialCheckPoint.FAITY_EGG_DRAW) && fairyId > 0) {
            Data.Fairy fairy = new Data.Fairy(fairyId);
            GroundySetting Setting = new GroundySetting();
            Setting.AddScript(new GroundyScript("Tutorial.54", "@fairyname", fairy.name));
            Setting.AddScript(new GroundyScript("Tutorial.55"));
            Setting.SetCompleteAction(delegate {
                TutorialControl.SaveTutorialCheckPoint(TutorialCheckPoint.FAITY_EGG_DRAW);
                // Finishing this step leaves the view for HOME through OnBack.
                OnBack();
            });
            DialogController.Show(Setting);
        }
    }
}
