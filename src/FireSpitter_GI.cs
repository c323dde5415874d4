/*
 * Flame item held in front of its owner. _OnFire extends the owner's fire-spitter timer by the
 * level value, plus fairy 10's value1. Update keeps the item 1.5 units ahead of and 1 unit above
 * the owner until that timer expires, then destroys it.
 */
using UnityEngine;

public class FireSpitter_GI : GameplayItemBase 
{
	public bool isFire;

	public Transform detectionColliderContainer_T;
	public Transform effectContainer_T;

	public override void _OnFire ()
	{
		owner.characterData.fireSpitter.ExtendTime (itemData.currentLevelSetting.value2, true);

		if (owner.currentFairyId == 10)
		{
			owner.characterData.fireSpitter.ExtendTime(owner.currentFairy.value1, false);
		}

		ignoredPlayers.Add (owner);

		isFire = true;

		if (itemData.isReforge && itemData.reforge == 1) 
		{
			// Reforge 1 uses the full flame width; otherwise the hit area is halved along x.
			detectionColliderContainer_T.localScale = new Vector3 (1, 1, 1);
		}
		else
		{
			detectionColliderContainer_T.localScale = new Vector3 (0.5f, 1, 1);
		}

	}

	void Update()
	{
		// Nothing happens before _OnFire.
		if (!isFire)
		{
			return;
		}

		if (owner.characterData.fireSpitter.isExpired)
		{
				DestroyObject(gameObject);
		}
		else
		{
			Vector3 ownerPosition = owner.playerControl.physicsControl.transform.position;
			
			transform.position = new Vector3(ownerPosition.x + 1.5f, ownerPosition.y + 1f, ownerPosition.z);
		}
	}

	public void CheckOnHit(Data.Player player)
	{
		if (!ignoredPlayers.Contains(player))
		{						
			ignoredPlayers.Add(player);
			Game.GetActivity().playgroundControl.itemController.OnPlayerHitByItem(player, itemData);			
		}

	}
}
