/*
 * Forwards players inside the flame trigger, on entry and on every stay, to
 * FireSpitter_GI.CheckOnHit, which reports each player only once.
 */
using UnityEngine;

public class FireSpitter_Detection : iMono 
{
	public FireSpitter_GI gi;

	void OnTriggerEnter(Collider otherCollider)
	{
		PlayerPhysicsControl temp = otherCollider.GetComponent<PlayerPhysicsControl> ();
		
		if (temp != null)
		{
			gi.CheckOnHit(temp.playerControl.player);
		}
	}

	void OnTriggerStay(Collider otherCollider)
	{
		PlayerPhysicsControl temp = otherCollider.GetComponent<PlayerPhysicsControl> ();
		
		if (temp != null)
		{
			gi.CheckOnHit(temp.playerControl.player);
		}
	}
}
