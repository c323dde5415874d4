/*
 * Shows an item sprite over a background, using a pooled prefab. Create applies a uniform scale.
 * Setup with an item shows its sprite at full alpha, while Setup with null or with no argument
 * hides only the icon and keeps the background.
 */
using UnityEngine;

public class ItemIcon : Button
{
	public tk2dSprite backgroundSprite;
	public tk2dSprite iconSprite;

	private Data.ItemData itemData;

	public static ItemIcon Create(Transform parent, float scale = 1f)
	{
		ItemIcon prefab = UIComponentPool.Load<ItemIcon> (PrefabID.ItemIcon_Prefab, parent);
		prefab.transform.localScale = new Vector3 (scale, scale, scale);
		return prefab;
	}

	/// <summary>
	/// The icon always sorts one above the background, and both sort above the given base.
	/// </summary>
	public int drawOrder
	{
		set
		{
			this.backgroundSprite.SortingOrder = value + 1;
			this.iconSprite.SortingOrder = value + 2;
		}
	}

	public float alpha 
	{
		set
		{
			backgroundSprite.color = new Color (1f, 1f, 1f, value);
			iconSprite.color = new Color (1f, 1f, 1f, value);
		}
	}

	public void Setup(Data.ItemData itemData, int drawOrder)
	{
		this.drawOrder = drawOrder;

		Setup (itemData);
	}

	public void Setup(Data.ItemData itemData)
	{
		this.itemData = itemData;

		if (itemData == null)
		{
			this.iconSprite.GetComponent<Renderer> ().enabled = false;
		}
		else
		{
			this.iconSprite.GetComponent<Renderer> ().enabled = true;
			this.iconSprite.SetSprite (itemData.spriteName);
			this.alpha = 1;
		}
	}

	public void Setup()
	{
		this.Setup (null);
	}

}
