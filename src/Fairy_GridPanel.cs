/*
 * Lays out one icon per fairy preset in a four-column grid sorted by rank, and reports a tapped
 * icon's fairy id through onFairySelect. Refresh re-runs each icon's Setup, and the walkInOut
 * setter fades all icons and sprites together.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Fairy_GridPanel : UIComponent
{
	float spacing = 10f;
	public Transform containerJoint_T;

	System.Action<int> onFairySelect;
	public Dictionary<int, FairyIcon> fairyIcons = new Dictionary<int, FairyIcon>();

	public void Setup (System.Action<int> onFairySelect)
	{
		this.onFairySelect = onFairySelect;
		containerJoint_T.localPosition = new Vector3 (60f, -40f, 0f);

		var fairyPresetList = RSProductionData.Get ().fairyPresets.ToList ();
		fairyPresetList.Sort ((FairyPreset x, FairyPreset y) => {
			// Sorts by rank ascending first, doubled so it outweighs the tie-break when CompareTo
			// gives -1, 0 or 1. Within a rank, the higher fairyId comes first.
			return (int)((x.fairyRank.CompareTo(y.fairyRank) * 2) + y.fairyId.CompareTo(x.fairyId));
		});

		for (int i = 0; i < fairyPresetList.Count; i ++) {
			var fairyIcon = FairyIcon.Create (containerJoint_T);
			fairyIcons.Add (fairyPresetList[i].fairyId, fairyIcon);
			// Four icons per row, 108 apart: index 5 gives row 1, column 1, so (108, -108).
			int v = Mathf.FloorToInt(i / 4f);
			int h = i % 4;
			fairyIcon.Setup (new Data.Fairy(fairyPresetList[i].fairyId), 10, true);
			fairyIcon.localX = h * 108f;
			fairyIcon.localY = v * -108f;
			fairyIcon.transform.localScale = new Vector3 (0.77f, 0.77f, 0.77f);
			fairyIcon.tapSound = SfxIds.UI_TAP_LIGHT;
		}
		walkInOut = 0f;

	}
	public void Refresh ()
	{
		foreach (var kv in fairyIcons) {
			kv.Value.Setup (new Data.Fairy (kv.Key), 10, true);
		}
	}
	public override void OnWalkInOut (float offset)
	{
		walkInOut = offset;
		base.OnWalkInOut (offset);
	}
	public float walkInOut {
		set {
			foreach (var kv in fairyIcons) {
				kv.Value.alpha = value;
			}
			spritesAlpha = value;
		}
	}

	public override void OnButtonTap (Button button)
	{
		base.OnButtonTap (button);
		foreach (var kv in fairyIcons) {
			if (button == kv.Value) {
				onFairySelect (kv.Key);
			}
		}
	}
}
