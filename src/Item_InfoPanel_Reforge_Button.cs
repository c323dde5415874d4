/*
 * One selectable reforge option showing its reforge symbol, a selected mark and a lock mark;
 * Item_InfoPanel_Reforge creates it, calls Setup once and reads itemData and reforgeId back when
 * it is tapped.
 */
using UnityEngine;

public class Item_InfoPanel_Reforge_Button : Button {
	[HideInInspector]
	public Data.ItemData itemData;
	[HideInInspector]
	public int reforgeId;

	public Transform centerJoint_T;
	public tk2dSprite backgroundSprite;
	public tk2dSprite selectedSprite;
	public tk2dSprite lockedSprite;

	private Label label;

	private Color mainColor = UIConfig.titleTextColor;

	public void Setup(Data.ItemData itemData, int reforgeId)
	{
		this.itemData = itemData;
		this.reforgeId = reforgeId;

		label = Label.Create(centerJoint_T).SetText(Data.ItemData.GetReforgeSymbol(reforgeId))
			.SetColor(mainColor)
			.SetSize(10f)
			.SetTextAnchor(TextAnchor.MiddleCenter)
			.SetDrawOrder(15, DrawLayerIds.DEFAULT);
		label.Commit();

		if(reforgeId > 0) {
			// The lock reads the user's stored item record found by itemId rather than the passed
			// item data; id 0, no reforge, is never shown locked.
			lockedSprite.GetComponent<Renderer>().enabled = !Game.runtimeData.user.itemDataDict[itemData.itemId].IsReforgeUnlocked(reforgeId);
		} else {
			lockedSprite.GetComponent<Renderer>().enabled = false;
		}

	}

	public bool isSelected
	{
		set
		{
			selectedSprite.GetComponent<Renderer>().enabled = value;
		}
	}

	public float walkInOut
	{
		set
		{
			spritesAlpha = value;
			label.SetColor(new Color(mainColor.r, mainColor.g, mainColor.b, value)).Commit();
		}
	}
}
