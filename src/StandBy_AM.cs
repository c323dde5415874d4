/*
 * Holds the player idle under constant gravity with the stand-by animation. Every handler, input
 * included, is empty, so this state stays until SetActionManage is called elsewhere. Run_AM treats
 * a start from here specially.
 */
using UnityEngine;

public class StandBy_AM : ActionManager
{
	public StandBy_AM(PlayerControl playerControl, ActionManager.Type lastType) : base(playerControl, lastType)
	{
		this.constantForce = new Vector3(this.constantForce.x, (float)Game.Config.playerConstantGravity, this.constantForce.z);
		this.characterObject.PlayAnimation(this.hashIds.animationStandBy);
	}

	public override void OnUpdate(float deltaTime)
	{
	}

	public override void OnEnd()
	{
	}

	public override void OnActionFire()
	{
	}

	public override void OnCollisionEnter(Collision collision)
	{
	}

	public override void OnCollisionStay(Collision collision)
	{
	}

	public override void OnCollisionExit(Collision collision)
	{
	}
}
