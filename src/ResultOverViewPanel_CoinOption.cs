/*
 * One tile of the result summary, showing coins earned. Setup creates the title and value labels,
 * shows "+0" and hides the tile. Init counts from 0 up to the gain over 0.5 s, then waits 0.5 s
 * before calling onComplete. FixedUpdate plays a roll sound on a fixed beat while counting runs.
 * The drawOrder and alpha setters use the labels, so Setup must run first.
 */
using System;
using UnityEngine;

public class ResultOverViewPanel_CoinOption : UIComponent {
    public Transform mainJoint;
    Label titleLabel;
    Label valueLabel;

    int coinsGain;
    bool isRolling;

    float currentInterval = 0;
    /// <summary>
    /// Seconds between roll sounds while counting.
    /// </summary>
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


    public void Setup(int coinsGain)
    {
        this.coinsGain = coinsGain;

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
            .SetSize(15)
            .Commit();
        valueLabel.localY = 10;

        ValueChange(0);
        OnWalkInOut(0);
    }

    public void Init(Action onComplete)
    {
        // A gain of zero or less skips the animation and calls back at once, leaving "+0" on
        // screen.
        if (coinsGain <= 0)
        {
            onComplete();
        }
        else
        {
            isRolling = true;

            Common.iTweenChange(gameObject, 0.5f,
                   (offset) =>
                   {
                       // For a gain of 250 at offset 0.4, Lerp gives 100 and the label reads
                       // "+100".
                       ValueChange(Mathf.RoundToInt(Mathf.Lerp(0, coinsGain, offset)));
                   },
                   () =>
                   {
                       isRolling = false;
                       // Writes the exact gain once the tween ends, so the final text does not
                       // depend on the last offset the tween reported.
                       ValueChange(coinsGain);
                       Common.RunDelayAction(onComplete, 0.5f);
                   });
        }
    }



    public override void OnWalkInOut(float offset)
    {
        // Slides up from -100 to 0 using EaseOutBack, which overshoots before settling, while
        // fading in with the same offset.
        mainJoint.localPosition = new Vector3(0, Easing.EaseOutBack(-100, 0, offset), 0);
        alpha = offset;

        base.OnWalkInOut(offset);
    }

    void ValueChange(int value)
    {
        string text = Common.NumberText(value);

        // Zero and positive values get a leading "+". Negative values keep whatever NumberText
        // produces.
        if (value >= 0)
        {
            text = "+" + text;
        }

        valueLabel.SetText(text).Commit();
        titleLabel.SetText("@keyword.coins").Commit();
    }

    private void FixedUpdate()
    {
        // The timer runs all the time, but the sound plays only while isRolling is set. The test
        // is strictly greater than the interval.
        if(currentInterval > interval)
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
