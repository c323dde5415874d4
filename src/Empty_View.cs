/*
 * Runs the action stored in its view data under SWITCH_ACTION_KEY once walked in; no action,
 * nothing happens.
 */
using UnityEngine;

public class Empty_View : View {

	public const string SWITCH_ACTION_KEY = "SWITCH_ACTION_KEY";

	protected override ViewIndex _GetViewIndex () {
		return ViewIndex.EMPTY;
	}

	public override void OnWalkedIn() {
		base.OnWalkedIn();

		System.Action leaveAction = _viewData.GetParam<System.Action>(SWITCH_ACTION_KEY);
		if (leaveAction != null) {
			leaveAction();
		}
	}

}
