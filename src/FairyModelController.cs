/*
 * Drives a fairy model's Animator from a Data.Fairy built by model id: Setup creates it and plays
 * Idle, and each Play method reapplies its override controller before switching state.
 */
using UnityEngine;


public class FairyModelController : iMono
{
	public Animator mainAnimatior;
	
	private Data.Fairy fairy;
	
	public Transform coreJoint_T;

	
	/// <summary>
	/// Must run before either Play method, since both read fairy.
	/// </summary>
	public void Setup(int modelId)
	{
		fairy = new Data.Fairy(modelId);
		mainAnimatior.runtimeAnimatorController = fairy.animatorOverrideController;
		mainAnimatior.Play("Idle");
		mainAnimatior.speed = fairy.animationIdleSpeed;
	}
	
	public void PlayUnBoxAnimation()
	{
		mainAnimatior.runtimeAnimatorController = fairy.animatorOverrideController;
		mainAnimatior.Play("Unbox");
		mainAnimatior.speed = fairy.animationIdleSpeed;
	}
	
	public void PlayStandAnimation()
	{
		mainAnimatior.runtimeAnimatorController = fairy.animatorOverrideController;
		mainAnimatior.Play("Stand");
		mainAnimatior.speed = fairy.animationIdleSpeed;
	}
}
