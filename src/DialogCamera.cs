/*
 * Fits a dialog's orthographic camera to the screen, using the ratio and aspect values that
 * iCamera.Setup has just computed. The screen is converted to design units, and half its height
 * becomes the orthographic size. If the screen's shape differs from the fixed design and the
 * converted size exceeds the safe area, the viewport shrinks to a centred band. The leftover
 * becomes a border, and the canvas size, border and touch rectangle in pixels are published.
 */
using UnityEngine;

public class DialogCamera : iCamera
{
    public enum ExtendType { NONE, HORIZONTAL, VERTICAL }
    public ExtendType extendType = ExtendType.NONE;
    public float extendedNormalizedRange = 0;

    public Vector2 canvasResolution { get; private set; }
    public Vector2 extendedBorder { get; private set; }
    public Rect touchInputRect { get; private set; }

    protected override void OnCameraSetup()
    {
        calculatedResoultion = new Vector2(screenResolution.x / ratio,
                                           screenResolution.y / ratio);
        gameObject.GetComponent<Camera>().orthographicSize = calculatedResoultion.y / 2;
        gameObject.GetComponent<Camera>().rect = new Rect(0, 0, 1, 1);
        if (screenRatio == fixedRatio)
        {
            extendType = ExtendType.NONE;
        }
        else if (screenRatio < fixedRatio)
        {
            extendType = ExtendType.HORIZONTAL;
            if (calculatedResoultion.x > safeResolution.x)
            {
                // Example: a calculated width of 2400 against a safe width of 2000 gives 0.8333,
                // so the viewport is 83% wide and starts at x 0.0833.
                extendedNormalizedRange = safeResolution.x / calculatedResoultion.x;
                gameObject.GetComponent<Camera>().rect = new Rect((1f - extendedNormalizedRange) / 2, 0,
                                                                  extendedNormalizedRange, 1);
            }
        }
        else
        {
            extendType = ExtendType.VERTICAL;
            if (calculatedResoultion.y > safeResolution.y)
            {
                extendedNormalizedRange = safeResolution.y / calculatedResoultion.y;
                gameObject.GetComponent<Camera>().orthographicSize = safeResolution.y / 2;
                gameObject.GetComponent<Camera>().rect = new Rect(0, (1 - extendedNormalizedRange) / 2,
                                                                  1, extendedNormalizedRange);
            }
        }

        // Example: calculated 2400x1080, safe 2000x1080 and ratio 0.5 give a 400-unit border and a
        // touch rectangle starting 100 px in and 1000 px wide.
        canvasResolution = new Vector2(Mathf.Min(safeResolution.x, calculatedResoultion.x),
                                       Mathf.Min(safeResolution.y, calculatedResoultion.y));
        extendedBorder = new Vector2(calculatedResoultion.x - canvasResolution.x,
                                     calculatedResoultion.y - canvasResolution.y);
        touchInputRect = new Rect((extendedBorder.x / 2) * ratio,
                                  (extendedBorder.y / 2) * ratio,
                                  canvasResolution.x * ratio, canvasResolution.y * ratio);
    }
}
