/*
 * Passes each player entering the trigger to FinalMissile_GI.OnHitPlayer, which ignores them until
 * the missile has exploded.
 */
using UnityEngine;

public class FinalMissile_Detection : iMono
{
	public FinalMissile_GI gi;

	void OnTriggerEnter(Collider otherCollider)
	{
		PlayerPhysicsControl otherPPC = otherCollider.GetComponent<PlayerPhysicsControl> ();
		
		if (otherPPC != null)
		{
			gi.OnHitPlayer(otherPPC.playerControl.player);
		}
	}
}
