/*
 * Firing does nothing beyond the base item setup.
 */
using UnityEngine;

public class Flash_GI : GameplayItemBase
{
	public override void _OnFire ()
	{
	}
}
