/*
 * A pooled sprite showing a jewel's icon. Every Setup overload turns its input into a jewel id,
 * builds a new Data.Jewel from it, and shows that jewel's icon sprite. The alpha and drawOrder
 * properties write straight to the sprite.
 */
using UnityEngine;

public class JewelIcon : UIComponent
{
	public tk2dSprite iconSprite;

	[HideInInspector]
	public Data.Jewel jewelData;

	public static JewelIcon Create(Transform parent)
	{
		JewelIcon prefab = UIComponentPool.Load<JewelIcon>(PrefabID.JewelIcon_Prefab, parent);
		return prefab;
	}

	public float alpha
	{
		set
		{
			iconSprite.color = new Color (1f, 1f, 1f, value);
		}
	}

	public int drawOrder
	{
		set
		{
			this.iconSprite.SortingOrder = value;
		}
	}

	public void Setup(Data.Jewel jewelData) 
	{
		Setup (jewelData.jewelId);
	}

	public void Setup(JewelPreset preset)
	{
		Setup (preset.id);
	}

	public void Setup(int jewelId)
	{
		this.jewelData = new Data.Jewel (jewelId);

		this.iconSprite.SetSprite (jewelData.iconTextureSpriteName);
	}

}
