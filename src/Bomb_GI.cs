/*
 * Bomb item thrown backward from its owner, flying under manual gravity as a solid collider. It
 * explodes once when it hits an enemy, a block or the ground, or when it loses its leftward
 * motion. The explosion turns its collider into an enlarged trigger that reports each player
 * entering it once. With reforge 1 it bounces off ground and blocks with shrinking height before
 * exploding; with reforge 2 it is thrown faster and larger, with a bigger blast. The blast area is
 * disabled after 0.6 s and the object is destroyed after 2 s.
 */
using UnityEngine;

public class Bomb_GI : GameplayItemBase 
{
	public bool isBombed;

	public Transform mainJoint_T;
	public GameObject bombObject;
	public Transform effectJoint_T;

	public AudioSource bomb_AS;

	public Transform fuseJoint_T;

	/// <summary>
	/// Count of reforge-1 bounces; each one weakens the next.
	/// </summary>
	private int jumpTime = 0;
	public SphereCollider shpereCollider;

	public override void _OnFire()
	{
		// Pre-ignoring the owner means the blast never reports hitting the thrower.
		ignoredPlayers.Add (owner);

		Vector3 position = itemData.GetFirePosition ();


		switch (owner.currentCharacter.characterId) 
		{
		case CharacterId.DESMOND:
			// Three units behind and some height above the fire position, depending on character;
			// other characters keep the position unchanged.
			position = new Vector3(position.x - 3, position.y + 2.5f, position.z);
			break;
		case CharacterId.LIZ:
			position = new Vector3(position.x - 3, position.y + 2.5f, position.z);
			break;
		case CharacterId.KAPU:
			position = new Vector3(position.x - 3, position.y + 2, position.z);
			break;
		case CharacterId.PAGO:
			position = new Vector3(position.x - 3, position.y + 3f, position.z);
			break;
		}

		owner.playerControl.PlayAudio (SfxIds.ITEM_BOMB_FIRE);

		if (itemData.isReforge && itemData.reforge == 1) 
		{
			GameEffects.LoadEffect(GameEffects.instance.bomb_Reforge1_Active, fuseJoint_T);
		}
		else
		{
			GameEffects.LoadEffect(GameEffects.instance.bomb_Active, fuseJoint_T);
		}
		
		transform.localPosition = position;

		if (itemData.isReforge && itemData.reforge == 2) 
		{
			GetComponent<Rigidbody>().velocity = new Vector3(-5f, 5f, 0);
			transform.localScale *= 1.5f;
		}
		else
		{
		GetComponent<Rigidbody>().velocity = new Vector3(-2.5f, 4f, 0);

		}

		bomb_AS.Play ();

		// A solid collider during flight, so impacts arrive through OnCollisionEnter; Bomb
		// switches it to a trigger.
		shpereCollider.isTrigger = false;

		// Starts invisible and grows with the tween offset over 0.35 s.
		mainJoint_T.transform.localScale = Vector3.zero;

		Common.iTweenChange (mainJoint_T.gameObject, 0.35f, (float offset) => {

			mainJoint_T.transform.localScale = new Vector3(offset,offset,offset);
			
		}, () => {
			
		});
	}

	void FixedUpdate()
	{
		if (isBombed)
		{
			// After exploding, the blast stays where it went off.
			GetComponent<Rigidbody>().velocity = Vector3.zero;
		}
		else
		{
			GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x,GetComponent<Rigidbody>().velocity.y - 20*Time.deltaTime,GetComponent<Rigidbody>().velocity.z);
		}

		// The bomb is thrown with negative x velocity, so once its x velocity rises to -0.05 or
		// above (for instance after a wall stops it) it explodes in the air. After exploding,
		// velocity is zero and Bomb returns at once.
		if (GetComponent<Rigidbody>().velocity.x >= -0.05f)
		{
			Bomb (true);
		}
	}


	void OnCollisionEnter(Collision collision)
	{
		if (!isBombed) 
		{
			Collider checkCollider = collision.collider; 

			PlayerPhysicsControl player = checkCollider.GetComponent<PlayerPhysicsControl>();

			if (player != null)
			{
				// Touching the owner's own body does nothing.
				if (player.playerControl.player != owner)
				{
					Bomb(true);
					OnSpreadDectected(player.playerControl.player);
				}
			}
			else
			{
				StageColliderObject sco = checkCollider.GetComponent<StageColliderObject>();
				
				if (sco != null) 
				{
					// Ground contact gives a ground blast and blocks give an air blast; reforge 1
					// bounces instead of either.
					if (sco.colliderType==GameplayColliderType.GROUND) 
					{
						if (itemData.isReforge && itemData.reforge == 1) 
						{
							Jump(collision.relativeVelocity.magnitude);
						}
						else
						{
							Bomb(false);
						}

					}
					else if (sco.colliderType == GameplayColliderType.BLOCK)
					{
						if (itemData.isReforge && itemData.reforge == 1) 
						{
							Jump(collision.relativeVelocity.magnitude);
						}
						else
						{
							Bomb(true);
						}
					}
				}
			}
		}
	}

	void OnTriggerEnter(Collider otherCollider)
	{
		// Only the explosion's trigger area reports hits.
		if (isBombed) 
		{
			PlayerPhysicsControl player = otherCollider.GetComponent<PlayerPhysicsControl>();
			
			if (player != null)
			{
				OnSpreadDectected(player.playerControl.player);

			}
		}
	}

	void Jump(float refectivePower)
	{
		jumpTime++;

		// Bounce speed is the impact speed times 0.8 minus 0.1 per bounce. An impact of 10 gives 7
		// on the first bounce and 6 on the second. Once the result is 1 or less the bomb explodes,
		// at the latest on the eighth bounce, where the factor is 0.
		refectivePower*= 0.8f - (jumpTime)*0.1f;

		if (refectivePower > 1)
		{
			GetComponent<Rigidbody>().velocity = new Vector3(-2f,refectivePower,GetComponent<Rigidbody>().velocity.z);

		}
		else
		{
			Bomb (true);
		}
	}


	void Bomb(bool isInAir)
	{
		// Guard so that several triggers in the same flight explode only once.
		if (isBombed)
		{
			return;
		}

		isBombed = true;

		// The collider becomes the blast area: radius 2.5, or 3 with reforge 2.
		shpereCollider.isTrigger = true;

		DestroyObject (bombObject);

		bomb_AS.Stop ();
		bomb_AS.PlayOneShot (AudioManager.GetAudio(SfxIds.ITEM_BOMB_BOMB));
		
		shpereCollider.radius = 2.5f;
		
		if  (itemData.isReforge && itemData.reforge == 1) 
		{
			GameEffects.LoadEffect(GameEffects.instance.bomb_Reforge1_Explosion, effectJoint_T);
		}
		else if  (itemData.isReforge && itemData.reforge == 2) 
		{
			GameEffects.LoadEffect(GameEffects.instance.bomb_Reforge2_Explosion, effectJoint_T);
			shpereCollider.radius = 3;
		}
		else
		{
			if (isInAir)
			{
				GameEffects.LoadEffect(GameEffects.instance.bomb_Explosion_Air, effectJoint_T);
			}
			else
			{
				GameEffects.LoadEffect(GameEffects.instance.bomb_Explosion_Ground, effectJoint_T);

			}
		}

		
		Common.RunDelayAction (() => 
		                       {
			
			// Skips this step if the object was already destroyed.
			if (gameObject == null)
			{
				return;
			}
			
			shpereCollider.enabled = false;		
		},0.6f);
		
		Common.RunDelayAction (() => 
		                       {

			DestroyObject (gameObject);
		},2);
	}

	void OnSpreadDectected(Data.Player targetPlayer)
	{
		// Each player is reported at most once per blast.
		if (!ignoredPlayers.Contains(targetPlayer))
		{						
			ignoredPlayers.Add(targetPlayer);
			Game.GetActivity().playgroundControl.itemController.OnPlayerHitByItem(targetPlayer, itemData);			
		}
	}
}
