/*
 * Gives each item list entry a fixed 150 by 180 size.
 */
using UnityEngine;

public class Item_ListData : ListAreaItemData {

	public Data.ItemData itemData;

	public override float GetWidth()
	{
		return 150f;
	}

	public override float GetHeight()
	{
		return 180f;
	}
}
