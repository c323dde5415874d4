/*
 * One step of a groundy sequence: either a translated text script or a light-box rectangle with no
 * script, optionally given a screen position. lightBoxBorder converts the rectangle into distances
 * from each canvas edge.
 */
using UnityEngine;

public class GroundyScript {
	public string script = string.Empty;
	public GroundyPosition groundyPosition = GroundyPosition.BOTTOM;
	public Vector2 lightBoxPosition = Vector2.zero;
	public Vector2 lightBoxSize = Vector2.zero;

	public GroundyScript(Vector2 position, Vector2 size) {
		this.lightBoxPosition = position;
		this.lightBoxSize = size;
	}

	public GroundyScript(string script, params object[] args) {
		this.script = Translate.T(script, args);
	}

	/// <summary>
	/// True only for light-box steps built without script text.
	/// </summary>
	public bool isButton { get { return string.IsNullOrEmpty(script); } }

	/// <summary>
	/// Example: canvas 1000×600, position (100,50), size (200,100) gives top 50, bottom 450, left
	/// 100 and right 700; a step with no light box gets 0.1 on every side.
	/// </summary>
	public IBorder lightBoxBorder { get {
		if(!isShownLightBox)
			return new IBorder(0.1f);

		var top = lightBoxPosition.y;
		var bottom = canvasHeight - lightBoxPosition.y - lightBoxSize.y;
		var left = lightBoxPosition.x;
		var right = canvasWidth - lightBoxPosition.x - lightBoxSize.x;

		return new IBorder(top, bottom, left, right);
	}}

	/// <summary>
	/// Both vectors must be non-zero, so a box placed exactly at (0,0) counts as not shown.
	/// </summary>
	public bool isShownLightBox { get { return lightBoxSize != Vector2.zero && lightBoxPosition != Vector2.zero; }}

	public enum GroundyPosition {
		TOP,
		MIDDLE,
		BOTTOM
	}

	public GroundyScript SetLightBox(Vector2 position, Vector2 size) {
		this.lightBoxPosition = position;
		this.lightBoxSize = size;
		return this;
	}

	public GroundyScript SetGroundyPosition(GroundyPosition position) {
		this.groundyPosition = position;
		return this;
	}

	float canvasHeight { get { return Game.GetActivityCamera().canvasResolution.y; } }
	float canvasWidth { get { return Game.GetActivityCamera().canvasResolution.x; } }
}
