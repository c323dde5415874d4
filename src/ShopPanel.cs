/*
 * Shows the coin or diamond shop as a sliding panel. CreateAndShow instantiates the panel and
 * starts a coroutine that hides it, builds its labels and back button once, fills a horizontal
 * product list and then walks it in. Tapping a list item is routed through OnItemSelected to the
 * BuyAssetController, which also receives mode switches and the back action. Alpha and draw order
 * set on the panel are pushed to every label, list object and extra button, so those children fade
 * and stack together with the panel's sprites.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ShopPanel : UIComponent {
	ShopMode shopMode;


	//Config
	float panelWidth = 1000;
	float panelHeight = 760;


	BuyAssetController buyAssetController;

	//UI
	public Transform mainJoint_T;
	public Transform innerJoint_T;
	public Transform productsContainer_T;

	public Button buyCoinButton;
	public Button buyDiamondButton;

	GrowButton backButton;

	/// <summary>
	/// Fixed slots: index 0 is the title, 1 the coin balance and 2 the diamond balance; the
	/// remaining slots stay null and are skipped by the loops.
	/// </summary>
	Label[] labels = new Label[10];

	public tk2dSlicedSprite maskSprite; 
	public BoxCollider maskCollider;

	//Properties
	public float _alpha;


	public GameObject myCardPrefab;
	ShopProductItem_MyCard shopProductItemMycard;


	List<ShopProductItem> itemList = new List<ShopProductItem>();

	ListArea listArea;


	List<ShopProductItem_ListData> listDatas = new List<ShopProductItem_ListData>();


	/// <summary>
	/// Setup continues asynchronously in a coroutine, so the returned panel is not yet filled or
	/// visible when this method returns.
	/// </summary>
	public static ShopPanel CreateAndShow(BuyAssetController buyAssetController, ShopMode shopMode){
		var shopPanel = Common.InstantiateAt<ShopPanel>(buyAssetController.shopPanelPrefab, buyAssetController.shopPanelContainer_T);
		shopPanel.SetupAndShow(buyAssetController, shopMode);

		if (Game.runtimeData.config.isTapjoyEnable){
			TapjoyService.GetBalance(true);
		}
		
		return shopPanel;
	}
	void SetupAndShow(BuyAssetController buyAssetController, ShopMode shopMode){
		this.buyAssetController = buyAssetController;
		StartCoroutine(_SetupAndShow(shopMode));
	}
	IEnumerator _SetupAndShow(ShopMode shopMode){
		buyAssetController = this.buyAssetController;
		this.shopMode = shopMode;
		// The mask is 10 units larger than the canvas so that no edge shows, and its collider
		// takes the same size to block touches behind the panel.
		maskSprite.dimensions = new Vector2(this.canvasWidth+10, this.canvasHeight+10);
		maskCollider.size = new Vector3(maskSprite.dimensions.x, maskSprite.dimensions.y, 0);
		// Offset 0 makes the panel fully transparent and moves it off screen before the one-frame
		// wait.
		this.OnWalkInOut(0);
		yield return null;



		//Create children elements (Only once for each element)
		if (backButton == null){
			// The null guards create each child only on the first run, so a repeated setup on the
			// same panel reuses them.
			backButton = GrowButton.Create(innerJoint_T)
				.SetPosition(870, -510)
				.SetText("@button.back", 6f)
				.SetSize(200, 55)
				.SetAnchor(AnchorIds.MIDDLE_CENTER)
				.Commit();
		}
		backButton.tapSound = SfxIds.DIALOG_POPDOWN;
		
		if (labels[0] == null){
			labels[0] = AddLabel(innerJoint_T)
				.SetPosition(500, -30)
				.SetTextAnchor(TextAnchor.MiddleCenter)
				.SetColor("#645645")
				.SetSize(8)
				.SetBold(true);
		}
		if (labels[1] == null){
			labels[1] = AddLabel(innerJoint_T)
				.SetPosition(270, -510)
				.SetTextAnchor(TextAnchor.MiddleRight)
				.SetColor("#ffffff")
				.SetSize(6.5f)
				.SetBold(true)
				.SetBorder(true);
		}
		if (labels[2] == null){
			labels[2] = AddLabel(innerJoint_T)
				.SetPosition(530, -510)
				.SetTextAnchor(TextAnchor.MiddleRight)
				.SetColor("#ffffff")
				.SetSize(6.5f)
				.SetBold(true)
				.SetBorder(true);
		}


		//Setup labels
		if (this.shopMode == ShopMode.COIN){
			labels[0].SetText("@ui.shop.coin.title").Commit();

			// The button for the current mode is disabled, which leaves only the other currency's
			// button tappable.
			buyCoinButton.isEnable = false;
			buyDiamondButton.isEnable = true;
		} else if (this.shopMode == ShopMode.DIAMOND){
			labels[0].SetText("@ui.shop.diamond.title").Commit();

			buyCoinButton.isEnable = true;
			buyDiamondButton.isEnable = false;
		}

		OnUserInfoUpdateBC();
		if (this.shopMode == ShopMode.COIN){
			BuildListArea();
		} else {
			BuildListArea();
		}


		// Labels, back button and MyCard item are drawn 30 above the sprites. Setting draw order
		// needs the back button to exist, which is why this comes after it is created.
		drawOrder = 1;
		this.OnWalkInOut(0);
		yield return null;
		// Walks in over 0.25 seconds with no completion action.
		this.WalkIn(()=>{}, 0.25f);
	}

	void OnUserInfoUpdateBC(){
		labels[1].SetText(Game.runtimeData.user.gameCoin.coinString).Commit();
		labels[2].SetText(Game.runtimeData.user.gameDiamond.diamondString).Commit();
	}


	public int drawOrder {
		set {
			spritesDrawOrder = value;
			for(var i=0; i<labels.Length; i++){
				if (labels[i] != null){
					labels[i].drawOrder = value+30;
				}
			}

			// backButton is used without a null check, so this setter may only run after
			// _SetupAndShow has created it.
			backButton.SetDrawOrder(value+30, DrawLayerIds.DEFAULT).Commit();

			if (shopProductItemMycard != null){
				shopProductItemMycard.drawOrder = value +30;
			}
		}
	}

	public float alpha {
		get { return _alpha; }
		set {
			_alpha = value;
			spritesAlpha = value;
			for(var i=0; i<labels.Length; i++){
				if (labels[i] != null){
					labels[i].alpha = value;
				}
			}

			if (listArea != null){
				// Only the list objects currently built by the list area are faded.
				listArea.GetCurrentListObjects<ShopProductItem_ListObject>().ForEach((ShopProductItem_ListObject listObj) => {
					listObj.alpha = value;
				});
			}

			if (shopProductItemMycard != null){
				shopProductItemMycard.alpha = value;
			}

			if (backButton != null){
				backButton.alpha = value;
			}
		}
	}



	//===Event Callbacks===
    public override void OnButtonTap(Button button){
    	// Switching currency goes back through the controller instead of changing this panel's
    	// mode.
    	if (button == buyCoinButton){
			buyAssetController.Show(ShopMode.COIN, null);
		} else if (button == buyDiamondButton){
			buyAssetController.Show(ShopMode.DIAMOND, null);
    	} else if (button == backButton){
			// The balance is requested again with false on close, as opposed to true when the
			// panel opens.
			if (Game.runtimeData.config.isTapjoyEnable){
				TapjoyService.GetBalance(false);
			}
		    // The controller's back callback runs only after the 0.2 second walk-out has finished.
		    WalkOutAndDestroy(()=>{
		    	this.buyAssetController.onBack();
		    }, 0.2f);

    	} else if (button == shopProductItemMycard){
			// The balance labels are refreshed by the first callback; messages from the web view
			// go to OnWebviewMessageReceived.
			Game.GetActivity().OpenURL(Game.runtimeData.config.mycardPaymentAddress, ()=>{
				OnUserInfoUpdateBC();
			}, OnWebviewMessageReceived, true);
    	}

        base.OnButtonTap(button);
	}

	void OnWebviewMessageReceived(UniWebViewMessage message){
		// Acts only on path user with action refresh; any other message is ignored.
		if (message.path == "user"){
			if (message.args.ContainsKey("action") && message.args["action"] == "refresh"){
				new API.User.Refresh(()=>{}).Request(true);
			}
		}
	}

	public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent){
    	if (listArea != null){
    		// The event is forwarded to the list area before the base handler runs.
    		listArea.OnButtonEvent(button, buttonEventId, touchEvent);
    	}
        base.OnButtonEvent(button, buttonEventId, touchEvent);
	}


	//===WalkIn/Out===
	public override void OnWalkInOut(float offset){
		this.alpha = offset;
		maskSprite.color = new Color(0,0,0,0.75f*offset);
		// Offset runs from 0 (hidden) to 1 (shown): the alpha follows it, the mask darkens up to
		// 0.75 and the panel eases from -uiHeight up to 0.
		mainJoint_T.transform.localPosition = new Vector3(0, Easing.EaseOutCubic(-uiHeight, 0, offset), 0);
		base.OnWalkInOut(offset);
	}



	void BuildMyCard(){

		// Places the MyCard item at (480, -20) inside the product container and fills in its fixed
		// texts.
		shopProductItemMycard = this.InstantiateAt<ShopProductItem_MyCard>(myCardPrefab, productsContainer_T);
		shopProductItemMycard.localY = -20f;
		shopProductItemMycard.localX = 480f;

		shopProductItemMycard.Setup();
	}

	void BuildListArea(){
		
		// The old list is destroyed first, so RefreshList can rebuild from scratch.
		if (listArea != null){
			listArea.Destroy();
		}

		listDatas = new List<ShopProductItem_ListData>();
		var listDataIdx = 0;

		// The offerwall entry takes index 0 when present, and the products come after it.
		if (Game.runtimeData.config.isTapjoyEnable && TapjoyService.isPlacementReady("ShopOfferwall")){
			listDatas.Add(new ShopProductItem_ListData(listDataIdx, true));
			// Indexes follow the order of listDatas, which lets OnItemSelected look items up with
			// listDatas[i]. Example: with the offerwall ready and 3 coin products, the coins sit
			// at 1 to 3.
			listDataIdx ++;
		}

		if (shopMode == ShopMode.COIN){
			Game.runtimeData.productCoins.ForEach((Data.CoinProduct coinProduct) => {
				listDatas.Add(new ShopProductItem_ListData(listDataIdx, coinProduct));
				listDataIdx ++;
			});
		} else if (shopMode == ShopMode.DIAMOND) {

			Game.runtimeData.productDiamonds.ForEach((Data.DiamondProduct diamondProduct) => {
				// Diamond products that are not available are skipped without using an index.
				if (diamondProduct.isAvailable){
					listDatas.Add(new ShopProductItem_ListData(listDataIdx, diamondProduct));
					listDataIdx ++;
				}
			});
		}


		var listSetting = new ListArea.Setting {
			direction = Direction.HORIZONTAL,
			canvasSize = new Vector2(950f, 390f), 
			scrollBar = null,
			padding = new RectOffset(10, 10, 20, 10),
			
			itemPrefabId = PrefabID.ShopProductItem_Prefab,
			onListItemTapped = OnItemSelected,
		};

		this.listArea = ListArea.Create(listSetting, productsContainer_T);
		listArea.localX = 5;
		listArea.Build(listDatas.ToArray());
		// The masks are given sorting order 500, which puts them below list objects, since those
		// set their draw order to 510 in Reset.
		listArea.topMask.GetComponent<Renderer>().sortingOrder = 500;
		listArea.bottomMask.GetComponent<Renderer>().sortingOrder = 500;
		listArea.leftMask.GetComponent<Renderer>().sortingOrder = 500;
		listArea.rightMask.GetComponent<Renderer>().sortingOrder = 500;
	}


	public void RefreshList(){
		this.BuildListArea();
	}

	/// <summary>
	/// The selected entry is resolved through listDatas using the tapped index; entries of mode
	/// NONE do nothing.
	/// </summary>
	public void OnItemSelected(int i, ListAreaItemData itemData, ListAreaItemObject itemObject){
		var shopProductItem_listData = listDatas[i];
		if (shopProductItem_listData.shopMode == ShopMode.COIN){
			buyAssetController.OnBuyCoins(shopProductItem_listData.coinProduct);
		} else if (shopProductItem_listData.shopMode == ShopMode.DIAMOND) {
			buyAssetController.OnBuyDiamonds(shopProductItem_listData.diamondProduct);
		} else if (shopProductItem_listData.shopMode == ShopMode.FREE_GEM) {
			// The offerwall opens only if Tapjoy is enabled and its server is ready; otherwise the
			// tap is ignored.
			if (Game.runtimeData.config.isTapjoyEnable && TapjoyService.serverReady){
				TapjoyService.ShowPlacement("ShopOfferwall");
			}
		}
	}

}
