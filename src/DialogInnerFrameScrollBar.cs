/*
 * Sizes and positions a sliced-sprite scroll thumb inside a dialog's inner frame.
 */
using UnityEngine;

public class DialogInnerFrameScrollBar : ScrollBar {
	public tk2dSlicedSprite sprite;
	public float canvasSize = 1f;
	float minSize = 40;

	/// <summary>
	/// Example with canvasSize 344: size 0.05 gives 17, raised to 40 and then doubled to 80; offset
	/// 1 gives -344, clamped to -304.
	/// </summary>
	public override void OnUpdate (float offset, float size) {
		float s = (int)(size * canvasSize);
		float o = (int)(-(canvasSize * offset));

		s = Mathf.Max(s,minSize) * 2;
		o = Mathf.Max(-canvasSize+minSize, o);

		sprite.dimensions = new Vector2(sprite.dimensions.x, s);
		sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x, o, sprite.transform.localPosition.z);
	}

	public override void Setup (float canvasSize) {
		this.canvasSize = canvasSize;
	}
}
