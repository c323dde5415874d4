/*
 * Shows an item's reforge options as a row of buttons, plus the tag and description of the option
 * being viewed and an unlock box for it. Refresh rebuilds the buttons and views the item's current
 * reforge; tapping a button views that option and reports it through the switch callback, while
 * the unlock callback from Setup goes straight to the nested unlock panel.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Item_InfoPanel_Reforge : UIComponent {

	public Item_InfoPanel_Reforge_Unlock unlockPanel;

	public Transform reforgeTagLabel_Joint_T;
	public Transform reforgeDescription_Joint_T;
	private Label reforgeTagLabel;
	private Label reforgeDescriptionLabel;

	public Transform mainJoint_T;
	public GameObject reforgeButtonPrefab;
	private Action<Data.ItemData, int> onSwitchReforge;

	private Color mainColor = UIConfig.titleTextColor;
	private Color subColor = Common.HexToColor("#837058");
	private Color breakLineColor = UIConfig.titleBreakLineColor;
	private float spacing = 10f;

	List<Item_InfoPanel_Reforge_Button> buttons = new List<Item_InfoPanel_Reforge_Button>();
	
	public void Setup( Action<Data.ItemData, int> onSwitchReforge, Action<Data.ItemData, int> onReforge )
	{
		this.onSwitchReforge = onSwitchReforge;

		reforgeTagLabel = Label.Create(reforgeTagLabel_Joint_T);
		reforgeTagLabel
			.SetSize(5.5f)
			.SetColor(mainColor)
			.SetTextAnchor(TextAnchor.MiddleCenter)
			.SetDrawOrder(15, DrawLayerIds.DEFAULT);

		reforgeDescriptionLabel = Label.Create(reforgeDescription_Joint_T);
		reforgeDescriptionLabel
			.SetSize(6f)
			.SetColor(subColor)
			.SetTextAnchor(TextAnchor.MiddleLeft)
			.SetDrawOrder(15, DrawLayerIds.DEFAULT);

		unlockPanel.Setup(onReforge);

		walkInOut = 0f;
	}

	public void Refresh( Data.ItemData itemData )
	{
		// Old buttons are destroyed before new ones are made so repeated refreshes do not stack
		// rows.
		if(buttons != null && buttons.Count > 0) {
			foreach(var btn in buttons) {
				GameObject.DestroyObject(btn.gameObject);
			}
		}

		buttons = new List<Item_InfoPanel_Reforge_Button>();
		// Runs Length + 1 times because id 0 means no reforge and ids 1 to Length map to
		// reforgeSettings[id - 1]; three settings give four buttons at x 0, 120, 240 and 360.
		for(int i = 0; i <= itemData.itemPreset.reforgeSettings.Length; ++i) {
			var btn = Common.InstantiateAt<Item_InfoPanel_Reforge_Button>(reforgeButtonPrefab, mainJoint_T);
			btn.Setup(itemData, i);
			btn.localX = i * 120f;
			buttons.Add(btn);
		}

		ViewReforge(itemData, itemData.reforge);
	}

	public void ViewReforge(Data.ItemData itemData, int reforgeId)
	{
		reforgeTagLabel.SetText(Data.ItemData.GetReforgeTag(reforgeId)).Commit();
		// Id 0 has no settings entry, so it shows the none message with the base name instead of
		// reading index -1.
		if(reforgeId > 0) {
			reforgeDescriptionLabel.SetText("@" + itemData.itemPreset.reforgeSettings[reforgeId - 1].reforgeTK).Commit();
		} else {
			reforgeDescriptionLabel.SetText("@ui.item.reforge.none#@name#" + itemData.baseName + "#").Commit();
		}

		unlockPanel.Refresh(itemData, reforgeId);


		// Button ids are 0 to Length, each once, so an id in that range marks exactly one button
		// and any other id clears them all.
		foreach(var btn in buttons) {
			btn.isSelected = (btn.reforgeId == reforgeId);
		}

	}

	public float walkInOut
	{
		set
		{
			transform.localEulerAngles = new Vector3(0f, Mathf.Lerp(89f, 15f, value), 0f);

			reforgeTagLabel.SetColor(new Color(1f, 1f, 1f, value)).Commit();
			reforgeDescriptionLabel.SetColor(new Color(subColor.r, subColor.g, subColor.b, value)).Commit();

			spritesAlpha = value;
			unlockPanel.walkInOut = value;

			if(buttons != null && buttons.Count > 0) {
				foreach(var btn in buttons) {
					// Skips entries that Unity reports as null, such as destroyed buttons.
					if(btn != null)
						btn.walkInOut = value;
				}
			}
		}
	}

	public override void OnButtonTap( Button button )
	{
		unlockPanel.OnButtonTap(button);

		// Every tap reaches the unlock panel first; only taps on an object carrying a reforge
		// button component change the view and fire onSwitchReforge.
		var reforgeButton = button.GetComponent<Item_InfoPanel_Reforge_Button>();
		if(reforgeButton != null) {
			ViewReforge(reforgeButton.itemData, reforgeButton.reforgeId);
			onSwitchReforge.Invoke(reforgeButton.itemData, reforgeButton.reforgeId);
		}
	}
}
