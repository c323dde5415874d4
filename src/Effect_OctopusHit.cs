/*
 * Plays the splash sound and the particle system for the given lifetime, then destroys itself 3 s
 * after that lifetime ends. Expire only speeds particle playback fivefold.
 */
using UnityEngine;

public class Effect_OctopusHit : MonoBehaviour 
{
	public ParticleSystem mainPs;

	/// <summary>
	/// float.MaxValue keeps the object alive until Fire sets a real duration.
	/// </summary>
	private float duration = float.MaxValue;

	public void Fire(Data.Player player, float lifeTime)
	{
        player.playerControl.PlayAudio(SfxIds.ITEM_OCTOPUS_SPLASH);

		mainPs.startLifetime = lifeTime;

		duration = lifeTime + 3.0f;

		mainPs.Play ();
	}

	void FixedUpdate()
	{
		duration -= Time.deltaTime;

		if (duration <= 0f)
		{
			DestroyObject(gameObject);
		}
	}

	public void Expire()
	{
		mainPs.playbackSpeed = 5.0f;
	}
}
