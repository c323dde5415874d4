/*
 * One tile of the result summary, showing experience gained and any level-up. Setup stores the
 * gain and the levels computed from the old and new totals, builds two labels and hides the tile.
 * Init picks an animation by comparing the two levels, and calls onComplete either at once or
 * after the count-up and any level-up display. ValueChange writes either the signed gain or
 * "MAX!". FixedUpdate plays the roll sound while counting.
 */
using System;
using UnityEngine;

public class ResultOverViewPanel_ExpOption : UIComponent
{
    public Transform mainJoint;
    public tk2dSprite backgroundSprite;
    public tk2dSprite panelSprite;
    Label titleLabel;
    Label valueLabel;

    int expGain;
    GameLevel levelFrom;
    GameLevel levelTo;

    bool isRolling;

    float currentInterval = 0;
    float interval = 0.065f;

    public int drawOrder
    {
        set
        {
            this.spritesDrawOrder = value;
            titleLabel.drawOrder = value + 20;
            valueLabel.drawOrder = value + 20;
        }
    }

    public float alpha
    {
        set
        {
            this.spritesAlpha = value;
            titleLabel.alpha = value;
            valueLabel.alpha = value;
        }
    }

    public void Setup(int expFrom, int expTo)
    {
        // The gain is the difference of the totals, while each level comes from its absolute
        // total. From 1200 to 1500 the gain is 300.
        this.expGain = expTo - expFrom;

        this.levelFrom = new GameLevel(expFrom);
        this.levelTo = new GameLevel(expTo);

        titleLabel = AddLabel(mainJoint)
            .SetTextAnchor(TextAnchor.MiddleCenter)
            .SetColor(new Color(1, 1, 1))
            .SetBold(true)
            .SetBorder(true)
            .SetSize(8.5f)
            .Commit();
        titleLabel.localY = -40;

        valueLabel = AddLabel(mainJoint)
            .SetTextAnchor(TextAnchor.MiddleCenter)
            .SetColor(new Color(1, 1, 1))
            .SetBold(true)
            .SetBorder(true)
            .SetSize(13.5f)
            .Commit();
        valueLabel.localY = 10;

        ValueChange(0);
        OnWalkInOut(0);
    }

    public void Init(Action onComplete)
    {
        // Four cases: already at max level (no animation), same level (count up), higher level
        // (count up, then show the new level), otherwise (call back at once).
        if (levelFrom.isMaxLevel)
        {
            onComplete();
        }
        else if (levelFrom.level == levelTo.level)
        {
            isRolling = true;

            Common.iTweenChange(gameObject, 0.5f,
                (offset) =>
                {
                    // With a gain of 300 at offset 0.5, the label reads "+150".
                    ValueChange(Mathf.RoundToInt(Mathf.Lerp(0, expGain, offset)));
                },
                () =>
                {
                    isRolling = false;
                    ValueChange(expGain);
                    Common.RunDelayAction(onComplete, 0.5f);
                });
        }
        else if (levelFrom.level < levelTo.level)
        {
            isRolling = true;

            Common.iTweenChange(gameObject, 0.5f,
                (offset) =>
                {
                    ValueChange(Mathf.RoundToInt(Mathf.Lerp(0, expGain, offset)));
                },
                () =>
                {
                    isRolling = false;
                    // After the count and a 0.5 s pause, the value label becomes the new level at
                    // size 20, the title changes and moves down to -50, and onComplete follows 1.5
                    // s later.
                    Common.RunDelayAction(() =>
                    {
                        AudioManager.sfx.Play(SfxIds.UI_LEVEL_UP);
                        valueLabel.SetText(levelTo.level + string.Empty).SetSize(20f).Commit();
                        titleLabel.SetText("@keyword.player.level").Commit();
                        titleLabel.localY = -50;

                        Common.RunDelayAction(onComplete, 1.5f);
                    }, 0.5f);
                });
        }
        else
        {
            onComplete();
        }
    }

    public override void OnWalkInOut(float offset)
    {
        mainJoint.localPosition = new Vector3(0, Easing.EaseOutBack(-100, 0, offset), 0);
        alpha = offset;

        base.OnWalkInOut(offset);
    }

    void ValueChange(int value)
    {
        // The max-level test uses levelFrom, so the tile shows "MAX!" whatever value is passed.
        if (levelFrom.isMaxLevel)
        {
            valueLabel.SetText("MAX!").Commit();
            titleLabel.SetText("@keyword.player.level").Commit();
        }
        else
        {
            string text = Common.NumberText(value);

            if (value >= 0)
            {
                text = "+" + text;
            }

            valueLabel.SetText(text).Commit();
            titleLabel.SetText("@keyword.player.exp.short").Commit();
        }
    }

    private void FixedUpdate()
    {
        // Same roll-sound beat as the other tiles: a sound every interval, only while counting.
        if (currentInterval > interval)
        {
            currentInterval = 0;

            if (isRolling)
            {
                AudioManager.sfx.Play(SfxIds.UI_ROLL);
            }
        }
        currentInterval += Time.deltaTime;
    }
}
