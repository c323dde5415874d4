/*
 * Renders one entry of the shop list. Reset casts the attached list data to the shop entry type
 * and installs the hover sprite swap. It creates the labels only once, then fills them and toggles
 * the icons and the special-offer badge for a coin, diamond or free-gem entry. Finally it centres
 * the product row and sets the draw order above the list masks.
 */
using UnityEngine;


public class ShopProductItem_ListObject : ListAreaItemObject{

	public Transform mainJoint_T;
	public Transform centerJoint_T;
	public Transform productJoint_T;
	public tk2dSlicedSprite backgroundSprite;
	ShopProductItem_ListData productListData;
	public GameObject productCoinIcon;
	public GameObject productGemIcon;


	Color mainTextColor = Common.HexToColor("#ffffff");
	/// <summary>
	/// Used slots: 0 is the name, 1 the amount, 2 the price or description and 3 the special-offer
	/// text.
	/// </summary>
	Label[] labels = new Label[10];

	public tk2dSprite mainIconSprite;
	public Transform specialOfferJoint_T;


    public int drawOrder {
        set {
            spritesDrawOrder = value;

			for(var i=0; i<labels.Length; i++){
				if (labels[i] != null){
					labels[i].drawOrder = value+30;
				}
			}
        }
    }

    public float alpha {
        set {
            spritesAlpha = value;

			for(var i=0; i<labels.Length; i++){
				if (labels[i] != null){
					labels[i].alpha = value;
				}
			}
        }
    }

	public override void Reset() {
		// The cast throws InvalidCastException if the list data is of a different type.
		productListData = (ShopProductItem_ListData)this.listData;
		Button button = this;

		button.onHover = () => {
    		backgroundSprite.SetSprite("MineTypePanelSelected");
		};
		button.onLeave = () => {
    		backgroundSprite.SetSprite("MineTypePanel");
		};
		

		// The null guards let repeated Reset calls reuse the labels that already exist.
		if (labels[0] == null){
			labels[0] = AddLabel(centerJoint_T)
				.SetPosition(0, -35)
				.SetSize(6.5f)
				.SetTextAnchor(TextAnchor.MiddleCenter)
				.SetColor(this.mainTextColor)
				.SetBold(true)
				.SetBorder(true)
				.Commit();
		}
		
		if (labels[1] == null){
			labels[1] = AddLabel(productJoint_T)
				.SetPosition(45, 0)
				.SetSize(7)
				.SetTextAnchor(TextAnchor.MiddleLeft)
				.SetColor(this.mainTextColor)
				.SetBold(true)
				.SetBorder(true)
				.Commit();
		}

		if (labels[2] == null){
			labels[2] = AddLabel(centerJoint_T)
				.SetPosition(0, -330)
				.SetSize(5.5f)
				.SetTextAnchor(TextAnchor.MiddleCenter)
				.SetColor(this.mainTextColor)
				.SetBold(true)
				.SetBorder(true)
				.Commit();
		}
		if (labels[3] == null){
			labels[3] = AddLabel(specialOfferJoint_T)
				.SetSize(5)
				.SetTextAnchor(TextAnchor.MiddleCenter)
				.SetColor("#bb671d")
				.SetBold(true)
				.Commit();
		}


		productCoinIcon.gameObject.SetActive(productListData.shopMode == ShopMode.COIN);
		// Free-gem entries share the diamond icon.
		productGemIcon.gameObject.SetActive(productListData.shopMode == ShopMode.DIAMOND || productListData.shopMode == ShopMode.FREE_GEM);


		if (productListData.shopMode == ShopMode.COIN){
			labels[0].SetText(productListData.coinProduct.displayName).Commit();
			// The coin amount gets a G suffix and its own colour; the colour is set again on each
			// Reset, because a reused object may have shown a diamond entry before.
			labels[1].SetText(Common.NumberText(productListData.coinProduct.coins)+"G").SetColor("#ffd053").Commit();
			labels[2].SetText(productListData.coinProduct.diamondPrice.diamondStringFull).Commit();
			mainIconSprite.SetSprite(productListData.coinProduct.spriteName);

			specialOfferJoint_T.gameObject.SetActive(false);
		} else if (productListData.shopMode == ShopMode.DIAMOND){
			labels[0].SetText(productListData.diamondProduct.displayName).Commit();
			labels[1].SetText(Common.NumberText(productListData.diamondProduct.diamonds)).SetColor("#b6acff").Commit();
			labels[2].SetText(productListData.diamondProduct.displayPrice).Commit();
			labels[3].SetText(productListData.diamondProduct.specialOfferText).Commit();
			mainIconSprite.SetSprite(productListData.diamondProduct.spriteName);

			// The badge is shown only for special offers, while its text is filled for every
			// diamond entry.
			specialOfferJoint_T.gameObject.SetActive(productListData.diamondProduct.isSpecialOffer);

		} else if (productListData.shopMode == ShopMode.FREE_GEM){
			labels[0].SetText("@ui.shop.freegem.title").Commit();
			labels[1].SetText(string.Empty).Commit();
			labels[2].SetText("@ui.shop.freegem.description").Commit();
			mainIconSprite.SetSprite("ShopDiamond000");

			specialOfferJoint_T.gameObject.SetActive(false);
		}

		// The amount label starts at x 45 and is left-anchored, so shifting the joint by half of
		// 45 plus the label width centres the row. Example: with a width of 100 the joint moves to
		// x -72.5.
		productJoint_T.localPosition = new Vector3((labels[1].localX+labels[1].width)/-2f, -90, 0);

		// 510 keeps the entry above the list masks, which ShopPanel sets to 500.
		drawOrder = 510;
		base.Reset();
	}

	
}
