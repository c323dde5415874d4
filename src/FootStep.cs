/*
 * Emits one footstep particle per Fire call, or nothing when no particle system is set.
 */
using UnityEngine;

public class FootStep : iMono 
{
	public ParticleSystem footStepPS;

	public void Fire()
	{
		if (footStepPS==null) 
		{
			return;
		}

		footStepPS.Emit(1);
	}
}
