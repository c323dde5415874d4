/*
 * A button showing a fairy icon with background, border, border tag and an optional stock count.
 * Setup stores the fairy and applies the draw order and sprites. In grid mode it checks the
 * current user's stock and either shows the count or dims the whole icon through maxAlpha.
 */
using UnityEngine;
using Data;

public class FairyIcon : Button {

	[HideInInspector]public Fairy fairyData;
	
	public tk2dSprite backgroundSprite;
	public tk2dSprite iconSprite;
	public tk2dSprite borderSprite;
	public tk2dSprite borderTagSprite;
	public tk2dSlicedSprite quantityLabelPanel;
	
	Label _quantityLabel;
	float _maxAlpha = 1;
	
	public static FairyIcon Create(Transform parent){
		FairyIcon fi = UIComponentPool.Load<FairyIcon>(PrefabID.FairyIcon_Prefab,parent);
		return fi;
	}
	
	/// <summary>
	/// Created on first use under the quantity panel. The drawOrder setter reads it, so Setup
	/// always creates it.
	/// </summary>
	Label quantityLabel{ get{
			if(_quantityLabel == null){
				_quantityLabel = AddLabel(quantityLabelPanel.transform)
					.SetTextAnchor(TextAnchor.LowerCenter)
						.SetSize(6.5f)
						.SetColor(new Color(1f,1f,1f,1f))
						.SetBorder(true,new Color(0.7f,0.7f,0.7f));
			}
			return _quantityLabel;
		}}
	
	float maxAlpha{ set{
			_maxAlpha = value;
			// Reapplies alpha so the sprites take the new cap at once.
			alpha = 1;
		}get{
			return _maxAlpha;
		}}

	public float alpha{set{
			// The final alpha is the value times the cap: with maxAlpha 0.3, an alpha of 0.5 gives
			// 0.15.
			spritesAlpha = value * maxAlpha;
		}}
	
	public int drawOrder{set{
			// Layers from the bottom up: background, icon, quantity panel, border, tag, then the
			// count label.
			backgroundSprite.SortingOrder = value+1;
			iconSprite.SortingOrder = value+2;
			quantityLabelPanel.SortingOrder = value+3;
			borderSprite.SortingOrder = value+4;
			borderTagSprite.SortingOrder = value+5;
			quantityLabel.SetDrawOrder(value+6,DrawLayerIds.DEFAULT).Commit();
		}}
	
	public void Setup(int fairyId, int drawOrder = 0){
		Setup(new Fairy(fairyId),drawOrder);
	}
	
	public void Setup(Fairy fairyData, int drawOrder = 0, bool isGrid = false){
		this.fairyData = fairyData;
		this.drawOrder = drawOrder;
		iconSprite.SetSprite(fairyData.iconSpriteName);
		borderSprite.SetSprite(fairyData.iconBorderSpriteName);
		borderTagSprite.SetSprite(fairyData.iconBorderTagSpriteName);
		
		// Fairy id 0 hides the border tag.
		borderTagSprite.GetComponent<Renderer>().enabled = fairyData.fairyId == 0 ? false : true;
		
		if(isGrid){
			UserFairy fairy = new UserFairy(Game.runtimeData.user,fairyData);
			// In stock: the count panel shows only for positive ids. Out of stock: the icon dims
			// to 0.3 and the panel is hidden.
			if(fairy.isInStock){
				maxAlpha = 1;
				quantityLabelPanel.gameObject.SetActive(fairy.fairyId > 0);
				quantityLabel.SetText(Common.NumberText(fairy.stockCount)).Commit();
			}else{
				maxAlpha = 0.3f;
				quantityLabelPanel.gameObject.SetActive(false);
			}
		}else{
			quantityLabelPanel.gameObject.SetActive(false);
		}
	}
}
