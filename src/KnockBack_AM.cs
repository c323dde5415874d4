/*
 * Handles a knock-back. Entry may vibrate, expires fireSpitter, records whether recovery should
 * use max acceleration, and sets a forward-and-upward start velocity under constant gravity. While
 * characterData.knockBack is not expired, each OnUpdate renews trap immunity and eases horizontal
 * speed down from knockBackStartSpeed. The first update after expiry applies acceleration and the
 * fairy 22 shield, then leaves for RUNNING or FREEFALL.
 */
using UnityEngine;

public class KnockBack_AM : ActionManager
{
	private float duration;
	/// <summary>
	/// True only when itemDataDict[7] has reforge 2 and itemBoots is active at entry; it is read
	/// once, when the knock-back ends.
	/// </summary>
	private bool maxSpeedUp;
	public KnockBack_AM(PlayerControl playerControl, ActionManager.Type lastType) : base(playerControl, lastType)
	{
		if (playerControl.player.isMe)
		{
			Game.Vibrate();
		}
		// fireSpitter survives only when itemDataDict[4] is reforged with reforge 2.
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
		this.velocity = new Vector3((float)Game.Config.knockBackStartSpeed, (float)Game.Config.knockBackUpForce, this.velocity.z);
		this.constantForce = new Vector3(this.constantForce.x, (float)Game.Config.playerConstantGravity, this.constantForce.z);
		this.characterObject.PlayAnimation(this.hashIds.animationKnockBack);
	}

	public override void OnUpdate(float deltaTime)
	{
		this.duration += deltaTime;
		if (!this.characterData.knockBack.isExpired)
		{
			this.characterData.trapImmunity.ExtendTime(this.characterData.trapImmunityTime, true);
			// Progress uses baseKnockDownDuration. With 0.5 elapsed of a 1.0 duration, t is 0.5.
			// The clamp holds t at 1 afterwards, so speed stays at the eased end value until the
			// timer expires.
			float t = this.duration / (float)Game.Config.baseKnockDownDuration;
			float value = Easing.EaseOutCubic((float)Game.Config.knockBackStartSpeed, 0f, Mathf.Clamp(t, 0f, 1f));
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
