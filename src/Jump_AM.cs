/*
 * Runs the first jump. The constructor launches the player with jumpUpForce1 under the jump-1
 * gravity and plays one of three jump animations at random. OnUpdate handles landing, the gravity
 * switch after the apex and ceiling hits the same way the second jump does. Pressing the action
 * again sends a JUMP2 event unless jumpt2Restrict is active.
 */
using UnityEngine;

public class Jump_AM : ActionManager
{
	public bool checkGround;
	public Jump_AM(PlayerControl playerControl, ActionManager.Type lastType) : base(playerControl, lastType)
	{
		this.velocity = new Vector3(this.characterData.currentSpeed, this.characterData.jumpUpForce1, this.velocity.z);
		this.constantForce = new Vector3(this.constantForce.x, (float)Game.Config.playerJump1Gravity, this.constantForce.z);
		this.characterData.isJump1 = true;
		int[] array = new int[]
		{
			this.hashIds.animationJump1_1,
			this.hashIds.animationJump1_2,
			this.hashIds.animationJump1_3
		};
		// Random.Range with int bounds excludes the upper bound, so the index is 0, 1 or 2 and
		// never runs past the array.
		this.characterObject.PlayAnimation(array[UnityEngine.Random.Range(0, array.Length)]);
		playerControl.visableObjectControl.PlayEffect_Jump(false);
	}

	public override void OnUpdate(float deltaTime)
	{
		this.velocity = new Vector3(this.characterData.currentSpeed, this.velocity.y, this.velocity.z);
		if (!this.playerControl.physicsControl.isGrouded)
		{
			this.checkGround = true;
		}
		if (this.velocity.y <= 0f && this.playerControl.physicsControl.isGrouded && this.checkGround)
		{
			this.playerControl.SetActionManage(ActionManager.Type.RUNNING, 0.0f);
			return;
		}
		// Reached only while descending without a landing; the return means the ceiling check
		// below runs only while still rising.
		if (this.velocity.y <= 0f)
		{
			this.constantForce = new Vector3(this.constantForce.x, (float)Game.Config.playerConstantGravity, this.constantForce.z);
			return;
		}
		if (this.playerControl.physicsControl.isCeiled)
		{
			// A ceiling hit sets isJump2, the same flag the second jump sets, before switching to
			// FREEFALL.
			this.characterData.isJump2 = true;
			this.playerControl.SetActionManage(ActionManager.Type.FREEFALL, 0f);
		}
	}

	public override void OnEnd()
	{
	}

	public override void OnActionFire()
	{
		if (!this.playerControl.player.characterData.jumpt2Restrict.isActivated)
		{
			Data.Match.GetCurrentMatch().gamePlayHandler.RpcSimplePlayerEvent(this.playerControl.player, EventPackageType.JUMP2);
		}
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
