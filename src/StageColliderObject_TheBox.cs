/*
 * On collision, disables its collider, hides the model, plays the box effect and destroys itself
 * two seconds later.
 */
using UnityEngine;

public class StageColliderObject_TheBox : StageColliderObject 
{
	public Transform mainJoint;

	public Transform effectContainer;

	public void Collided()
	{
		GetComponent<Collider>().enabled = false;

		mainJoint.gameObject.SetActive(false);
		GameEffects.LoadEffect(GameEffects.instance.itemBox_Collided, effectContainer, false);

		DestroyObject(gameObject, 2f);
	}
}
