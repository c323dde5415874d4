/*
 * Runs the grounded running state. Entry clears both jump flags and restores constant gravity. It
 * picks the animation from the previous state: stand-by start, landing, or plain run. Each
 * OnUpdate keeps horizontal speed at currentSpeed and switches to FREEFALL when ground contact is
 * lost. The action input sends a JUMP event.
 */
using UnityEngine;

public class Run_AM : ActionManager
{
	public Run_AM(PlayerControl playerControl, ActionManager.Type lastType) : base(playerControl, lastType)
	{
		this.characterData.isJump1 = false;
		this.characterData.isJump2 = false;
		this.constantForce = new Vector3(this.constantForce.x, (float)Game.Config.playerConstantGravity, this.constantForce.z);
		// Only a start from STANDBY grants max acceleration and the two talent checks; the return
		// skips the landing and plain run branches.
		if (lastType == ActionManager.Type.STANDBY)
		{
			this.characterData.MaxAccelearation();
			if (playerControl.player.userTalentManager.talentDataDict[0x1C].isLearnt)
			{
				playerControl.GetItem();
			}
			if (playerControl.player.userTalentManager.talentDataDict[0xE].isLearnt)
			{
				playerControl.player.characterData.isGoldShield = true;
			}
			this.characterObject.PlayAnimation(this.hashIds.animationStandBy2Run);
			return;
		}
		// Arriving from any airborne state plays the landing effect and animation instead of the
		// plain run.
		if (lastType == ActionManager.Type.JUMP || lastType == ActionManager.Type.JUMP2 || lastType == ActionManager.Type.FREEFALL)
		{
			playerControl.visableObjectControl.PlayEffect_Land();
			this.characterObject.PlayAnimation(this.hashIds.animationLanding);
			return;
		}
		this.characterObject.PlayAnimation(this.hashIds.animationRun);
	}

	public override void OnUpdate(float deltaTime)
	{
		this.velocity = new Vector3(this.characterData.currentSpeed, this.velocity.y, this.velocity.z);
		if (!this.playerControl.physicsControl.isGrouded)
		{
			// Leaving the ground without jumping, such as running off an edge, goes to FREEFALL.
			this.playerControl.SetActionManage(ActionManager.Type.FREEFALL, 0.0f);
		}
	}

	public override void OnEnd()
	{
	}

	public override void OnActionFire()
	{
		// A press while running only sends a JUMP event; the jump state is not entered here.
		Data.Match.GetCurrentMatch().gamePlayHandler.RpcSimplePlayerEvent(this.playerControl.player, EventPackageType.JUMP);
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
