/*
 * Stand-alone shop product button that displays either a diamond product or a coin product. Each
 * Setup overload stores one product and clears the other, so shopMode can tell which one is shown.
 * _Setup then either hides the content or creates the labels once and fills them for that mode.
 * Walk-in and walk-out slide the content horizontally, fade it through alpha and switch the
 * collider on or off.
 */
using UnityEngine;


public class ShopProductItem : Button {
	//Data
	public Data.DiamondProduct diamondProduct;
	public Data.CoinProduct coinProduct;


	//UI
	public Transform mainJoint_T;

	public tk2dSprite iconSprite;
	public tk2dSprite priceSprite;
	public tk2dSlicedSprite headerSprite;

	public Transform titleLabelContainer_T; Label titleLable;
	public Transform priceLabelContainer_T; Label priceLable;

	public Transform diamondCountLabelContainer_T; Label diamondCountLabel;
	public Transform diamondSpecialLabelContainer_T; Label diamondSpecialLabel;
	public Transform diamondAdditionJoint_T;
	public Transform diamondSpecialJoint_T;
	public tk2dBaseSprite backgroundSprite;

	Color nameLabelColor = Common.HexToColor("#ffffff");
	Color priceLabelColor = UIConfig.titleTextColor;
	/// <summary>
	/// Starts fully transparent, so the header stays invisible until SetupUIs assigns a colour for
	/// the mode.
	/// </summary>
	public Color headerSpriteColor = new Color(0,0,0,0);


	//Create And Setup
	public static ShopProductItem Create(Transform parent){
		// Loaded from the component pool and reset to the hidden walk state before it is parented
		// and its scale is set to one.
		var shopProductItem = UIComponentPool.Load<ShopProductItem>(PrefabID.ShopProductItem_Prefab, null);
		shopProductItem.OnWalkInOut(0);
		shopProductItem.transform.SetParent(parent);
		shopProductItem.transform.localScale = Vector3.one;
		return shopProductItem;
	}

	/// <summary>
	/// Diamond takes priority over coin; with neither product set the result is NONE.
	/// </summary>
	public ShopMode shopMode {
		get {
			if (diamondProduct != null){
				return ShopMode.DIAMOND;
			} else if (coinProduct != null){
				return ShopMode.COIN;
			}
			return ShopMode.NONE;
		}
	}

    public float alpha {
        set {
            spritesAlpha = value;
            // Multiplying by (1,1,1,value) keeps the header's tint and scales only its alpha; for
            // example, alpha 0.5 halves the header's opacity.
            headerSprite.color = headerSpriteColor * new Color(1,1,1,value);

            if (titleLable != null) titleLable.alpha = value;
            if (priceLable != null) priceLable.alpha = value;
            if (diamondCountLabel != null) diamondCountLabel.alpha = value;
            if (diamondSpecialLabel != null) diamondSpecialLabel.alpha = value;
        }
    }

    public int drawOrder {
        set {
            spritesDrawOrder = value;

            // Labels are placed 10 above the sprites. This setter assumes SetupUIs has already
            // created all four labels.
            titleLable.drawOrder = value + 10;
            priceLable.drawOrder = value + 10;
			diamondCountLabel.drawOrder = value + 10;
			diamondSpecialLabel.drawOrder = value + 10;
        }
    }


    public void Setup(Data.CoinProduct coinProduct, int drawOrder){
        this.coinProduct = coinProduct;
        // The other product is cleared so that shopMode cannot report the wrong mode for a reused
        // item.
        this.diamondProduct = null;
        _Setup();
        // Draw order is set after _Setup, once the labels may exist.
        this.drawOrder = drawOrder;
	}
    public void Setup(Data.DiamondProduct diamondProduct, int drawOrder){
    	this.coinProduct = null;
        this.diamondProduct = diamondProduct;
        _Setup();
        this.drawOrder = drawOrder;
	}
    void _Setup(){
       	if (this.shopMode != ShopMode.NONE){
	        mainJoint_T.gameObject.SetActive(true);

			SetupUIs();
			SetupButton();
		} else {
	        // With no product the whole content is hidden and no labels are created.
	        mainJoint_T.gameObject.SetActive(false);
		}
	}

	void SetupUIs(){
		// Each label is created only once per item, so a pooled item being set up again reuses its
		// labels.
		if (titleLable == null){
			titleLable = Label.Create(titleLabelContainer_T)
				.SetColor(this.nameLabelColor)
				.SetTextAnchor(TextAnchor.MiddleCenter)
				.SetSize(6)
				.SetBold(true);
		}
		
		if (priceLable == null){
			priceLable = Label.Create(priceLabelContainer_T)
				.SetColor(this.priceLabelColor)
				.SetTextAnchor(TextAnchor.MiddleCenter)
				.SetSize(5.8f);
		}
		
		if (diamondCountLabel == null){
			diamondCountLabel = Label.Create(diamondCountLabelContainer_T)
				.SetColor(Common.HexToColor("#ffffff"))
				.SetSize(6.5f)
				.SetTextAnchor(TextAnchor.MiddleCenter)
				.SetBorder(true, Common.HexToColor("#18184a"))
				.SetBold(true);
		}

		if (diamondSpecialLabel == null){
			diamondSpecialLabel = Label.Create(diamondSpecialLabelContainer_T)
				.SetColor(Common.HexToColor("#ffffff"))
				.SetSize(5)
				.SetTextAnchor(TextAnchor.MiddleCenter)
				.SetBorder(true, Common.HexToColor("#bb671d"))
				.SetBold(true);
            // Lowers the badge text by 3 units inside its container.
            diamondSpecialLabel.localY = -3;
		}

		if (this.shopMode == ShopMode.DIAMOND){
			// The colour is stored as well as applied so that the alpha setter can later scale it.
			this.headerSpriteColor = new Color(0.1176471f, 0.3137255f, 0.4705882f, 1);
			headerSprite.color = new Color(0.1176471f, 0.3137255f, 0.4705882f, 1);
			titleLable.SetText(diamondProduct.displayName).Commit();
			priceLable.SetText(diamondProduct.displayPrice).Commit();
			priceLable.localX = 0;
			iconSprite.SetSprite(diamondProduct.spriteName);
			// Diamond prices carry no price icon, so the label stays centred at x 0.
			priceSprite.GetComponent<Renderer>().enabled = false;


			diamondCountLabel.SetText(Common.NumberText(diamondProduct.diamonds)).Commit();
			diamondSpecialLabel.SetText("@ui.shop.onceOnly").Commit();

			diamondAdditionJoint_T.gameObject.SetActive(true);
			// The once-only badge is shown only for products flagged as buy-once.
			diamondSpecialJoint_T.gameObject.SetActive(diamondProduct.isBuyOnceOnly);
		} else if (this.shopMode == ShopMode.COIN){
			this.headerSpriteColor = new Color(0.9803922f, 0.627451f, 0, 1);
			headerSprite.color = new Color(0.9803922f, 0.627451f, 0, 1);
			titleLable.SetText(coinProduct.displayName).Commit();
			// Coin products are priced in diamonds; the price sprite is shown and the label moves
			// 15 units to the right.
			priceLable.SetText(coinProduct.diamondPrice.diamondStringFull).Commit();
			priceLable.localX = 15;
			iconSprite.SetSprite(coinProduct.spriteName);
			priceSprite.GetComponent<Renderer>().enabled = true;

			diamondAdditionJoint_T.gameObject.SetActive(false);

		}
	}


	void SetupButton(){
		// The base sprite is set here, and hover and leave swap between the normal and the
		// selected sprite.
		backgroundSprite.SetSprite("MallPanelOption");
		onHover = () => {
    		backgroundSprite.SetSprite("MallPanelOptionSelected");
		};
		onLeave = () => {
    		backgroundSprite.SetSprite("MallPanelOption");
		};
	}
	//===WalkIn/Out===
	public override void OnWalkIn(float offset){
		// The collider turns on as the item walks in and off as it walks out, so the item cannot
		// be tapped while leaving.
		boxCollider.enabled = true;
		// Slides the content from x 400 to 0 as the offset goes from 0 to 1.
		this.mainJoint_T.localPosition = new Vector3(Easing.EaseOutCubic(400, 0, offset), 0, 0);
		base.OnWalkIn(offset);
	}

    public override void OnWalkOut(float offset){
		boxCollider.enabled = false;
        base.OnWalkOut(offset);
    }

    public override void OnWalkInOut(float offset){
        this.alpha = offset;
        base.OnWalkInOut(offset);
    }

}
