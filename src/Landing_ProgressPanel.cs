/*
 * Progress bar for the landing flow: a full-width background strip, a foreground whose width and
 * color follow the current value, and a caption above. Setup must run first, because it sizes the
 * bar and creates the label that the alpha setter and Refresh write to. Refresh animates toward a
 * target and then reports completion. The walk-in and walk-out hooks slide and fade the whole bar
 * through the alpha property.
 */
using System;
using UnityEngine;

public class Landing_ProgressPanel : UIComponent
{
    /// <summary>
    /// The alpha property multiplies this 0.5 alpha, so at full visibility the caption is still
    /// half transparent.
    /// </summary>
    Color textColor = new Color(0f, 0f, 0f, 0.5f);
    /// <summary>
    /// Foreground color runs from orange at 0 to yellow at 1; see GetProgressForegroundColor.
    /// </summary>
    Color _progressForegroundFromColor = new Color(1f, 0.5f, 0.15f);
    Color _progressForegroundToColor = new Color(1f, 0.85f, 0f);
    Color progressBackgroundColor = new Color(0.176f, 0.137f, 0.117f);

    public Transform progressBarJoint_T;
    public Transform descriptionLabelContainer_T;
    private Label descriptionLabel;

    private float _alpha;
    public float alpha
    {
        get
        {
            return _alpha;
        }
        set
        {
            // Recolors every part at the given alpha; the foreground keeps the gradient color for
            // the current value.
            _alpha = value;
            var c = GetProgressForegroundColor(current);
            progressForegroundSprite.color = new Color(c.r, c.g, c.b, value);
            progressBackgroundSprite.color = new Color(progressBackgroundColor.r, progressBackgroundColor.g, progressBackgroundColor.b, value);
            descriptionLabel.SetColor(textColor * new Color(1f, 1f, 1f, value)).Commit();
        }
    }

    private float progressWidth;
    private float progressHeight;

    public tk2dSlicedSprite progressBackgroundSprite;
    public tk2dSlicedSprite progressForegroundSprite;

    // progress foreground color is changed by current value
    private Color GetProgressForegroundColor(float progress)
    {
        // Clamped so the starting value of -0.01 reads as 0. For 0.5 the result is (1, 0.675,
        // 0.075).
        progress = Mathf.Clamp(progress, 0f, 1f);
        return Color.Lerp(_progressForegroundFromColor, _progressForegroundToColor, progress);
    }

    // setup layout
    public void Setup()
    {
        // The bar spans the canvas width and is 2% of the canvas height tall, e.g. 21.6 for a
        // 1080-high canvas.
        progressWidth = Game.GetActivityCamera().canvasResolution.x;
        progressHeight = Game.GetActivityCamera().canvasResolution.y * .02f;

        progressBackgroundSprite.dimensions = new Vector2(progressWidth, progressHeight);

        descriptionLabel = AddLabel(descriptionLabelContainer_T);
        descriptionLabel
            .SetTextAnchor(TextAnchor.LowerCenter)
            .SetSize(5.5f)
            .SetColor(textColor)
            .SetDrawOrder(10, DrawLayerIds.DEFAULT);

        // The caption sits 10 above the bar and is centered along its width.
        descriptionLabel.localY = progressHeight + 10f;
        descriptionLabel.localX = progressWidth / 2f;

        // current starts at -0.01, so this Refresh(0) counts as a change and runs the tween,
        // sizing the foreground to zero width.
        Refresh(0f, string.Empty);

        // Puts the bar one bar-width off to the left and makes it transparent until walk-in.
        OnWalkIn(0f);
    }
    /// <summary>
    /// 重新過波整個進度條
    /// </summary>
    /// <param name="progress">要走到的位置</param>
    /// <param name="description">step的文字</param>
    /// <param name="onComplete">complete的callback</param>
    /// <param name="delayComplete">complete的delay時間</param>
    public void Refresh(float progress, string description, Action onComplete = null, float delayComplete = 0f)
    {
        descriptionLabel.SetText(description).Commit();

        // A call that targets the current value only changes the caption and calls back, after the
        // delay if any. GameInit_LoadDatabase repeating 0.05 takes this path.
        progress = Mathf.Clamp(progress, 0f, 1f);
        if (progress != current)
        {
            // Cuts short any tween still running on this object so two fills don't fight. current
            // takes the target now, so the next call compares against it even mid-animation.
            iTween.Stop(gameObject);

            var start = this.current;
            var end = progress;
            this.current = progress;

            Common.iTweenChange(gameObject, 0.4f, (offset) => {
                // Each frame eases from start to end over 0.4, setting the width as that fraction
                // of full width and the color from the gradient.
                var value = Easing.EaseOutCubic(start, end, offset);
                progressForegroundSprite.dimensions = new Vector2(progressWidth * value, progressHeight);
                progressForegroundSprite.color = GetProgressForegroundColor(value);
            }, () => {
                if (onComplete != null)
                {
                    if (delayComplete > 0f)
                    {
                        Common.RunDelayAction(onComplete, delayComplete);
                    }
                    else
                    {
                        onComplete();
                    }
                }
            });
        }
        else
        {
            if (onComplete != null)
            {
                if (delayComplete > 0f)
                {
                    Common.RunDelayAction(onComplete, delayComplete);
                }
                else
                {
                    onComplete();
                }
            }
        }
    }

    public override void OnWalkIn(float offset)
    {
        // Slides the bar in from one bar-width to the left and fades all parts in with the same
        // offset.
        progressBarJoint_T.transform.localPosition = new Vector3(Easing.EaseOutCubic(-progressWidth, 0f, offset), 0f, 0f);
        alpha = offset;
        base.OnWalkIn(offset);
    }

    public override void OnWalkOut(float offset)
    {
        // Walk-out only fades; the bar does not slide back.
        alpha = 1f - offset;
        base.OnWalkOut(offset);
    }

    /// <summary>
    /// Below 0 so the first Refresh, even to 0, counts as a change.
    /// </summary>
    float current = -0.01f;
}
