/*
 * Defines per-state controllers for a player. Each ActionManager subclass owns one movement state,
 * reads and writes the player's rigidbody and constant force through shared properties, and reacts
 * to collision, input and per-frame updates. A controller hands over to the next state by calling
 * SetActionManage with a Type, as FreeFall_AM does on landing. Dive_AM plays a dive effect,
 * freezes the body and, once the character's dive duration has passed, raises a single respawn
 * event.
 */
using UnityEngine;
using System;

#pragma warning disable 0090

public abstract class ActionManager
{
	/// <summary>
	/// Values are implicit except KNOCK_DOWN, so 6 has no member, and KNOCK_BACK, RESPAWN and DIVE
	/// follow as 8, 9 and 10.
	/// </summary>
	public enum Type {
		NONE,
		STANDBY,
		RUNNING,
		JUMP,
		JUMP2,
		FREEFALL,
		KNOCK_DOWN = 7,
		KNOCK_BACK,
		RESPAWN,
		DIVE
	}

	protected PlayerControl playerControl;

	protected Vector3 velocity {
		get {
			return playerControl.physicsControl.GetComponent<Rigidbody> ().velocity;
		}
		set {
			// A vector with any NaN or infinite component is dropped, and the rigidbody keeps its
			// current velocity.
			if (float.IsNaN(value.x) || float.IsInfinity(value.x) ||
				float.IsNaN(value.y) || float.IsInfinity(value.y) ||
				float.IsNaN(value.z) || float.IsInfinity(value.z) ) {
				return;
			}
			playerControl.physicsControl.GetComponent<Rigidbody> ().velocity = value;
		}
	}
	protected Vector3 constantForce {
		get {
			return playerControl.physicsControl.GetComponent<ConstantForce> ().force;
		}
		set {
			playerControl.physicsControl.GetComponent<ConstantForce> ().force = value;
		}
	}

	protected CharacterData characterData {
		get {
			return playerControl.player.characterData;
		}
	}

	protected CharacterObject characterObject {
		get {
			return playerControl.visableObjectControl.characterObject;
		}
	}
	protected HashIDs hashIds {
		get {
			return playerControl.visableObjectControl.characterObject.hashIds;
		}
	}

	/// <summary>
	/// Only playerControl is kept; lastType is handed in but the base does not store it.
	/// </summary>
	public ActionManager (PlayerControl playerControl, ActionManager.Type lastType) {
		this.playerControl = playerControl;
	}

	public abstract void OnCollisionEnter (Collision collision);
	public abstract void OnCollisionStay (Collision collision);
	public abstract void OnCollisionExit (Collision collision);

	public abstract void OnActionFire ();
	public abstract void OnUpdate (float deltaTime);
	public abstract void OnEnd ();
}

public class Dive_AM : ActionManager
{
	float duration;
	bool isRespawned;
	public Dive_AM (PlayerControl playerControl, ActionManager.Type lastType) : base (playerControl, lastType) {
		if (playerControl.player.isMe) {
			Game.Vibrate ();
		}

		// Theme 1 and theme 2 each pick their own effect and sound. Any other theme plays neither,
		// but the animation and the freeze below still run.
		if (playerControl.match.themeId == 1) {
			playerControl.visableObjectControl.PlayEffect_Dive ();
			playerControl.PlayAudio (SfxIds.FX_DIVE_01);
		} else if (playerControl.match.themeId == 2) {
			playerControl.visableObjectControl.PlayEffect_DiveSand ();
			playerControl.PlayAudio (SfxIds.FX_DIVE_02);
		}

		characterObject.PlayAnimation (hashIds.animationDrown);

		// Zeroing both the force and the velocity stops the body where it entered the dive.
		constantForce = new Vector3 (0, 0, 0);
		velocity = new Vector3 (0, 0, 0);

		characterData.ResetCC();
	}

	public override void OnUpdate (float deltaTime) {
		// The flag makes the respawn step run once: after it is set, further updates do nothing.
		if (isRespawned == true) {
			return;
		}

		duration += Time.deltaTime;
		if (duration >= characterData.diveDuration) {
			isRespawned = true;
			// Only the local player or an AI sends the event. For other players the flag is still
			// set, so counting stops either way.
			if (playerControl.player.isMe || playerControl.player.isAI) {
				Data.Match.GetCurrentMatch ().gamePlayHandler.RpcSimplePlayerEvent (playerControl.player, EventPackageType.RESPAWN);
			}
		}
	}

	public override void OnActionFire () {}
	public override void OnCollisionEnter (Collision collision) {}
	public override void OnCollisionStay (Collision collision) {}
	public override void OnCollisionExit (Collision collision) {}
	public override void OnEnd () {}

}

public class FreeFall_AM : ActionManager
{
	public FreeFall_AM (PlayerControl playerControl, ActionManager.Type lastType) : base (playerControl, lastType) {
		constantForce = new Vector3(constantForce.x, Game.Config.playerConstantGravity, constantForce.z);
		characterObject.PlayAnimation (hashIds.animationFreeFall);
	}

	public override void OnUpdate (float deltaTime) {
		// Horizontal speed is forced to the character's current speed every frame. Vertical and
		// depth velocity are kept, so the constant force still pulls the body down.
		velocity = new Vector3 (characterData.currentSpeed, velocity.y, velocity.z);
		if (playerControl.physicsControl.isGrouded == true) {
			playerControl.SetActionManage (ActionManager.Type.RUNNING);
			return;
		}
	}

	public override void OnActionFire () {
		// A jump event is sent only while isJump2 is false; otherwise the input is ignored.
		if (characterData.isJump2 == false) {
			Data.Match.GetCurrentMatch ().gamePlayHandler.RpcSimplePlayerEvent (playerControl.player, EventPackageType.JUMP);
		}
	}
	public override void OnCollisionEnter (Collision collision) {}
	public override void OnCollisionStay (Collision collision) {}
	public override void OnCollisionExit (Collision collision) {}
	public override void OnEnd () {}

}
