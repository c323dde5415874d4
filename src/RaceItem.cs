using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rolls the item a racer gets from a box.
/// </summary>
public static class RaceItem {

	/// <summary>
	/// Picks evenly among the item presets; special ones (such as the receipt) only when
	/// includeSpecial is set. The leader (rank 1) never gets the final missile, which flies at the
	/// leader.
	/// </summary>
	public static int pickRaceItem(int rank, bool includeSpecial)
	{
		List<int> itemIds = new List<int>();
		foreach (ItemPreset preset in RSProductionData.Get().itemPresets)
		{
			if (preset.isSpecial && !includeSpecial)
				continue;
			if (rank == 1 && preset.itemType == ItemType.FinalMissile)
				continue;
			itemIds.Add(preset.id);
		}
		return itemIds.Count > 0 ? itemIds[Random.Range(0, itemIds.Count)] : 0;
	}
}
