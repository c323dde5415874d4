/*
 * Homing rocket item with a separate trigger object that reports players touching it. When fired,
 * the rocket takes its target from a player search key in param1, or an invisible point if no
 * player is found. It ramps its engine sound up for 0.5 s, and only then steers and accelerates
 * its projection toward the target each fixed step. Touching the target player explodes it once
 * and applies the item hit; reforge 2 widens the blast so other players caught in it are hit too,
 * each at most once through ignoredPlayers.
 */
using UnityEngine;

public class Rocket_Detection : iMono
{
	public Rocket_GI gi;
	public SphereCollider collider;
	
	void OnTriggerEnter(Collider otherCollider)
	{
		PlayerPhysicsControl ppc = otherCollider.GetComponent<PlayerPhysicsControl>();
		if (ppc != null)
		{
			gi.OnHitPlayer(ppc.playerControl.player);
		}
	}
	
	void OnTriggerStay(Collider otherCollider)
	{
		PlayerPhysicsControl ppc = otherCollider.GetComponent<PlayerPhysicsControl>();
		if (ppc != null)
		{
			gi.OnPlayerStay(ppc.playerControl.player);
		}
	}
}

public class Rocket_GI : GameplayItemBase
{
	public Rocket_Detection detection;
	public Data.Player targetPlayer;
	public Transform rocketProjection_T;
	private Transform tempTarget_T;
	public AnimationCurve rotationCurve;
	public Transform rotationJoint_T;
	public Transform objectJoint_T;
	public Transform tailJoint_T;
	public Transform mainJoint_T;
	private float maxSpeed = 15f;
	private float startSpeed;
	private float duration;
	private float travelRatio;
	private bool isFired;
	private bool isBombed;
	public AudioSource engine_AS;
	public AudioSource signal_AS;
	
	public Transform target_T
	{
		get
		{
			if (targetPlayer == null)
			{
				return tempTarget_T;
			}
			return targetPlayer.playerControl.physicsControl.transform;
		}
	}
	
	/// <summary>
	/// Acceleration is 20 times the elapsed time, so speed grows as startSpeed + 20·t²; with
	/// startSpeed at its default 0, it reaches the 15 cap at about 0.87 s.
	/// </summary>
	float currentSpeed
	{
		get
		{
			return Mathf.Clamp(startSpeed + duration * currentAcceleration, 0f, maxSpeed);
		}
	}
	
	float currentAcceleration
	{
		get
		{
			if (duration <= 0)
			{
				return 1f;
			}
			return duration * 20f;
		}
	}
	
	public override void _OnFire ()
	{
		// The owner is ignored from the start, so the rocket can never hit whoever fired it.
		ignoredPlayers.Add(owner);
		
		int targetPlayerSearchKey = 0;
		if (!string.IsNullOrEmpty(itemData.param1) && int.TryParse(itemData.param1, out targetPlayerSearchKey))
		{
			targetPlayer = match.GetPlayerBySearchKey(targetPlayerSearchKey);
		}
		
		if (targetPlayer == null)
		{
			// Without a valid target, the rocket flies toward a child point at local (200, 50, 0)
			// and destroys itself near it.
			tempTarget_T = new GameObject("TempTarget").transform;
			tempTarget_T.parent = transform;
			tempTarget_T.localPosition = new Vector3(200f, 50f, 0f);
		}
		
		Vector3 firePosition = itemData.GetFirePosition();
		// Launch height is offset per character: +2 for DESMOND and LIZ, +1.5 for KAPU, +2.5 for
		// PAGO; any other id keeps the item's fire position.
		switch (owner.currentCharacter.characterId)
		{
		case CharacterId.DESMOND:
			firePosition = new Vector3(firePosition.x, firePosition.y + 2f, firePosition.z);
			break;
		case CharacterId.LIZ:
			firePosition = new Vector3(firePosition.x, firePosition.y + 2f, firePosition.z);
			break;
		case CharacterId.KAPU:
			firePosition = new Vector3(firePosition.x, firePosition.y + 1.5f, firePosition.z);
			break;
		case CharacterId.PAGO:
			firePosition = new Vector3(firePosition.x, firePosition.y + 2.5f, firePosition.z);
			break;
		}
		transform.localPosition = firePosition;
		
		rocketProjection_T.LookAt(targetPosition);
		
		signal_AS.PlayOneShot(AudioManager.GetAudio(SfxIds.ITEM_ROCKET_LAUNCH));
		GameEffects.LoadEffect(GameEffects.instance.rocket_Fire, tailJoint_T, false);
		
		Common.iTweenChange(gameObject, 0.5f,
			(offset) =>
			{
				engine_AS.volume = offset;
			},
			() =>
			{
				if (itemData.isReforge && itemData.reforge == 1)
				{
					GameEffects.LoadEffect(GameEffects.instance.rocket_Reforge1_Tail, tailJoint_T, true);
				}
				else
				{
					GameEffects.LoadEffect(GameEffects.instance.rocket_Tail, tailJoint_T, true);
				}
				
				// The homing signal sound plays only on the shooter's and the target's clients.
				if (owner.isMe || (targetPlayer != null && targetPlayer.isMe))
				{
					signal_AS.Play();
				}
				
				isFired = true;
				// Resetting duration here makes acceleration and speed count from the end of the
				// launch tween, not from the fire call.
				duration = 0f;
			});
	}
	
	public Vector3 targetPosition
	{
		get
		{
			Vector3 targetPosition = Vector3.zero;
			if (targetPlayer != null)
			{
				switch (targetPlayer.currentCharacter.characterId)
				{
				case CharacterId.DESMOND:
					targetPosition = new Vector3(target_T.position.x, target_T.position.y + 1f, target_T.position.z);
					break;
				case CharacterId.LIZ:
					targetPosition = new Vector3(target_T.position.x, target_T.position.y + 1f, target_T.position.z);
					break;
				case CharacterId.KAPU:
					targetPosition = new Vector3(target_T.position.x, target_T.position.y + 0.5f, target_T.position.z);
					break;
				case CharacterId.PAGO:
					targetPosition = new Vector3(target_T.position.x, target_T.position.y + 1.5f, target_T.position.z);
					break;
				}
			}
			else
			{
				targetPosition = target_T.position;
			}
			return targetPosition;
		}
	}
	
	void FixedUpdate()
	{
		if (!isFired)
		{
			return;
		}
		if (isBombed)
		{
			return;
		}
		duration += Time.deltaTime;
		rocketProjection_T.LookAt(targetPosition);
		float speed = currentSpeed;
		if (itemData.isReforge && itemData.reforge == 1)
		{
			speed *= 1.8f;
		}
		// Only the projection moves; the root transform stays at the launch point, and the travel
		// ratio below depends on that.
		rocketProjection_T.Translate(speed * Vector3.forward * Time.deltaTime);
		
		float originDistance = Vector3.Distance(transform.position, targetPosition);
		float distanceFromProjectionToTarget = Vector3.Distance(rocketProjection_T.position, targetPosition);
		// Fraction of the launch-to-target distance covered. For example, launch point 10 away and
		// projection 4 away gives 0.6; the ratio drives the spin, the untargeted self-destruct and
		// the signal sound.
		travelRatio = (originDistance - distanceFromProjectionToTarget) / originDistance;
		
		// Spin speed follows rotationCurve at this ratio, times 2000 degrees per second.
		rotationJoint_T.Rotate(0, 0, rotationCurve.Evaluate(travelRatio) * 2000f * Time.deltaTime);
		
		// if the purpose not targeting a character, exploded indepently
		if (targetPlayer == null && travelRatio > 0.9f)
		{
			Object.DestroyObject(gameObject);
		}
		
		signal_AS.volume = Easing.Linear(0.5f, 1f, travelRatio);
		signal_AS.pitch = Easing.Linear(0.8f, 1.5f, travelRatio);
	}
	
	// the detection get a player
	public void OnHitPlayer(Data.Player hitPlayer)
	{
		if (targetPlayer == null)
		{
			return;
		}
		Bomb(hitPlayer);
	}
	
	// the detection being touched by a player
	public void OnPlayerStay(Data.Player hitPlayer)
	{
		if (targetPlayer == null)
		{
			return;
		}
		// Only after an explosion with reforge 2 are players lingering in the widened trigger hit
		// as well.
		if (isBombed && itemData.isReforge && itemData.reforge == 2)
		{
			OnSpreadedPlayer(hitPlayer);
		}
	}
	
	void Bomb(Data.Player hitPlayer)
	{
		if (isBombed)
		{
			return;
		}
		// Any player other than the target passes through without detonating the rocket.
		if (hitPlayer.searchKey != targetPlayer.searchKey)
		{
			return;
		}
		isBombed = true;
		Object.DestroyObject(mainJoint_T.gameObject);
		signal_AS.Stop();
		engine_AS.Stop();
		engine_AS.PlayOneShot(AudioManager.GetAudio(SfxIds.ITEM_ROCKET_BOMB));
		
		if (itemData.isReforge && (itemData.reforge == 1 || itemData.reforge == 2))
		{
			GameEffects.LoadEffect(GameEffects.instance.rocket_Reforge1_Explosion, rocketProjection_T, false);
		}
		else
		{
			GameEffects.LoadEffect(GameEffects.instance.rocket_Explosion, rocketProjection_T, false);
		}
		
		// expand the detection in reforge level 2
		if (itemData.isReforge && itemData.reforge == 2)
		{
			// The trigger grows to radius 2 and is switched off 0.6 s later, so the blast only
			// catches players during that window.
			detection.collider.radius = 2f;
			Common.RunDelayAction(
				() => 
				{
					if (detection != null)
					{
						detection.collider.enabled = false;
					}
				},
				0.6f
			);
		}
		OnSpreadedPlayer(hitPlayer);
		
		// The rest of the rocket is destroyed 2 s after the explosion.
		Common.RunDelayAction(
			() =>
			{
				if (gameObject == null)
				{
					return;
				}
				Object.DestroyObject(gameObject);
			},
			2f
		);
	}
	
	// impact in a radius in reforge level 2
	void OnSpreadedPlayer(Data.Player hitPlayer)
	{
		if (!isBombed)
		{
			return;
		}
		// Outside reforge 2 only the target can be hit; ignoredPlayers then keeps each player, and
		// the owner, from being hit twice.
		if (!(itemData.isReforge && itemData.reforge == 2) && hitPlayer.searchKey != targetPlayer.searchKey)
		{
			return;
		}
		if (!ignoredPlayers.Contains(hitPlayer))
		{
			ignoredPlayers.Add(hitPlayer);
			Game.GetActivity().playgroundControl.itemController.OnPlayerHitByItem(hitPlayer, itemData);
		}
	}
}
