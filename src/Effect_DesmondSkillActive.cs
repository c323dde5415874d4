/*
 * Emits smoke and shows a fixed item's model at the joint; after 1.5 seconds it swaps in
 * itemData's model, or, with no item, drops the bolt and self-destructs sooner.
 */
using UnityEngine;

public class Effect_DesmondSkillActive : iMono
{
	public Transform modelJoint_T;
	public ParticleSystem smokePS;
	public ParticleSystem boltPS;
	
	public void Setup (Data.ItemData itemData)
	{
		smokePS.Emit(10);
		
		GameObject orgi = Common.InstantiateAt(new Data.ItemData(1001, 1, 0).holdingItemPrefab, modelJoint_T);
		
		Common.RunDelayAction(() =>
		{
			// Skips the work if the effect was destroyed during the delay.
			if (gameObject == null)
			{
				return;
			}
			
			if (itemData != null)
			{
				Destroy(orgi);
				Common.InstantiateAt(itemData.holdingItemPrefab, modelJoint_T);
				smokePS.Emit(10);
				Destroy(gameObject, 1.5f);
			}
			else
			{
				smokePS.Emit(10);
				
				Destroy(orgi);
				Destroy(boltPS.gameObject);
				Destroy(gameObject, 0.5f);
			}
		}, 1.5f);
	}
}
