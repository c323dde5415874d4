/*
 * Shows, for the reforge option being viewed, whether it can be unlocked and at what price, and
 * reports taps on its unlock button through the callback given to Setup. Refresh remembers the
 * item and id that a later tap passes on.
 */
using System;
using UnityEngine;

public class Item_InfoPanel_Reforge_Unlock : UIComponent {

	public Transform mainJoint_T;

	public Transform reforgeButtonJoint_T;
	private GrowButton reforgeButton;
	public Transform reforgeDescription_Joint_T;
	private Label reforgeDescription_Label;
	public Transform price_Joint_T;
	private Label price_Label;
	public tk2dSlicedSprite panelSprite;

	public Transform unlockAvailableJoint_T;
	
	private Color mainColor = UIConfig.titleTextColor;
	private Color subColor = UIConfig.contentTextColor_Brown;
	private Color breakLineColor = UIConfig.titleBreakLineColor;
	private float spacing = 10f;

	private Action<Data.ItemData, int> onReforge;

	/// <summary>
	/// Held between Refresh and a tap; they stay null and 0 until the first Refresh.
	/// </summary>
	private Data.ItemData currentItemData;
	private int currentReforgeId;

	public void Setup( Action<Data.ItemData, int> onReforge )
	{
		this.onReforge = onReforge;

		reforgeDescription_Label = Label.Create(reforgeDescription_Joint_T);
		reforgeDescription_Label
			.SetSize(6f)
			.SetTextAnchor(TextAnchor.MiddleLeft)
			.SetDrawOrder(15, DrawLayerIds.DEFAULT)
			.Commit();
		price_Label = Label.Create(price_Joint_T);
		price_Label
			.SetSize(7f)
			.SetTextAnchor(TextAnchor.MiddleRight)
			.SetDrawOrder(15, DrawLayerIds.DEFAULT)
			.SetColor(subColor)
			.Commit();

		reforgeButton = GrowButton.Create(reforgeButtonJoint_T)
			.SetText("@ui.item.reforge.unlock"
				, new Color(0.3f, 0.2f, 0f)
				, 7.5f)
			.SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover")
			.SetSize(125f, 75f)
			.SetAnchor(AnchorIds.MIDDLE_LEFT)
			.SetDrawOrder(20, DrawLayerIds.DEFAULT);
		reforgeButton.Commit();

		walkInOut = 0f;
	}

	public void Refresh( Data.ItemData itemData, int reforgeId )
	{
		currentItemData = itemData;
		currentReforgeId = reforgeId;

		// Id 0 hides the whole box; for other ids the branches below set visibility again.
		mainJoint_T.gameObject.SetActive(reforgeId > 0);

		if(reforgeId > 0) {
			// For a real id: a maxed item that already has the option unlocked hides the box; a
			// maxed item without it shows the offer, priced from reforgeSettings[id - 1], in a
			// 100-high panel; an item below max level shows only the level-required message in a
			// 50-high panel with the offer joint hidden.
			if(itemData.isMaxLevel) {
				if(Game.runtimeData.user.itemDataDict[itemData.itemId].IsReforgeUnlocked(reforgeId)) {
					mainJoint_T.gameObject.SetActive(false);
				} else {
					mainJoint_T.gameObject.SetActive(true);

					unlockAvailableJoint_T.gameObject.SetActive(true);
					reforgeDescription_Label.SetText("@ui.item.reforge.unlock.description#@name#" + Data.ItemData.GetReforgeTag(reforgeId) + "#").Commit();
					price_Label.SetText(Common.NumberText(itemData.itemPreset.reforgeSettings[reforgeId - 1].price)).Commit();

					panelSprite.dimensions = new Vector2(panelSprite.dimensions.x, 100f);
				}
			} else {
				mainJoint_T.gameObject.SetActive(true);

				unlockAvailableJoint_T.gameObject.SetActive(false);
				reforgeDescription_Label.SetText("@ui.item.reforge.unlock.levelRequire").Commit();

				panelSprite.dimensions = new Vector2(panelSprite.dimensions.x, 50f);
			}
		}
	}

	public float walkInOut
	{
		set
		{
			reforgeDescription_Label.SetColor(new Color(1f, 1f, 1f, value)).Commit();
			price_Label.SetColor(new Color(subColor.r, subColor.g, subColor.b, value)).Commit();
			spritesAlpha = value;
		}
	}

	public override void OnButtonTap( Button button )
	{
		if(reforgeButton == button) {
			// Passes the item and id stored by the last Refresh.
			onReforge.Invoke(currentItemData, currentReforgeId);
		}
	}
}
