/*
 * Builds the item screen from a main panel on the left and, on the right, a description panel, a
 * reforge title panel and a reforge panel. Setup must run first: it creates the two description
 * panels, places all four and passes the callbacks down. Refresh then pushes one item to the
 * description, main and reforge panels, and walkInOut values and button taps fan out to the
 * children.
 */
using System;
using UnityEngine;

public class Item_InfoPanel : UIComponent {

	private DescriptionPanel descriptionPanel;
	private DescriptionPanel reforgeTitlePanel;
	public Item_InfoPanel_Main mainPanel;
	public Item_InfoPanel_Reforge reforgePanel;

	private Data.ItemData itemData;

	public void Setup( Action<Data.ItemData> onPowerUp, Action<Data.ItemData, int> onReforge, Action<Data.ItemData, int> onSwitchReforge )
	{
		descriptionPanel = DescriptionPanel.Create(transform, new Vector2(450f, 230f), "UI_Icon_Story", false);
		// Right-hand parts share x canvasWidth - 30 and stack downward: description at y -20,
		// reforge title at -260, reforge panel at -340.
		descriptionPanel.transform.localPosition = new Vector3(canvasWidth - 30f, -20f, 0f);

		reforgeTitlePanel = DescriptionPanel.Create(transform, new Vector2(450f, 0f), "UI_Icon_Reforge", false);
		reforgeTitlePanel.transform.localPosition = new Vector3(canvasWidth - 30f, -260f, 0f);
		reforgeTitlePanel.Refresh("@ui.item.reforge.title", null);

		mainPanel.transform.localPosition = new Vector3(30f, -30f, 0f);
		
		mainPanel.Setup(onPowerUp);

		reforgePanel.transform.localPosition = new Vector3(canvasWidth - 30f, -340f, 0f);
		reforgePanel.Setup(onSwitchReforge, onReforge);

		walkInOut = 0f;
	}

	public void Refresh( Data.ItemData itemData )
	{
		this.itemData = itemData;

		descriptionPanel.Refresh("@ui.item.description", itemData.descriptionText);
		mainPanel.Refresh(itemData);
		reforgePanel.Refresh(itemData);
	}

	public override void OnWalkInOut( float offset )
	{
		walkInOut = offset;
		base.OnWalkInOut(offset);
	}

	public float walkInOut
	{
		set
		{
			descriptionPanel.walkInOut = value;
			reforgeTitlePanel.walkInOut = value;
			mainPanel.walkInOut = value;
			reforgePanel.walkInOut = value;
		}
	}

	public override void OnButtonTap( Button button )
	{
		base.OnButtonTap(button);

		mainPanel.OnButtonTap(button);
		reforgePanel.OnButtonTap(button);
	}

}
