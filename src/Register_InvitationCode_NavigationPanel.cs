/*
 * Draws the navigation bar for the invitation-code step: a faint background strip, a back button,
 * and title and subtitle labels laid out from a 140-unit height. Setup ends with walkInOut = 0, so
 * the bar starts raised by that height and invisible. OnWalkInOut feeds its offset into walkInOut,
 * which moves the joint and fades every element together. WalkIn enables the back button only
 * after its animation completes, and WalkOut disables the button first; a tap on it calls the
 * onBack callback given to Setup.
 */
using UnityEngine;
using Data;

public class Register_InvitationCode_NavigationPanel : UIComponent
{
    Character characterData;
    public Transform mainJoint_T;
    public tk2dSlicedSprite backgroundSprite;
    public Button backButton;
    public tk2dSprite backButtonSprite;
    Label title_Label;
    Label subtitle_Label;
    Color textColor = UIConfig.titleTextColor;
    /// <summary>
    /// This is the full walk-in colour; its 0.1 alpha is scaled by walkInOut, so the strip never
    /// exceeds 10% opacity.
    /// </summary>
    Color backgroundColor = new Color(		0.2f,
							                0.15f,
							                0.11f,
							                0.1f);
    System.Action onBack;
    float height = 140;
    public void Setup(System.Action onBack)
    {
        this.onBack = onBack;

        backgroundSprite.dimensions = new Vector2(canvasWidth, height);
        backgroundSprite.color = new Color(0, 0, 0, 0);
        backgroundSprite.anchor = tk2dBaseSprite.Anchor.UpperLeft;

        backButton.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        // The button is centred in a 140 by 140 corner square at (70, -70).
        backButton.localX = height / 2;
        backButton.localY = -height / 2;

        title_Label = AddLabel(mainJoint_T)
            .SetText("@ui.register.invitation.title")
            .SetColor(textColor)
            .SetSize(12)
            .SetDrawOrder(10, DrawLayerIds.DEFAULT)
            .SetTextAnchor(TextAnchor.LowerCenter);
        subtitle_Label = AddLabel(mainJoint_T)
            .SetText("@ui.register.invitation.subTitle")
            .SetColor(textColor)
            .SetSize(8)
            .SetDrawOrder(10, DrawLayerIds.DEFAULT)
            .SetTextAnchor(TextAnchor.UpperCenter);
        title_Label.Commit();
        subtitle_Label.Commit();
        title_Label.localX = canvasWidth / 2;
        subtitle_Label.localX = canvasWidth / 2;
        // The shared line at y = -84 separates the title above it (LowerCenter) from the subtitle
        // below it (UpperCenter).
        title_Label.localY = -height * 0.6f;
        subtitle_Label.localY = -height * 0.6f;

        backButton.isEnable = false;
        // This runs after the labels exist, because the setter writes their alpha; the result is
        // joint y = 140 and everything transparent.
        walkInOut = 0;
    }
    public float walkInOut
    {
        set
        {
            // At value 0 the joint is at y = 140, at 0.5 it is at 70, and at 1 it is at 0.
            mainJoint_T.transform.localPosition = new Vector3(
                0,
                Mathf.Lerp(height, 0, value),
                0);

            backgroundSprite.color = new Color(
                backgroundColor.r,
                backgroundColor.g,
                backgroundColor.b,
                backgroundColor.a * value);

			backButtonSprite.color = new Color(
				backButtonSprite.color.r,
				backButtonSprite.color.g,
				backButtonSprite.color.b,
				value);

            // Here the labels fade through their alpha property rather than through SetColor and
            // Commit.
            title_Label.alpha = value;
            subtitle_Label.alpha = value;
               
        }
    }
    public override void OnButtonTap(Button button)
    {
        if (button == backButton)
        {
            // Setup has to have stored onBack before any tap arrives here.
            onBack();
        }
        base.OnButtonTap(button);
    }

    public override void OnWalkInOut(float offset)
    {
        base.OnWalkInOut(offset);
        walkInOut = offset;
    }
    public override void WalkIn(System.Action onComplete = null, float time = 0.2F)
    {
        base.WalkIn(() =>
        {
            backButton.isEnable = true;
            if(onComplete != null)
                onComplete();
        }, time);
    }
    public override void WalkOut(System.Action onComplete = null, float time = 0.2f)
    {
        // Disabling the button before walking out stops a tap mid-animation from triggering onBack
        // again.
        backButton.isEnable = false;
        base.WalkOut(onComplete, time);
    }
}
