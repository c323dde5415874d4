/*
 * Shows a description and a create-room button, and calls the callback given to Setup when that
 * button is tapped. Setup builds every element fully transparent, so nothing shows until WalkIn
 * runs. WalkIn slides the content in from the left while fading it up, and WalkOut only fades it.
 * Setup must run before any walk, since OnWalkInOut uses the label and the button.
 */
using UnityEngine;
using System;


public class Lobby_TeamMatch_CreatePanel : UIComponent
{
    public Transform mainJoint_T;

    Label titleLabel;
    GrowButton actionButton;

    [HideInInspector]
    public bool isListen = false;

    private System.Action onCreateTeamMatch;

    private Color mainColor = UIConfig.titleTextColor;
    private Color subColor = UIConfig.titleTextColor;



    public void Setup (System.Action onCreateTeamMatch)
    {
        this.onCreateTeamMatch = onCreateTeamMatch;

        titleLabel = Label.Create(mainJoint_T).SetText("@ui.teamMatch.description").SetSize(5.5f).SetTextAnchor(TextAnchor.UpperLeft).SetDrawOrder(1, DrawLayerIds.DEFAULT).SetColor(subColor * new Color(1f, 1f, 1f, 0f)).SetWordWarp(360);
        titleLabel.localX = 10f;
        titleLabel.Commit();


        actionButton = GrowButton.Create(mainJoint_T).SetText("@ui.teamMatch.createRoom", new Color(0.3f, 0.2f, 0f), 7).SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover").SetSize(300, 70).SetAnchor(AnchorIds.MIDDLE_CENTER).SetDrawOrder(20, DrawLayerIds.DEFAULT);
        actionButton.localX = 190f;
        actionButton.localY = -150f;
        actionButton.Commit();
        actionButton.alpha = 0f;
        this.spritesAlpha = 0f;
    }
    public override void OnButtonTap(Button button)
    {
        if (this.actionButton == button)
        {
            // There is no null check, so Setup must have been given a callback.
            onCreateTeamMatch();
        }
    }
    /// <summary>
    /// Offset is used as alpha for the sprites, the label and the button: 0 hides them and 1 shows
    /// them fully.
    /// </summary>
    public override void OnWalkInOut(float offset)
    {
        base.OnWalkInOut(offset);
        spritesAlpha = offset;

        Color colorFromAlpha = new Color(1f, 1f, 1f, offset);
        titleLabel.SetColor(subColor * colorFromAlpha).Commit();

        actionButton.alpha = offset;

    }
    public override void WalkIn(System.Action onComplete, float time)
    {
        Common.iTweenChange(this.gameObject, time, (offset) => {

            // x moves from -150 to 0 as offset goes 0 to 1. At offset 0.5, x is -75 and the alpha
            // is 0.5.
            mainJoint_T.localPosition = new Vector3(Mathf.Lerp(-150f, 0f, offset), 0f, 0f);
            OnWalkInOut(offset);

        }, onComplete);
    }
    public override void WalkOut(System.Action onComplete, float time)
    {
        Common.iTweenChange(this.gameObject, time, (offset) => {

            // The alpha is inverted, so offset 0.25 gives 0.75. The position is left where WalkIn
            // put it.
            OnWalkInOut(1-offset);

        }, onComplete);
    }


}
