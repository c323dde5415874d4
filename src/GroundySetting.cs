/*
 * Ordered list of groundy steps plus a completion action, built through chained calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GroundySetting {
	public List<GroundyScript> scripts = new List<GroundyScript>();
	public Action completeAction = ()=> {};
	public bool noMask = false;

	public GroundySetting AddScript(GroundyScript groundyScript) {
		scripts.Add(groundyScript);
		return this;
	}

	public GroundySetting AddScript(string scriptOnly, params object[] args) {
		var groundyScript = new GroundyScript(scriptOnly, args);
		// Text steps inherit the previous step's position, so a run keeps one placement; the first
		// step keeps BOTTOM.
		if(scripts.Count > 0) {
			groundyScript.groundyPosition = scripts[scripts.Count - 1].groundyPosition;
		}
		scripts.Add(groundyScript);
		return this;
	}

	public GroundySetting SetCompleteAction(Action onComplete) {
		this.completeAction = onComplete;
		return this;
	}
}
