/*
 * One gallery row: it collects the jewel presets at positions index*5 through index*5+4, stops at
 * the end of the preset array, and reports a fixed size of 680 by 140.
 */
using UnityEngine;
using System.Collections.Generic;

public class Jewel_GalleryPanel_ListData : ListAreaItemData
{
	public System.Action<int> onJewelTap;
	public List<JewelPreset> presets;

	public Jewel_GalleryPanel_ListData (System.Action<int> onJewelTap, int index)
	{
		this.index = index;
		this.onJewelTap = onJewelTap;
		presets = new List<JewelPreset> ();
		// Field initializers run before the constructor body, so rowItemsCount is already 5; for
		// example, row 2 reads positions 10 to 14.
		for (var i = 0; i < rowItemsCount; i++) {
			var itemIndex = index * 5 + i;
			if (itemIndex < RSProductionData.Get ().jewelPresets.Length) {
				presets.Add (RSProductionData.Get ().jewelPresetDict [RSProductionData.Get ().jewelPresets [itemIndex].id]);	
			}
		}
	}
	
	public override float GetWidth ()
	{
		return 680f;
	}
	
	public override float GetHeight ()
	{
		return 140f;
	}	
	
	private int rowItemsCount = 5;
}
