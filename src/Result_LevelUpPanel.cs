/*
 * A full-screen level-up popup that is itself the button to tap. Setup sizes the dimming mask,
 * sets the title, clears the description and hides the popup. Show picks a description from the
 * target level, plays a sound, logs an analytics event and scales the popup in. Tapping it walks
 * it out, calls onComplete and destroys it. If no level was gained, Show calls onComplete and
 * destroys the popup right away.
 */
using System;
using UnityEngine;

public class Result_LevelUpPanel : Button
{
    public Transform mainJoint_T;
    public tk2dSlicedSprite maskBackgroundSprite;
    public Transform titleLabelJoint_T;
    Label _titleLabel;
    public Transform descriptionLabelJoint_T;
    Label _descriptionLabel;

    /// <summary>
    /// The hex alpha here does not matter, because walkInOut keeps only the RGB of both colours and
    /// uses its own value as alpha.
    /// </summary>
    Color mainColor = Common.HexToColor("#ffffff00");
    Color subColor = Common.HexToColor("#837058");

    System.Action onComplete;

    Label titleLabel
    {
        get
        {
            if (_titleLabel == null)
            {
                // Created on first access and not committed here; Setup commits both labels
                // through SetText.
                _titleLabel = AddLabel(titleLabelJoint_T)
                    .SetDrawOrder(120, DrawLayerIds.DEFAULT)
                    .SetTextAnchor(TextAnchor.MiddleCenter)
                    .SetColor(mainColor)
                    .SetSize(9);
            }
            return _titleLabel;
        }
    }

    Label descriptionLabel
    {
        get
        {
            if (_descriptionLabel == null)
            {
                _descriptionLabel = AddLabel(descriptionLabelJoint_T)
                    .SetDrawOrder(120, DrawLayerIds.DEFAULT)
                    .SetTextAnchor(TextAnchor.UpperLeft)
                    .SetColor(subColor)
                    .SetSize(6.8f)
                    .SetWordWarp(320);
            }
            return _descriptionLabel;
        }
    }

    public void Setup()
    {
        // The mask is 10% larger than the canvas in each dimension.
        maskBackgroundSprite.dimensions = new Vector2(canvasWidth * 1.1f, canvasHeight * 1.1f);

        titleLabel.SetText("@ui.levelup.title").Commit();
        descriptionLabel.SetText(string.Empty).Commit();

        spritesDrawOrder = 100;
        walkInOut = 0;
    }

    public void Show(int levelFrom, int levelTo, System.Action onComplete)
    {
        this.onComplete = onComplete;

        if(levelFrom < levelTo)
        {
            // Three description keys: below 11, exactly 11, and above 11. So 5→10 uses 01, 10→11
            // uses 02, and 11→14 uses 03.
            if (levelTo < 11)
            {
                descriptionLabel.SetText("@ui.levelup.description01#@level#" + levelTo + "#").Commit();
            }
            else if(levelTo == 11)
            {
                descriptionLabel.SetText("@ui.levelup.description02#@level#" + levelTo + "#").Commit();
            }
            else
            {
                descriptionLabel.SetText("@ui.levelup.description03#@level#" + levelTo + "#").Commit();
            }

            AudioManager.sfx.Play(SfxIds.UI_LEVEL_UP);
            // The event's level comes from the runtime user data, not from levelTo.
            Game.GetActivity().SetGAEvent(GoogleAnalyticsEventCategory.UserEvent, "LevelUp", "Level", Game.runtimeData.user.gameLevel.level);

            // The completion is empty; the popup stays on screen until it is tapped.
            WalkIn(()=>
            {
            }, 0.35f);
        }
        else
        {
            // No level gained: the callback runs before the popup is destroyed. Unlike the tap
            // path there is no null check, so onComplete must be set.
            onComplete();
            UnityEngine.Object.DestroyObject(this.gameObject);
        }        
    }

    public override void OnButtonTap(Button button)
    {
        if(button == this)
        {
            // Disabled first, so repeat taps during the 0.2 s walk-out are ignored.
            isEnable = false;
            AudioManager.sfx.Play(SfxIds.UI_TAP);

            WalkOut(() =>
            {
                if (onComplete != null) onComplete();
                UnityEngine.Object.DestroyObject(this.gameObject);
            }, 0.2f);
        }
        base.OnButtonTap(button);
    }

    public override void OnWalkInOut(float offset)
    {
        base.OnWalkInOut(offset);
        this.walkInOut = offset;
    }

    public float walkInOut
    {
        set
        {
            // EaseOutBack overshoots, so the content scales past 1 before settling. The labels'
            // alpha follows the raw value, and the mask goes up to 60% black.
            var cubicOffset = Easing.EaseOutBack(0, 1, value);
            mainJoint_T.localScale = new Vector3(cubicOffset, cubicOffset, cubicOffset);
            titleLabel.SetColor(new Color(
                mainColor.r,
                mainColor.g,
                mainColor.b,
                value)).Commit();

            descriptionLabel.SetColor(new Color(
                subColor.r,
                subColor.g,
                subColor.b,
                value)).Commit();

            maskBackgroundSprite.color = new Color(0, 0, 0, value * 0.6f);
            spritesAlpha = value;
        }
    }
}
