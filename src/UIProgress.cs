/*
 * Horizontal progress bar made of three sliced sprites: a border, a darkened background and a
 * fill. Create loads it from the pool, applies colour, size, draw order and full alpha, and then
 * Setup sizes the sprites and empties the bar. Refresh moves the fill to a new fraction, either at
 * once or over a 0.3 second linear tween.
 */
using UnityEngine;

public class UIProgress : UIComponent
{
    private Vector2 size;
    public tk2dSlicedSprite borderSprite;
    public tk2dSlicedSprite backgroundSprite;
    public tk2dSlicedSprite progressSprite;
    float currentProgress = 0f;

    float _alpha = 1.0f;

    UnityEngine.Color _color = new UnityEngine.Color(1, 1, 1, 1);

    public static UIProgress Create(Transform parentTransform, Vector2 size, UnityEngine.Color color, int drawOrder = 0)
    {
        UIProgress uiProgress = UIComponentPool.Load<UIProgress>(PrefabID.UIProgress_Prefab, parentTransform);
        uiProgress.color = color;
        uiProgress.size = size;
        uiProgress.drawOrder = drawOrder;
        uiProgress.alpha = 1f;

        uiProgress.Setup();
        return uiProgress;
    }

    /// <summary>
    /// Stacks the sprites above value: border at +1, background at +2 and fill at +3, so the fill
    /// sorts above the background.
    /// </summary>
    public int drawOrder
    {
        set
        {
            borderSprite.SortingOrder = value + 1;
            backgroundSprite.SortingOrder = value + 2;
            progressSprite.SortingOrder = value + 3;
        }
    }

    public float alpha
    { 
        get
        {
            return _alpha;
        }

        // Each sprite colour is the tint times a per-sprite factor times (1,1,1,alpha). The 0.2
        // factor makes the background one fifth as bright as the tint.
        set
        {
            _alpha = value;
            borderSprite.color = color * new UnityEngine.Color(1, 1, 1, 1f) * new UnityEngine.Color(1, 1, 1, value);
            backgroundSprite.color = color * new UnityEngine.Color(0.2f, 0.2f, 0.2f, 1f) * new UnityEngine.Color(1, 1, 1, value);
            progressSprite.color = color * new UnityEngine.Color(1, 1, 1, 1f) * new UnityEngine.Color(1, 1, 1, value);
        }
    }

    public UnityEngine.Color color
    { 
        get
        {
            return _color;
        }

        // Uses the same formula with the stored alpha, so colour and alpha can be set in either
        // order.
        set
        {
            _color = value;
            borderSprite.color = value * new UnityEngine.Color(1, 1, 1, 1f) * new UnityEngine.Color(1, 1, 1, alpha);
            backgroundSprite.color = value * new UnityEngine.Color(0.2f, 0.2f, 0.2f, 1f) * new UnityEngine.Color(1, 1, 1, alpha);
            progressSprite.color = value * new UnityEngine.Color(1, 1, 1, 1f) * new UnityEngine.Color(1, 1, 1, alpha);
        }
    }

    private void Setup()
    {
        backgroundSprite.dimensions = size;
        // The border is 10 units larger than the bar in each dimension.
        borderSprite.dimensions = new Vector2(size.x + 10, size.y + 10);
        Refresh(0, true);
    }

    public void Refresh(float progress, bool instant = false)
    {
        // Stops any running fill tween first, so an older animation cannot overwrite the new
        // target.
        iTween.Stop(progressSprite.gameObject);
        if (instant)
        {
            SetProgress(progress);
        }
        else
        {

            // The tween starts from the last value shown, which may be partway through an earlier
            // animation.
            float fromVal = currentProgress;
            float toVal = progress;
            Common.iTweenChange(progressSprite.gameObject, 0.3f, (float offset) =>
            {
                SetProgress(Easing.Linear(fromVal, toVal, offset));

            }, null);
        }
    }

    private void SetProgress(float progress)
    {
        currentProgress = progress;
        // A zero fill hides the renderer instead of sizing it to zero. Otherwise the width is
        // clamped between 1 and the full width: 0.5 on a 200-wide bar gives 100, and 1.5 gives
        // 200.
        if (progress == 0)
        {
            progressSprite.GetComponent<Renderer>().enabled = false;
        }
        else
        {
            progressSprite.GetComponent<Renderer>().enabled = true;
            progressSprite.dimensions = new Vector2(Mathf.Clamp(size.x * progress, 1f, size.x), size.y);
        }
    }
}
