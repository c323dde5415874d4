/*
 * Sizes a stage's orthographic camera from values prepared by iCamera.Setup. Dividing the screen
 * size by ratio gives design units, and half that height becomes the orthographic size. When the
 * screen's shape differs from the design and the converted size exceeds the safe resolution on the
 * extended axis, the viewport is cut to a centred band covering only the safe part.
 * canvasResolution, extendedBorder and touchInputRect then describe the visible area.
 */
using UnityEngine;

public class StageCamera : iCamera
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
        // The full viewport is restored first so that an earlier band does not persist when the
        // current shape no longer needs one.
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
                // Example: a calculated height of 2400 against a safe height of 2000 gives 0.8333,
                // an orthographic size of 1000 and a viewport spanning y 0.0833 to 0.9167.
                extendedNormalizedRange = safeResolution.y / calculatedResoultion.y;
                gameObject.GetComponent<Camera>().orthographicSize = safeResolution.y / 2;
                gameObject.GetComponent<Camera>().rect = new Rect(0, (1 - extendedNormalizedRange) / 2,
                                                                  1, extendedNormalizedRange);
            }
        }

        canvasResolution = new Vector2(Mathf.Min(safeResolution.x, calculatedResoultion.x),
                                       Mathf.Min(safeResolution.y, calculatedResoultion.y));
        extendedBorder = new Vector2(calculatedResoultion.x - canvasResolution.x,
                                     calculatedResoultion.y - canvasResolution.y);
        touchInputRect = new Rect((extendedBorder.x / 2) * ratio,
                                  (extendedBorder.y / 2) * ratio,
                                  canvasResolution.x * ratio, canvasResolution.y * ratio);
    }
}
