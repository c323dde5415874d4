/*
 * Runs an in-game tutorial as four dialog steps shown one after another. Each step swaps the
 * screen sprite to its own image and then opens a dialog of scripted messages. The walk-in slides
 * the content into place while fading the sprites in. Once the view has walked in, the steps are
 * chained through completion callbacks so that each opens only after the previous dialog finishes,
 * and the last one sends the player to the lobby.
 */
using UnityEngine;
using System;

public class Gameplay_Tutorial_View : View {

    public Transform mainJoint_T;

    public tk2dSprite screenSprite;

    protected override ViewIndex _GetViewIndex() {
        return ViewIndex.GAMEPLAY_TUTORIAL;
    }

    public override void OnWalkInOut(float process) {
        base.OnWalkInOut(process);
        spritesAlpha = process;
        // Only y is animated, going from 500 at progress 0 to -50 at progress 1 through
        // Easing.EaseOutBack; x and z keep their current values.
        mainJoint_T.localPosition = new Vector3(mainJoint_T.localPosition.x, Easing.EaseOutBack(500f, -50f, process), mainJoint_T.localPosition.z);
    }

    public override void OnWalkedIn() {
        
        base.OnWalkedIn();

        // The nesting makes the order strict: each step is started from the previous step's
        // complete action, and the lobby switch runs only after step 4 completes.
        ShowStep1(delegate() {
            ShowStep2(delegate() {
                ShowStep3(delegate() {
                    ShowStep4(delegate() {
                        ViewController.SwitchView(ViewIndex.LOBBY);
                    });
                });
            });
        });
    }

    private void ShowStep1(Action onComplete) {
        screenSprite.SetSprite("GameTutor_00");
        GroundySetting stepSetting = new GroundySetting();
        stepSetting.noMask = true;
        // Scripts are added in the order they play. Each one carries a light box set from the
        // origin to the full canvas size.
        stepSetting.AddScript(new GroundyScript("Tutorial.74").SetLightBox(Vector2.zero, new Vector2(canvasWidth, canvasHeight)));
        stepSetting.AddScript(new GroundyScript("Tutorial.63").SetLightBox(Vector2.zero, new Vector2(canvasWidth, canvasHeight)));
        stepSetting.AddScript(new GroundyScript("Tutorial.64").SetLightBox(Vector2.zero, new Vector2(canvasWidth, canvasHeight)));
        stepSetting.SetCompleteAction(delegate() {
            onComplete();
        });
        DialogController.Show(stepSetting);
    }
    
    private void ShowStep2(Action onComplete) {
        screenSprite.SetSprite("GameTutor_01");
        GroundySetting stepSetting = new GroundySetting();
        stepSetting.noMask = true;
        stepSetting.AddScript(new GroundyScript("Tutorial.65").SetLightBox(Vector2.zero, new Vector2(canvasWidth, canvasHeight)));
        stepSetting.AddScript(new GroundyScript("Tutorial.66").SetLightBox(Vector2.zero, new Vector2(canvasWidth, canvasHeight)));
        stepSetting.SetCompleteAction(delegate() {
            onComplete();
        });
        DialogController.Show(stepSetting);
    }

    private void ShowStep3(Action onComplete) {
        screenSprite.SetSprite("GameTutor_02");
        GroundySetting stepSetting = new GroundySetting();
        stepSetting.noMask = true;
        stepSetting.AddScript(new GroundyScript("Tutorial.67").SetLightBox(Vector2.zero, new Vector2(canvasWidth, canvasHeight)));
        stepSetting.AddScript(new GroundyScript("Tutorial.69").SetLightBox(Vector2.zero, new Vector2(canvasWidth, canvasHeight)));
        stepSetting.SetCompleteAction(delegate() {
            onComplete();
        });
        DialogController.Show(stepSetting);
    }

    private void ShowStep4(Action onComplete) {
        screenSprite.SetSprite("GameTutor_03");
        GroundySetting stepSetting = new GroundySetting();
        stepSetting.noMask = true;
        // Unlike the first three steps, these scripts are added without a light box.
        stepSetting.AddScript(new GroundyScript("Tutorial.70"));
        stepSetting.AddScript(new GroundyScript("Tutorial.71"));
        stepSetting.AddScript(new GroundyScript("Tutorial.72"));
        stepSetting.SetCompleteAction(delegate() {
            onComplete();
        });
        DialogController.Show(stepSetting);
    }
}
