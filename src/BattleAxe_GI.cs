/*
 * Fires the battle axe item. It places itself at a character-specific offset from the fire
 * position and throws axe1; with reforge 1 it also throws a faster axe2 0.15 s later. Hits
 * reported by either axe are forwarded to the item controller unless they hit the owner.
 */
using UnityEngine;

public class BattleAxe_GI : GameplayItemBase 
{
	public override void _OnFire ()
	{
		Vector3 position = itemData.GetFirePosition ();

		switch (owner.currentCharacter.characterId) 
		{
		case CharacterId.DESMOND:
			position = new Vector3(position.x + 1.0f, position.y + 1.5f, position.z);
			break;
		case CharacterId.LIZ:
			position = new Vector3(position.x + 1.0f, position.y + 1.5f, position.z);
			break;
		case CharacterId.KAPU:
			position = new Vector3(position.x + 1.0f, position.y + 1.0f, position.z);
			break;
		case CharacterId.PAGO:
			position = new Vector3(position.x + 1.0f, position.y + 2.5f, position.z);
			break;
		}


		transform.localPosition = position;

		// Reforge 2 enlarges the first axe's model and hit radius by 1.5x.
		if (itemData.isReforge && itemData.reforge == 2) 
		{
			axe1.model_GO.transform.localScale *= 1.5f;
			axe1.collider.radius *= 1.5f;
		}

		axe1.SetActive (true);
		axe1.Fire (15, 15);

		if (itemData.isReforge && itemData.reforge == 1)
		{
			Common.RunDelayAction(()=>
				{
					// Unity's == reports destroyed objects as null, so the delayed throw is
					// skipped if the item is already gone.
					if (gameObject == null)
					{
						return;
					}

					axe2.SetActive (true);
					axe2.Fire (20, 20);


				},0.15f);
		}
		else
		{
			// Without reforge 1 the second axe is never used.
			DestroyObject(axe2);
		}
	}

	public BattleAxe_Detection axe1;
	public BattleAxe_Detection axe2;

	public void OnHitPlayer (Data.Player onHitPlayer)
	{
		if (onHitPlayer.searchKey != owner.searchKey) 
		{									
			Game.GetActivity().playgroundControl.itemController.OnPlayerHitByItem(onHitPlayer, itemData);	
		}
	}
}
