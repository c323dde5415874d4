/*
 * Handles a knock-down along the same path as knock-back. The start velocity has no upward part,
 * the timer is characterData.knockDown, and horizontal speed follows EaseOutCirc. Entry may
 * vibrate, expires fireSpitter unless itemDataDict[4] has reforge 2, and records the boots
 * condition for recovery. The first update after expiry sets acceleration and may extend
 * itemShield. It then picks RUNNING or FREEFALL from ground contact.
 */
using UnityEngine;

public class KnockDown_AM : ActionManager
{
	private float duration;
	private bool maxSpeedUp;

	public KnockDown_AM(PlayerControl playerControl, ActionManager.Type lastType) : base(playerControl, lastType)
	{
		if (playerControl.player.isMe)
		{
			Game.Vibrate();
		}
		if (!playerControl.player.itemDataDict[4].isReforge || playerControl.player.itemDataDict[4].reforge != 2)
		{
			playerControl.player.characterData.fireSpitter.Expire();
		}
		if (playerControl.player.itemDataDict[7].reforge == 2 && playerControl.player.characterData.itemBoots.isActivated)
		{
			this.maxSpeedUp = true;
		}
		else
		{
			this.maxSpeedUp = false;
		}
		this.velocity = new Vector3((float)Game.Config.knockDownStartSpeed, 0f, this.velocity.z);
		this.constantForce = new Vector3(this.constantForce.x, (float)Game.Config.playerConstantGravity, this.constantForce.z);
		this.characterObject.PlayAnimation(this.hashIds.animationKnockDown);
	}

	public override void OnUpdate(float deltaTime)
	{
		this.duration += deltaTime;
		if (!this.characterData.knockDown.isExpired)
		{
			// Trap immunity is extended by trapImmunityTime on every frame the knock-down lasts,
			// not only once at entry.
			this.characterData.trapImmunity.ExtendTime(this.characterData.trapImmunityTime, true);
			float t = this.duration / (float)Game.Config.baseKnockDownDuration;
			// Clamping t to 0..1 keeps the eased value between knockDownStartSpeed and 0 even when
			// the timer outlasts the duration.
			float value = Easing.EaseOutCirc((float)Game.Config.knockDownStartSpeed, 0f, Mathf.Clamp(t, 0f, 1f));
			this.velocity = new Vector3(value, this.velocity.y, this.velocity.z);
			return;
		}
		if (this.maxSpeedUp)
		{
			this.characterData.MaxAccelearation();
		}
		else
		{
			this.characterData.ResetAccelearation();
		}
		if (this.playerControl.player.currentFairyId == 22)
		{
			this.playerControl.PlayAudio(SfxIds.ITEM_SHIELD_ACTIVE);
			this.playerControl.player.characterData.itemShield.ExtendTime(this.playerControl.player.currentFairy.value1, true);
		}
		if (this.playerControl.physicsControl.isGrouded)
		{
			this.playerControl.SetActionManage(ActionManager.Type.RUNNING, 0f);
			return;
		}
		// isJump2 is set before FREEFALL, the same flag a second jump sets.
		this.characterData.isJump2 = true;
		this.playerControl.SetActionManage(ActionManager.Type.FREEFALL, 0f);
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
