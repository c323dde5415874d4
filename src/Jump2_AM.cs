/*
 * Runs the second jump. The constructor launches the player with jumpUpForce2 under the jump-2
 * gravity and marks isJump2. Each OnUpdate keeps horizontal speed at currentSpeed, then lands in
 * RUNNING, switches to constant gravity once descending, or drops to FREEFALL on a ceiling hit.
 * OnActionFire is empty, so no further jump starts from here.
 */
using UnityEngine;

public class Jump2_AM : ActionManager
{
	/// <summary>
	/// Set after the first frame spent off the ground, so a frame that begins while still touching
	/// the ground is not taken as a landing.
	/// </summary>
	public bool checkGround;
	public Jump2_AM(PlayerControl playerControl, ActionManager.Type lastType) : base(playerControl, lastType)
	{
		this.velocity = new Vector3(this.characterData.currentSpeed, this.characterData.jumpUpForce2, this.velocity.z);
		this.constantForce = new Vector3(this.constantForce.x, (float)Game.Config.playerJump2Gravity, this.constantForce.z);
		this.characterData.isJump1 = false;
		this.characterData.isJump2 = true;
		this.characterObject.PlayAnimation(this.hashIds.animationJump2);
		playerControl.visableObjectControl.PlayEffect_Jump(true);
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
		if (this.velocity.y <= 0f)
		{
			this.constantForce = new Vector3(this.constantForce.x, (float)Game.Config.playerConstantGravity, this.constantForce.z);
			return;
		}
		if (this.playerControl.physicsControl.isCeiled)
		{
			this.playerControl.SetActionManage(ActionManager.Type.FREEFALL, 0f);
			this.characterData.isJump2 = true;
		}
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
