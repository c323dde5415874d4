/*
 * Applies speed boots to the owner's character data and destroys the item at once. Fairy 13 adds
 * its value1 to the duration, and reforge 1 also grants slow immunity for as long and ends the
 * jump restriction and any octopus hit.
 */
using UnityEngine;

public class Boots_GI : GameplayItemBase 
{
	public override void _OnFire ()
	{
		owner.playerControl.visableObjectControl.PlayEffect_SpeedUpBootsActive (itemData);

		owner.characterData.itemBoots.ExtendTime (itemData.currentLevelSetting.value2, true);

		if (owner.currentFairyId == 13)
		{
			owner.characterData.itemBoots.ExtendTime(owner.currentFairy.value1, false);
		}

		if (itemData.isReforge && itemData.reforge == 1) 
		{
			owner.characterData.slowImmunity.ExtendTime(itemData.currentLevelSetting.value2);

			owner.characterData.jumpt2Restrict.Expire();

			if (owner.playerControl.octopusOnHit != null)
				owner.playerControl.octopusOnHit.Expire();
		}
		
		DestroyObject (gameObject);
		
	}


}
