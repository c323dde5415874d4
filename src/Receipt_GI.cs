/*
 * Receipt item has no effect when fired beyond destroying its game object.
 */
using UnityEngine;

public class Receipt_GI : GameplayItemBase
{
	public override void _OnFire ()
	{
		Object.DestroyObject(gameObject);
	}
}
