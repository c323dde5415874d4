/*
 * Puts the player back on the course. The constructor moves the physics transform above
 * nearestRespawnPoint and zeroes velocity under constant gravity. It sets acceleration from the
 * current fairy, calls ResetCC and may extend itemShield. OnUpdate does nothing until ground
 * contact, then switches to RUNNING.
 */
using UnityEngine;

public class Respawn_AM : ActionManager
{
	public Respawn_AM(PlayerControl playerControl, ActionManager.Type lastType) : base(playerControl, lastType)
	{
		Vector3 localPosition = playerControl.physicsControl.nearestRespawnPoint.localPosition;
		// The 3-unit lift places the player in the air; with velocity cleared they drop straight
		// down, matching the free-fall animation.
		playerControl.physicsControl.transform.localPosition = new Vector3(localPosition.x, localPosition.y + 3f, localPosition.z);
		this.constantForce = new Vector3(this.constantForce.x, (float)Game.Config.playerConstantGravity, this.constantForce.z);
		this.velocity = new Vector3(0f, 0f, 0f);
		// Fairy 21 restarts at max acceleration; any other fairy restarts from the reset value.
		if (playerControl.player.currentFairyId == 21)
		{
			this.characterData.MaxAccelearation();
		}
		else
		{
			this.characterData.ResetAccelearation();
		}
		this.characterData.ResetCC();
		this.characterObject.PlayAnimation(this.hashIds.animationFreeFall);
		if (playerControl.player.currentFairyId == 22)
		{
			playerControl.PlayAudio(SfxIds.ITEM_SHIELD_ACTIVE);
			this.playerControl.player.characterData.itemShield.ExtendTime(this.playerControl.player.currentFairy.value1, true);
		}
	}

	public override void OnUpdate(float deltaTime)
	{
		if (this.playerControl.physicsControl.isGrouded)
		{
			this.playerControl.SetActionManage(ActionManager.Type.RUNNING, 0f);
			return;
		}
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

	public override void OnEnd()
	{
	}
}
