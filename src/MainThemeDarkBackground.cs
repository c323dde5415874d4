/*
 * Background with nothing to animate: walk-in and walk-out run empty 1 s and 0.3 s tweens and pass
 * their completion callbacks through.
 */
using UnityEngine;

public class MainThemeDarkBackground : BackgroundTemplate {

	public override void OnSetup () {}

	public override void OnWalkIn (System.Action onWalkInCompleted) {
		Common.iTweenChange(gameObject, 1f, offset => {
		}, onWalkInCompleted);
	}
	
	public override void OnWalkOut (System.Action onWalkOutCompleted) {
		Common.iTweenChange(gameObject, 0.3f, offset => {
		}, onWalkOutCompleted);
	}
	
}
