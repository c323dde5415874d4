/*
 * Shows itemData's model with smoke, then after 1.5 seconds tweens the main joint up by 15 times
 * the offset over 0.5 seconds and destroys itself.
 */
using UnityEngine;

public class Effect_DesmondSkillHit : iMono
{
	public Transform mainJoint_T;
	public Transform modelJoint_T;
	public ParticleSystem smokePS;
	public ParticleSystem boltPS;
	
	public void Setup(Data.ItemData itemData)
	{
		smokePS.Emit(10);
		
		GameObject orgi = Common.InstantiateAt(itemData.holdingItemPrefab, modelJoint_T);
		
		Common.RunDelayAction(() =>
		{
			if (gameObject == null)
			{
				return;
			}
			
			Common.iTweenChange(mainJoint_T.gameObject, 0.5f, (float offset) =>
			{
				mainJoint_T.localPosition = new Vector3(0, 15 * offset, 0);
			}, () =>
			{
				Destroy(gameObject);
			});
		}, 1.5f);
	}
}
