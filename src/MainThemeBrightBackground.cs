/*
 * Background that fades a ground strip in on walk-in and out on walk-out, and can dim or restore
 * its main sprite's color on request.
 */
using UnityEngine;

public class MainThemeBrightBackground : BackgroundTemplate {

	public tk2dSlicedSprite backgroundSprite;
	public tk2dSprite	groundSprite;
	/// <summary>
	/// Light grey base; SetBrightness scales its RGB, so 0.8 gives about 0.75 per channel (238/255
	/// × 0.8).
	/// </summary>
	private Color		bgColor		= new Color32(0xEE, 0xEE, 0xEE, 0xFF);
	private Color		boxesColor	= new Color(0.47f, 0.35f, 0.2f, 0.2f);
	private Color		groundColor	= new Color(0.47f, 0.35f, 0.2f, 0.2f);
	
	public override void OnSetup () {
		// The ground sits 150 below centre, lowered by half the camera's extended height, and
		// starts fully transparent.
		groundSprite.transform.localPosition	= new Vector3(0, -150f - (Game.GetActivityCamera().extendedHeight / 2), 0);	// Position
		groundSprite.color						= new Color(groundColor.r, groundColor.g, groundColor.b, 0);
	}

	public override void OnWalkIn (System.Action onWalkInCompleted) {
		// Ground alpha is groundColor.a (0.2) times the tween offset over 1 s; walk-out uses 1 -
		// offset over 0.3 s.
		Common.iTweenChange(gameObject, 1f, offset => {
			groundSprite.color	= new Color(groundColor.r, groundColor.g, groundColor.b, (groundColor.a * offset));
		}, onWalkInCompleted);
	}
	
	public override void OnWalkOut (System.Action onWalkOutCompleted) {
		Common.iTweenChange(gameObject, 0.3f, offset => {
			groundSprite.color	= new Color(groundColor.r, groundColor.g, groundColor.b, (groundColor.a * (1f - offset)));
		}, onWalkOutCompleted);
	}

	/// <summary>
	/// Stops any running tween on the sprite first, then over 0.3 s tweens a brightness factor to
	/// 0.8 when darkening or to 1 otherwise. Each update multiplies bgColor's RGB by that factor
	/// and keeps alpha at 1.
	/// </summary>
	public void SetBrightness (bool darken) {
		float currentColor = backgroundSprite.color.r;
		iTween.Stop(backgroundSprite.gameObject);
		
		if(darken)
			iTween.ValueTo(backgroundSprite.gameObject,
			               iTween.Hash(
				"time", 0.3f,
				"from", currentColor,
				"to", 0.8f,
				"onupdate", (System.Action<object>)(newVal =>
			{
				float newColor = (float)newVal;
				backgroundSprite.color = new Color(bgColor.r * newColor, bgColor.g * newColor, bgColor.b * newColor, 1);
			})));
		else
			iTween.ValueTo(backgroundSprite.gameObject,
			               iTween.Hash(
				"time", 0.3f,
				"from", currentColor,
				"to", 1f,
				"onupdate", (System.Action<object>)(newVal =>
			{
				float newColor = (float)newVal;
				backgroundSprite.color = new Color(bgColor.r * newColor, bgColor.g * newColor, bgColor.b * newColor, 1);
			})));
	}

}
