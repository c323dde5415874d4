/*
 * Lays out six character sub-panels and keeps them in step. Setup places each panel and wires the
 * trial-outlook, power-up and unlock callbacks into the panels that use them. Refresh pushes one
 * Character into the panels and uses its isUnlocked flag to choose between the power-up and unlock
 * panels. Walk-in/out progress and button taps are passed on to the children.
 */
using UnityEngine;
using System;
using Data;

public class Character_InfoPanel : UIComponent {

    public Character_InfoPanel_Story storyPanel;
    public Character_InfoPanel_Data dataPanel;
    public Character_InfoPanel_Skill skillPanel;
    public Character_InfoPanel_Outlook outlookPanel;
    public Character_InfoPanel_PowerUp powerUpPanel;
    public Character_InfoPanel_Unlock unlockPanel;

    private Character characterData;

    /// <summary>
    /// Panels placed at x = canvasWidth - 50 form a right-hand column, and panels at x = 50 form a
    /// left-hand one; y values are offsets down from the top. The closing walkInOut = 0 must come
    /// after every child Setup, because the setter writes into each child.
    /// </summary>
    public void Setup(Action<OutlookSet> onTrialOutlook, Action<CharacterId> onPowerUp, Action<CharacterId> onUnlock) {
        storyPanel.transform.localPosition = new Vector3(canvasWidth - 50f, -30f);
        storyPanel.Setup();

        dataPanel.transform.localPosition = new Vector3(50f, -30f);
        dataPanel.Setup();

        skillPanel.transform.localPosition = new Vector3(50f, -480f);
        skillPanel.Setup();

        outlookPanel.transform.localPosition = new Vector3(canvasWidth - 50f, -390f);
        outlookPanel.Setup(onTrialOutlook);

        powerUpPanel.transform.localPosition = new Vector3(canvasWidth - 50f, -410f);
        powerUpPanel.Setup(onPowerUp);

        unlockPanel.transform.localPosition = new Vector3(canvasWidth - 50f, -530f);
        unlockPanel.Setup(onUnlock);

        walkInOut = 0f;
    }

    public void Refresh(Character characterData) {

        this.characterData = characterData;
        storyPanel.Refresh(characterData);
        dataPanel.Refresh(characterData);
        skillPanel.Refresh(characterData);

        // An unlocked character shows the power-up panel and hides the outlook and unlock panels.
        // A locked character shows the unlock panel instead.
        if(characterData.isUnlocked) {
            outlookPanel.SetActive(false);
            unlockPanel.SetActive(false);
            powerUpPanel.Refresh(characterData);
            powerUpPanel.SetActive(true);
        } else {
            powerUpPanel.SetActive(false);
            unlockPanel.Refresh(characterData);
            unlockPanel.SetActive(true);
        }
    }

    public override void OnWalkInOut(float offset) {
        walkInOut = offset;
        base.OnWalkInOut(offset);
    }

    public float walkInOut {
        set {
            storyPanel.walkInOut = value;
            dataPanel.walkInOut = value;
            skillPanel.walkInOut = value;
            outlookPanel.walkInOut = value;
            powerUpPanel.walkInOut = value;
            unlockPanel.walkInOut = value;
        }
    }

    /// <summary>
    /// Taps go to the base first and then only to the three panels that were given callbacks in
    /// Setup.
    /// </summary>
    public override void OnButtonTap(Button button) {
        base.OnButtonTap(button);
        outlookPanel.OnButtonTap(button);
        powerUpPanel.OnButtonTap(button);
        unlockPanel.OnButtonTap(button);
    }
}
