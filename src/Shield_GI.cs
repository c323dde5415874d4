/*
 * Two shield item parts. ShieldPS is the visible shield: it can explode, hitting nearby players
 * once each through a trigger that stays open for 0.1 s, and it fades out in stages. Shield_GI
 * grants the shield and related immunity timers to its owner and then removes itself.
 */
using UnityEngine;
using Data;

public class ShieldPS : GameplayItemBase
{
	public ParticleSystem activeMainPS;
	public ParticleSystem activeSubPS;
	public ParticleSystem deactiveMainPS;
	public ParticleSystem deactiveSubPS;
	public SphereCollider collider;
	private bool isBombed;

	public override void _OnFire()
	{
		// The owner is in ignoredPlayers from the start, so its own explosion never hits it.
		ignoredPlayers.Add(owner);
	}
	
	void OnTriggerEnter(Collider otherCollider)
	{
		// Contacts only count after the shield has exploded, so players touching the idle shield
		// are not hit.
		if (isBombed)
		{
			PlayerPhysicsControl ppc = otherCollider.GetComponent<PlayerPhysicsControl>();
			if (ppc != null)
			{
				CheckOnHit(ppc.playerControl.player);
			}
		}
	}
	
	public void Explode()
	{
		if (isBombed)
		{
			return;
		}
		isBombed = true;
		collider.enabled = true;
		GameEffects.LoadEffect(GameEffects.instance.shield_Flash, owner.playerControl.visableObjectControl.effectContainer, false);
		Common.RunDelayAction(
			() =>
			{
				if (gameObject == null)
				{
					return;
				}
				collider.enabled = false;
			},
			0.1f
		);
	}
	
	private void CheckOnHit(Player player)
	{
		if (!ignoredPlayers.Contains(player))
		{
			ignoredPlayers.Add(player);
			Game.GetActivity().playgroundControl.itemController.OnPlayerHitByItem(player, itemData);
		}
	}
	
	public void Activate()
	{
		activeMainPS.Play();
		activeSubPS.Play();
	}
	
	public void Deactive(bool destory = true)
	{
		deactiveMainPS.Play();
		deactiveSubPS.Play();
		activeMainPS.Stop();
		activeSubPS.Stop();
		// Active particles are removed after 0.5 s and the whole object after 1.5 s, leaving time
		// for the deactivate particles to play.
		Common.RunDelayAction(
			() =>
			{
				if (gameObject == null)
				{
					return;
				}
				Object.DestroyObject(activeMainPS.gameObject);
				Object.DestroyObject(activeSubPS.gameObject);
			},
			0.5f
		);
		Common.RunDelayAction(
			() =>
			{
				if (gameObject == null)
				{
					return;
				}
				Object.DestroyObject(gameObject);
			},
			1.5f
		);
	}
}

public class Shield_GI : GameplayItemBase
{
	public override void _OnFire ()
	{
		owner.playerControl.PlayAudio(SfxIds.ITEM_SHIELD_ACTIVE);
		owner.characterData.itemShield.ExtendTime(itemData.currentLevelSetting.value2, true);
		
		if (itemData.isReforge && itemData.reforge == 1)
		{
			owner.characterData.trapImmunity.ExtendTime(itemData.currentLevelSetting.value2, true);
		}
		
		// Fairy 16 adds its value1 to the shield timer, and under reforge 1 to trap immunity too,
		// with the second argument set to false.
		if (owner.currentFairyId == 16)
		{
			owner.characterData.itemShield.ExtendTime(owner.currentFairy.value1, false);
			
			if (itemData.isReforge && itemData.reforge == 1)
			{
				owner.characterData.trapImmunity.ExtendTime(owner.currentFairy.value1, false);
			}
		}
		
		Object.DestroyObject(gameObject);
	}
}
