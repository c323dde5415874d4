/*
 * Item screen that wires a model platform, a navigation list, an info panel and an asset panel,
 * and keeps them on one selected item. Preloading builds the panels, then selects the first item
 * preset with a forced refresh. Upgrade and reforge actions check the currency and send a request.
 * On its callback they reselect the item by id, so each panel re-reads the updated data before a
 * result dialog opens. Going back stores pending reforge changes when they differ from the server,
 * walks every panel out, and switches to the home view once the navigation panel finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Item_View : DragView
{
	public Transform leftTopJoint_T;
	public Transform leftBottomJoint_T;
	public Transform rightBottomJoint_T;
	public Item_PlatformController platformController;
	
	public GameObject navigationPanel_Prefab;
	private Item_NavigationPanel navigationPanel;
	
	public GameObject infoPanel_Prefab;
	private Item_InfoPanel infoPanel;

	private MyAsset myAssetPanel;
	private int currentItemId = -1;

	
	protected override ViewIndex _GetViewIndex ()
	{
		return ViewIndex.ITEM;
	}
	
	public override void OnPreLoading (System.Action onComplete)
	{
		StartCoroutine (_OnPreLoading (onComplete));
	}
	
	public IEnumerator _OnPreLoading (System.Action onComplete)
	{	
		platformController.Setup (this);		
		myAssetPanel = MyAsset.Create (rightBottomJoint_T);
		myAssetPanel.Refresh ();
		navigationPanel = Common.InstantiateAt<Item_NavigationPanel> (navigationPanel_Prefab, leftBottomJoint_T);
		// Selections from the list go through OnSelectedItem, so the same-item check applies.
		navigationPanel.Setup (myAssetPanel, OnBack, itemData => OnSelectedItem (itemData));
		infoPanel = Common.InstantiateAt<Item_InfoPanel> (infoPanel_Prefab, leftTopJoint_T);
		infoPanel.Setup (OnPowerUp, OnReforge, OnSwitchReforge);

		// The id of item preset 0 must exist in the user's item dictionary.
		OnSelectedItem (Game.runtimeData.user.itemDataDict [RSProductionData.Get ().itemPresets [0].id], true);
		// Waits one frame before reporting that loading is complete.
		yield return null;
		onComplete ();
	}
	
	private void OnPowerUp (Data.ItemData itemData)
	{
		
		// Prices of 1000 or more are paid in coins, smaller ones in diamonds; 1500 takes coins,
		// 200 takes diamonds.
		if (itemData.upgradePrice >= 1000) {
			Game.runtimeData.user.CoinRequire (itemData.upgradePrice, () => {
				var request = new API.User.ItemUpgrade (itemData.itemId, () => {
					AudioManager.sfx.Play (SfxIds.UI_COIN_USE);
					// A forced reselect by id reloads every panel from the upgraded entry.
					OnSelectedItem (Game.runtimeData.user.itemDataDict [itemData.itemId], true);
					ShowPowerUpCompleteDialog (itemData);
				});
				request.Request (true);
				
			}, () => {
			});
		} else {
			Game.runtimeData.user.DiamondRequire (itemData.upgradePrice, () => {
				var request = new API.User.ItemUpgrade (itemData.itemId, () => {
					AudioManager.sfx.Play (SfxIds.UI_GEM_USE);
					OnSelectedItem (Game.runtimeData.user.itemDataDict [itemData.itemId], true);
					ShowPowerUpCompleteDialog (itemData);
				});
				request.Request (true);
				
			}, () => {
			});
		}
	}
	
	private void OnReforge (Data.ItemData itemData, int reforgeId)
	{
		
		// reforgeId is 1-based: reforgeId 1 reads reforgeSettings[0]. The coin check runs before
		// the confirm dialog, so the dialog only opens when it passes.
		Game.runtimeData.user.CoinRequire (itemData.itemPreset.reforgeSettings [reforgeId - 1].price, () => {
			var dialog = new DialogSetting ();
			dialog.SetTitle ("@dialog.item.reforge.unlock.title");
			dialog.SetSubTitle (string.Format ("@dialog.item.reforge.unlock.description.coin#@reforgeTag#{0}#@coin#{1}#", 
                Data.ItemData.GetReforgeTag (reforgeId), Common.NumberText (itemData.itemPreset.reforgeSettings [reforgeId - 1].price)));
			dialog.SetCancelButton (() => {

			});
			dialog.SetDialogIcon ("UI_Icon_Unlock", 1f);
			dialog.AddButton ("@dialog.item.reforge.unlock.action", () => {
				var request = new API.User.ItemReforge (itemData.itemId, reforgeId, () => {
					AudioManager.sfx.Play (SfxIds.UI_COIN_USE);
					OnSelectedItem (Game.runtimeData.user.itemDataDict [itemData.itemId], true);
					ShowReforgeCompleteDialog (itemData, reforgeId);
				});
				request.Request (true);
				
			}, true);
			DialogController.Show (dialog);
			
		}, () => {
		});
	}
	
	private void ShowReforgeCompleteDialog (Data.ItemData itemData, int reforgeId)
	{
		var dialog = new DialogSetting ();
		dialog.SetTitle ("@item.dialog.reforge.complete.title");
		dialog.SetSubTitle (Translate.T ("item.dialog.reforge.complete.description", new object[] {
			"@reforgeName", Translate.T (itemData.itemPreset.reforgeSettings [reforgeId - 1].nameTK),
			"@itemName", itemData.baseName
		}));
		dialog.SetDialogIcon ("UI_Icon_Unlock", 1f);
		dialog.AddButton ("@button.ok", null, true);
		DialogController.Show (dialog);
	}
	
	private void ShowPowerUpCompleteDialog (Data.ItemData itemData)
	{
		// Re-read by id so the dialog shows the level after the upgrade, not the one held by the
		// passed-in copy.
		var itemDataCur = Game.runtimeData.user.itemDataDict [itemData.itemId];
		var dialog = new DialogSetting ();
		dialog.SetTitle ("@item.dialog.upgrade.complete.title");
		// At max level the message leaves out the level number.
		if (itemDataCur.isMaxLevel) {
			dialog.SetSubTitle (Translate.T ("item.dialog.upgrade.complete.description.max", new object[] {
				"@itemName", itemDataCur.baseName,
			}));
		} else {
			dialog.SetSubTitle (Translate.T ("item.dialog.upgrade.complete.description", new object[] {
				"@itemName", itemDataCur.baseName,
				"@level", itemDataCur.level
			}));
		}
		dialog.SetDialogIcon ("UI_Icon_PowerUpComplete", 1f);
		dialog.AddButton ("@button.ok", null, true);
		DialogController.Show (dialog);
	}
	
	private void OnBack ()
	{
		// Local reforge choices that differ from the server are written to the saved base data as
		// a pending flag plus the reforge string.
		if (Game.runtimeData.user.isReforgeDifferentWithServer) {
			PPs.baseData.isPendingUpdate_ReforgesVal = true;
			PPs.baseData.pendingUpdate_Reforges = Game.runtimeData.user.GetReforgeString ();
			
			// Applying the string just produced rebuilds the user's reforge state from that
			// encoding.
			Game.runtimeData.user.ApplyFromReforgeString (Game.runtimeData.user.GetReforgeString ());
			PPs.SaveBaseData ();
		}
		platformController.WalkOut (null, 0.2f);
		infoPanel.WalkOut (null, 0.2f);
		myAssetPanel.WalkOut (null, 0.2f);
		// Only this walk-out, at 0.3 s the longest of the four, triggers the switch to home.
		navigationPanel.WalkOut (() => {
			ViewController.SwitchView (ViewIndex.HOME);
		}, 0.3f);
		
	}
	
	public override void OnWalkedIn ()
	{
        navigationPanel.WalkIn(null, 0.2f);
		infoPanel.WalkIn (null, 0.2f);
		myAssetPanel.WalkIn (null, 0.2f);

		// The tutorial runs until its checkpoint is saved; on completion it saves the checkpoint
		// and leaves through OnBack.
		if (!TutorialControl.IsPassed (TutorialCheckPoint.ITEM_VIEW)) {
			var setting = new GroundySetting ();
			setting.AddScript (new GroundyScript ("Tutorial.43"));
			setting.AddScript (new GroundyScript ("Tutorial.44").SetGroundyPosition (GroundyScript.GroundyPosition.TOP).SetLightBox (new Vector2 (20f, 410f), new Vector2 (480f, 240f)));
			setting.AddScript (new GroundyScript ("Tutorial.45").SetGroundyPosition (GroundyScript.GroundyPosition.TOP).SetLightBox (new Vector2 (20f, 410f), new Vector2 (480f, 240f)));
			// These light boxes are placed from the right edge, 490 in from canvasWidth.
			setting.AddScript (new GroundyScript ("Tutorial.46").SetGroundyPosition (GroundyScript.GroundyPosition.TOP).SetLightBox (new Vector2 (canvasWidth - 490, 260f), new Vector2 (480f, 300f)));
			setting.AddScript (new GroundyScript ("Tutorial.47").SetGroundyPosition (GroundyScript.GroundyPosition.TOP).SetLightBox (new Vector2 (canvasWidth - 490, 260f), new Vector2 (480f, 300f)));
			setting.SetCompleteAction (() => {
				TutorialControl.SaveTutorialCheckPoint (TutorialCheckPoint.ITEM_VIEW);
				OnBack ();
			});
			DialogController.Show (setting);
		}
		base.OnWalkedIn ();
	}

	
	private void OnSelectedItem (Data.ItemData itemData, bool forceUpdate = false)
	{
		// The same item without force is ignored, for example when the current item is tapped
		// again.
		if (currentItemId == itemData.itemId && !forceUpdate) {
			return;
		}
		currentItemId = itemData.itemId;
        platformController.Refresh(itemData);
        infoPanel.Refresh (itemData);
		navigationPanel.Refresh ();
	}
	
	private void OnSwitchReforge (Data.ItemData itemData, int reforgeId)
	{
		// Reload the entry by id so the check uses current data.
		itemData = Game.runtimeData.user.itemDataDict [itemData.itemId];
		if (itemData.reforge == reforgeId) {
			return;
		}
		// Id 0 clears the reforge with no unlock check; any other id is applied only if unlocked,
		// and otherwise nothing changes.
		if (reforgeId == 0) {
			Game.runtimeData.user.itemDataDict [itemData.itemId].reforge = 0;
			OnSelectedItem (Game.runtimeData.user.itemDataDict [itemData.itemId], true);
		} else {
			if (Game.runtimeData.user.itemDataDict [itemData.itemId].IsReforgeUnlocked (reforgeId)) {
				Game.runtimeData.user.itemDataDict [itemData.itemId].reforge = reforgeId;
				OnSelectedItem (Game.runtimeData.user.itemDataDict [itemData.itemId], true);
			}
		}
	}

	
	public override void OnButtonTap (Button button)
	{
		// Each panel checks the tapped button itself; the base class runs last.
		navigationPanel.OnButtonTap (button);
		infoPanel.OnButtonTap (button);
		myAssetPanel.OnButtonTap (button);
		base.OnButtonTap (button);
	}
	
	public override void OnButtonEvent (Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
	{
		// Only the navigation panel gets raw button events, which it passes to its list.
		navigationPanel.OnButtonEvent (button, buttonEventId, touchEvent);
		base.OnButtonEvent (button, buttonEventId, touchEvent);
	}
	
	public override void OnDragAreaUpdate (float x, float y)
	{	
		// Only the horizontal drag turns the model; y is ignored.
		platformController.OnDrag (x);
	}
}
