/*
 * Lingering cloud dropped by the Kapu skill. Setup stores the dropping player, plays a sound and
 * spawns the particle effect, then schedules the trap's own removal 2 seconds later. While it
 * lives, every other player staying in its trigger is passed to StayInKapuSlow.
 */
using UnityEngine;

public class KapuSlowTrap : iMono
{
    public Data.Player          owner;

    private ParticleSystem      ps;

	public void Setup(Data.Player owner)
	{
		this.owner  = owner;

        this.owner.playerControl.PlayAudio(SfxIds.SKILL_KAPU_CLOUD);

		ps          = GameEffects.LoadEffect<ParticleSystem>(GameEffects.instance.skill_Kapu_Trap, this.transform, false);

		Common.RunDelayAction(delegate ()
		{
			// Unity's overloaded null check is true for a destroyed object, so the delayed action
			// does nothing if the trap is already gone.
			if (gameObject == null)
				return;

            ps.Stop();

            DestroyObject(gameObject);
		}, 2f);
	}

    public void OnTriggerStay(Collider collider)
    {
        // Triggers before Setup are ignored.
        if(owner == null)
        {
            return;
        }

        PlayerPhysicsControl    other   = collider.GetComponent<PlayerPhysicsControl>();

        // Players are compared by searchKey, so the player who dropped the trap is never slowed by
        // it.
        if (other != null && other.playerControl.player.searchKey != owner.searchKey)
        {
            other.playerControl.StayInKapuSlow(this);
        }
    }
}
