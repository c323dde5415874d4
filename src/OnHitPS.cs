using UnityEngine;

public class OnHitPS : MonoBehaviour 
{
	public SfxIds soundIds;

	private float spwanTime;

	public float destroyAfter = 5.0f;

	/// <summary>
	/// SfxIds.NONE means the effect plays no sound on spawn.
	/// </summary>
	void Start()
	{
		if (soundIds != SfxIds.NONE)
		{
			AudioManager.sfx.Play(soundIds);
		}
	}

	void FixedUpdate()
	{
		// Destruction happens on the first fixed step after destroyAfter seconds, 5 by default.
		spwanTime+=Time.deltaTime;

		if (spwanTime > destroyAfter)
		{
			DestroyObject(gameObject);
		}
	}
}
