/*
 * Background whose single sprite starts transparent after setup, then fades in over 1 s on walk-in
 * and out over 1 s on walk-out. Alpha is the tween offset going in and 1 - offset going out.
 */
using UnityEngine;

public class Theme02Background : BackgroundTemplate {

	public tk2dSprite backgroundSprite;

	public override void OnSetup () {
		backgroundSprite.color = new Color(1f, 1f, 1f, 0f);
	}

	public override void OnWalkIn (System.Action onWalkInCompleted) {
		Common.iTweenChange(gameObject, 1f, offset => {
			backgroundSprite.color = new Color(1f, 1f, 1f, offset);
		}, onWalkInCompleted);
	}
	
	public override void OnWalkOut (System.Action onWalkOutCompleted) {
		Common.iTweenChange(gameObject, 1f, offset => {
			backgroundSprite.color = new Color(1f, 1f, 1f, 1f-offset);
		}, onWalkOutCompleted);
	}
}
