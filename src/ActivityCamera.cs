/*
 * Fits an orthographic camera to the screen. OnCameraSetup divides the screen size by ratio and
 * decides which axis has extra room. When that room is larger than the safe size, it shrinks the
 * viewport to a centred band. It then records the usable canvas size, the leftover border and the
 * matching touch area in screen units, which the read-only properties expose.
 */
using UnityEngine;

public class ActivityCamera : iCamera {

	public enum ExtendType {
		NONE,
		HORIZONTAL,
		VERTICAL
	}

	public Vector2 canvasResolution {get; private set; }

	public ExtendType extendType;

	public float extendedNormalizedRange;

	public Vector2 extendedBorder {get; private set; }
	public Rect touchInputRect {get; private set; }

	/// <summary>
	/// Measured against fixedResolution, while extendedWidthRatio below divides by safeResolution
	/// instead.
	/// </summary>
	public float extendedWidth { get { return canvasResolution.x - fixedResolution.x; } }
	public float extendedHeight { get { return canvasResolution.y - fixedResolution.y; } }

	public float extendedWidthRatio { get { return canvasResolution.x / safeResolution.x; } }

	protected override void OnCameraSetup(){

		calculatedResoultion = new Vector2(screenResolution.x / ratio, screenResolution.y / ratio);
		GetComponent<Camera>().orthographicSize = (calculatedResoultion.y/2);
		GetComponent<Camera>().rect = new Rect(0,0,1,1);

		if (screenRatio == fixedRatio){
			//尺寸一模一樣，所以不會有空間額外要補
			extendType = ExtendType.NONE;
		} else if (screenRatio < fixedRatio){
			//水平要補
			extendType = ExtendType.HORIZONTAL;
			// Example: a calculated width of 1600 against a safe width of 1280 gives a range of
			// 0.8, so the viewport starts at x 0.1 with width 0.8, leaving equal bars on both
			// sides.
			if (calculatedResoultion.x > safeResolution.x){
				extendedNormalizedRange = safeResolution.x / calculatedResoultion.x;
				GetComponent<Camera>().rect = new Rect( (1 - extendedNormalizedRange) / 2, 0, extendedNormalizedRange, 1);
			}
		} else {
			//垂直要補
			extendType = ExtendType.VERTICAL;
			if (calculatedResoultion.y > safeResolution.y){
				extendedNormalizedRange = safeResolution.y / calculatedResoultion.y;
				// Only the vertical branch resets the orthographic size, so the visible height
				// becomes the safe height and not the calculated one.
				GetComponent<Camera>().orthographicSize = (safeResolution.y/2);
				GetComponent<Camera>().rect = new Rect( 0, (1 - extendedNormalizedRange) / 2, 1, extendedNormalizedRange);
			}
		}

		// Each axis is capped at the safe size, so with no extension the canvas equals the
		// calculated resolution and the border is zero.
		canvasResolution = new Vector2(Mathf.Min(safeResolution.x, calculatedResoultion.x), Mathf.Min(safeResolution.y, calculatedResoultion.y));
		extendedBorder = new Vector2(calculatedResoultion.x - canvasResolution.x, calculatedResoultion.y - canvasResolution.y);
		// Half of the border gives the offset, and multiplying by ratio converts back to screen
		// units; a horizontal border of 320 starts the touch area at 160*ratio.
		touchInputRect = new Rect(extendedBorder.x/2*ratio, extendedBorder.y/2*ratio, canvasResolution.x*ratio, canvasResolution.y*ratio);

	}

	/// <summary>
	/// Returns null when no component named Blur exists or when it is not a MonoBehaviour, because
	/// of the as cast.
	/// </summary>
	public MonoBehaviour blur { get { return GetComponent("Blur") as MonoBehaviour ; } }


}
