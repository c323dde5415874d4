/*
 * Backgrounds implement setup, plus walk-in and walk-out that call their callback when done.
 */
using UnityEngine;

public abstract class BackgroundTemplate : iMono 
{
    public abstract void OnSetup();
	public abstract void OnWalkIn(System.Action onWalkInCompleted);
	public abstract void OnWalkOut(System.Action onWalkOutCompleted);
}
