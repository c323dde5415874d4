/*
 * Shows the next upgrade's gain and price for an item and turns taps on its power-up button into
 * the callback given to Setup. Setup builds the labels and button and must come first; Refresh
 * stores the item that a later tap reports and fills in the texts.
 */
using System;
using UnityEngine;

public class Item_InfoPanel_Main_Upgrade : UIComponent {

	public const string coinName = "UI_CoinSmall";
	public const string diamondName = "UI_DiamondSmall";

	private Action<Data.ItemData> onPowerUp;
	
	public Transform powerUpButtonJoint_T;
	private GrowButton powerUpButton;
	public Transform data_Joint_T;
	private Label data_Type_Label;
	private Label data_Value_Label;
	public Transform priceDescription_Joint_T;
	public Transform price_Joint_T;
	private Label priceDescription_Label;
	private Label price_Label;
	public tk2dSprite currencyIcon;

	/// <summary>
	/// Set by Refresh; a tap before any Refresh passes null to the callback.
	/// </summary>
	private Data.ItemData itemData;

	private Color titleTextColor = UIConfig.titleTextColor;
	private Color titleBreakLineColor = UIConfig.titleBreakLineColor;
	private Color subColor = UIConfig.contentTextColor_Brown;
	private float spacing = 15f;

	public void Setup(Action<Data.ItemData> onPowerUp )
	{
		this.onPowerUp = onPowerUp;

		data_Type_Label = Label.Create(data_Joint_T);
		data_Type_Label
			.SetSize(6f)
			.SetTextAnchor(TextAnchor.LowerCenter)
			.SetDrawOrder(15, DrawLayerIds.DEFAULT)
			.Commit();
		data_Value_Label = Label.Create(data_Joint_T);
		data_Value_Label
			.SetSize(7.5f)
			.SetTextAnchor(TextAnchor.UpperCenter)
			.SetDrawOrder(15, DrawLayerIds.DEFAULT)
			.Commit();

		priceDescription_Label = Label.Create(priceDescription_Joint_T);
		priceDescription_Label
			.SetSize(5f)
			.SetTextAnchor(TextAnchor.LowerLeft)
			.SetDrawOrder(15, DrawLayerIds.DEFAULT)
			.Commit();
		price_Label = Label.Create(price_Joint_T);
		price_Label
			.SetSize(7f)
			.SetTextAnchor(TextAnchor.MiddleRight)
			.SetDrawOrder(15, DrawLayerIds.DEFAULT)
			.SetColor(subColor)
			.Commit();

		powerUpButton = GrowButton.Create(powerUpButtonJoint_T)
			.SetText("@ui.character.upgrade.powerUp"
				, new Color(0.3f, 0.2f, 0f)
				, 7.5f)
			.SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover")
			.SetSize(125f, 65f)
			.SetAnchor(AnchorIds.MIDDLE_LEFT)
			.SetDrawOrder(20, DrawLayerIds.DEFAULT);
		powerUpButton.Commit();

		walkInOut = 0f;
	}

	public void Refresh( Data.ItemData itemData )
	{
		this.itemData = itemData;
		data_Type_Label.SetText(itemData.upgradeTypeName + "+").Commit();
		data_Value_Label.SetText(Common.Round(itemData.upgradeDifferent, 1) + "%").Commit();

		// The price title names the level being bought, one above the current: an item at level 3
		// passes 4 as @num.
		priceDescription_Label.SetText("@ui.item.upgrade.price.title#@num#" + (itemData.level + 1) + "#").Commit();
		price_Label.SetText(Common.NumberText(itemData.currentLevelSetting.price)).Commit();
		// The currency icon is chosen from the price alone: 1000 or more shows the coin sprite,
		// 999 or less the diamond sprite.
		if(itemData.currentLevelSetting.price >= 1000) {
			currencyIcon.SetSprite(coinName);
		} else {
			currencyIcon.SetSprite(diamondName);
		}
	}

	public float walkInOut
	{
		set
		{
			// The type and value labels get their colour only here, so the walkInOut call at the
			// end of Setup is what first colours them.
			data_Type_Label.SetColor(new Color(subColor.r, subColor.g, subColor.b, value)).Commit();
			data_Value_Label.SetColor(new Color(subColor.r, subColor.g, subColor.b, value)).Commit();

			priceDescription_Label.SetColor(new Color(1f, 1f, 1f, value)).Commit();
			price_Label.SetColor(new Color(subColor.r, subColor.g, subColor.b, value)).Commit();

			powerUpButton.alpha = value;
		}
	}

	public override void OnButtonTap( Button button )
	{
		// Compared by reference, so only this panel's own power-up button triggers the callback.
		if(button == powerUpButton) {
			onPowerUp.Invoke(itemData);
		}
	}
}
