/*
 * Horizontal scrolling list of every non-special item preset, each entry linked to the user's item
 * data. Tapping a cell reports that item's current data, looked up by id. Refresh re-runs Reset on
 * the cells that exist, and walkInOut slides the list and fades each built cell.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Item_NavigationPanel_Selection : UIComponent
{
	private ListArea listArea;
	private List<Item_ListData> itemListDatas;
	public Transform mainJoint_T;
	private System.Action<Data.ItemData> onItemSelected;
	private float height = 180f;

	
	public void Setup (float width, System.Action<Data.ItemData> onItemSelected)
	{
		this.onItemSelected = onItemSelected;
		var listSetting = new ListArea.Setting () {
			direction = Direction.HORIZONTAL,
			canvasSize = new Vector2 (width, height),
			scrollBar = null,
			padding = new RectOffset (0, 0, 0, 0),
			itemPrefabId = PrefabID.ItemListObject_Prefab,
			onListItemTapped = OnListItemTapped,
			sortingOrder = 50
		};
		listArea = ListArea.Create (listSetting, mainJoint_T);
		itemListDatas = new List<Item_ListData> ();
		var index = 0;
		RSProductionData.Get ().itemPresets.ToList ().ForEach (itemPreset => {
			if (!itemPreset.isSpecial) {
				// Every non-special preset id must exist in the user's item dictionary, or the
				// indexer throws.
				itemListDatas.Add (new Item_ListData () { index = index, itemData = Game.runtimeData.user.itemDataDict [itemPreset.id] });
			}
		});
		listArea.Build (itemListDatas.ToArray ());
		walkInOut = 0f;
	}
	
	public void Refresh ()
	{
		foreach (Item_ListData itemListData in itemListDatas) {
			// Cells that are not built have a null listObject and are skipped.
			if (itemListData.listObject != null) {
				itemListData.listObject.Reset ();
			}
		}
	}
	
	private void OnListItemTapped (int index, ListAreaItemData listItemData, ListAreaItemObject listItemObject)
	{
		var data = (Item_ListData)listItemData;
		// The lookup by id hands out the current dictionary entry, not the copy held in the list
		// data.
		onItemSelected (Game.runtimeData.user.itemDataDict [data.itemData.itemId]);
	}
	
	public override void OnButtonEvent (Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
	{
		if (listArea != null) {
			listArea.OnButtonEvent (button, buttonEventId, touchEvent);
		}
		base.OnButtonEvent (button, buttonEventId, touchEvent);
	}	
	
	public float walkInOut { set {
			// Value 0 keeps the joint at 0 and value 1 raises it by 180.
			mainJoint_T.transform.localPosition = new Vector3 (0f, Mathf.Lerp (0f, height, value), 0f);
			for (var i = 0; i < itemListDatas.Count; i++) {
				if (itemListDatas [i].listObject != null) {
					((Item_ListObject)itemListDatas [i].listObject).walkInOut = value;
				}
			}
		}
	}
}
