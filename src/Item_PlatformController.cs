/*
 * Shows a rotating 3D model of the selected item. Refresh swaps models with a shrink-and-grow
 * tween, OnDrag sets a manual turn, and FixedUpdate spins an outer joint unless the item view
 * reports dragging.
 */
using UnityEngine;

public class Item_PlatformController : UIComponent
{
	public Transform autoRotationJoint_T;
	public Transform manualRotationJoint_T;

	public float autoRotation = 300f;

	GameObject itemModel;
	Item_View itemView;

	int currentItemId = -1;

	public void Setup (Item_View itemView)
	{
		this.itemView = itemView;
	}
	public void Refresh (Data.ItemData itemData)
	{
		// Refreshing with the same id does nothing. currentItemId starts at -1, so the first call
		// loads its item unless that id is -1.
		if (currentItemId == itemData.itemId) return;
		currentItemId = itemData.itemId;

		RemoveCurrent (()=>{
			itemModel = Common.InstantiateAt (itemData.holdingItemPrefab, manualRotationJoint_T);
			itemModel.transform.localScale = new Vector3 (0f, 0f, 0f);
			Common.iTweenChange (itemModel, 0.25f, (float offset)=>{
				float p = Easing.EaseInCubic (0f, 1f, offset);
				itemModel.transform.localScale = new Vector3 (p, p, p);
			});
		});
	}
	void RemoveCurrent (System.Action onComplete)
	{
		if (itemModel == null) {
			onComplete ();
			return;
		}
		var _itemModel = itemModel;
		itemModel = null;
		iTween.Stop (_itemModel);
		Common.iTweenChange (_itemModel, 0.15f, (float offset)=>{
			float p = Easing.EaseOutCubic (1f, 0f, offset);
			_itemModel.transform.localScale = new Vector3 (p, p, p);
		}, ()=>{
			Destroy (_itemModel);
		});
		// This is called without waiting for the shrink, so the new model grows in while the old
		// one shrinks and is then destroyed.
		onComplete ();
	}
	public void OnDrag (float x)
	{
		// x is a fraction of a full turn: 0.25 gives -90° about Y.
		manualRotationJoint_T.localEulerAngles = new Vector3 (0f, x * -360f, 0f);
	}

	void FixedUpdate ()
	{
		if (itemView == null) return;
		if (itemView.isDragging) return;
		autoRotationJoint_T.Rotate (0f, autoRotation * Time.deltaTime, 0f);
	}
}
