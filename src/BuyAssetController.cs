/*
 * Runs the shop for coins and diamonds: a lazily created singleton shows a shop panel, passes
 * button input to it, and drives in-app billing for diamond purchases. A diamond buy goes from
 * store purchase, to a server request carrying the purchase token, to a store consume, to a result
 * dialog; a coin buy is a single server request. Results come back through billing event handlers
 * that call the stored callback fields, so a new query, purchase or consume replaces the callback
 * of one still pending. The isBusy flag blocks button input while any of these flows runs.
 */
using UnityEngine;
using API.Database;
using System;
using System.Linq;
using System.Collections.Generic;
using Data;

public class BuyAssetController : UIComponent {

	/// <summary>
	/// Set by GetThirdPartyList; called with true once store prices are applied, or with false when
	/// billing is unsupported or the inventory query fails.
	/// </summary>
	private Action<bool>		onGetProductList;
	/// <summary>
	/// Replaced by every ConsumeProduct call and invoked by the consume success and fail handlers
	/// with the matching flag.
	/// </summary>
	private Action<bool>		onConsumed;
	/// <summary>
	/// Set for each purchase by PurchaseDiamondsFlowGoogle; on success it receives the store's
	/// purchase token.
	/// </summary>
	private Action<string>		onPurchasedSuccess;
	private Action				onPurchaseFail;
	
	/// <summary>
	/// Backing field for instance, filled on first access.
	/// </summary>
	private static	BuyAssetController _instance;
			public	Canvas[]	canvases;
			public	Action		onBack;
			public	Transform	shopPanelContainer_T;
			public	GameObject	shopPanelPrefab;
	private	ShopPanel	shopPanel;
			public	Transform	IllustrationJoint_T;
			public	Transform	kapuIllustration_T;
			public	Transform	pagoIllustration_T;
			public	tk2dSprite	kapuSprite;
			public	tk2dSprite	pagoSprite;

    /// <summary>
    /// Starts true, so input is ignored until Show has built a panel; each purchase flow sets it
    /// again and clears it on completion or through its error dialog.
    /// </summary>
    private bool isBusy = true;

    #region Google
    /// <summary>
    /// Called once from Setup when the singleton is created; OnDestroy removes the same handlers,
    /// so a destroyed controller stops receiving the static events.
    /// </summary>
    private void SetupEvents()
    {
        GoogleIAB.enableLogging(true);

        // Listen to all billing events
        GoogleIABManager.billingSupportedEvent += OnBillingSupported;
        GoogleIABManager.billingNotSupportedEvent += OnBillingNotSupported;
        GoogleIABManager.queryInventorySucceededEvent += OnGetListSucceeded;
        GoogleIABManager.queryInventoryFailedEvent += OnGetListFail;
        GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
        GoogleIABManager.purchaseFailedEvent += OnPurchaseFail;
        GoogleIABManager.consumePurchaseSucceededEvent += OnConsumeSucceeded;
        GoogleIABManager.consumePurchaseFailedEvent += OnConsumeFail;

    }

    private void OnDestroy()
    {
        // Remove all event handlers
        GoogleIABManager.billingSupportedEvent -= OnBillingSupported;
        GoogleIABManager.billingNotSupportedEvent -= OnBillingNotSupported;
        GoogleIABManager.queryInventorySucceededEvent -= OnGetListSucceeded;
        GoogleIABManager.queryInventoryFailedEvent -= OnGetListFail;
        GoogleIABManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
        GoogleIABManager.purchaseFailedEvent -= OnPurchaseFail;
        GoogleIABManager.consumePurchaseSucceededEvent -= OnConsumeSucceeded;
        GoogleIABManager.consumePurchaseFailedEvent -= OnConsumeFail;
    }

    /// <summary>
    /// The callbacks are stored before the purchase starts because the result arrives later,
    /// through OnPurchaseSucceeded or OnPurchaseFail.
    /// </summary>
    private void PurchaseDiamondsFlowGoogle(string thirdPartyId, Action<string> onPurchasedSuccess, Action onPurchaseFail)
    {
        this.onPurchasedSuccess = onPurchasedSuccess;
        this.onPurchaseFail = onPurchaseFail;

        GoogleIAB.purchaseProduct(thirdPartyId);
    }

    #region Queries
    /// <summary>
    /// Billing support triggers an inventory query, whose result arrives in OnGetListSucceeded.
    /// </summary>
    void OnBillingSupported()
    {
        QueryInventory();
    }

    /// <summary>
    /// Only Android diamond products with a non-empty store id are queried; for ids "a", "" and "b"
    /// the query asks for "a" and "b".
    /// </summary>
    private void QueryInventory()
    {
        List<string> skus = new List<string>();
        Game.runtimeData.productDiamonds.ForEach(delegate (DiamondProduct diamondProduct) 
        {
            if (diamondProduct.thirdPartyPlatform == DiamondProduct.ThirdPartyPlatform.ANDROID && !string.IsNullOrEmpty(diamondProduct.thirdPartyProductId))
            {
                skus.Add(diamondProduct.thirdPartyProductId);
            }
        });

        GoogleIAB.queryInventory(skus.ToArray());
    }
    
    /// <summary>
    /// Works as a loop over unconsumed purchases: the first one is sent to the server, consumed and
    /// removed, and the method calls itself again with the shorter list. Only an empty list leads
    /// to the price pass and onGetProductList(true). With three pending purchases that is three
    /// server-and-consume rounds, then the price pass.
    /// </summary>
    void OnGetListSucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        purchases.ForEach(delegate(GooglePurchase purchase)
        {
        });
        skus.ForEach(delegate(GoogleSkuInfo sku)
        {
        });

        if (purchases == null || purchases.Count == 0)
        {
            for (int i = 0; i < Game.runtimeData.productDiamonds.Count(); ++i)
            {
                // An Android product is available only when the store returned a matching SKU,
                // whose price string then replaces displayPrice; products for any other platform
                // become unavailable.
                if (Game.runtimeData.productDiamonds[i].thirdPartyPlatform == DiamondProduct.ThirdPartyPlatform.ANDROID)
                {
                    bool result = false;
                    foreach (GoogleSkuInfo skuInfo in skus)
                    {
                        // The result flag keeps the first matching SKU's price if the store lists
                        // the same id twice.
                        if (!result && skuInfo.productId == Game.runtimeData.productDiamonds[i].thirdPartyProductId)
                        {
                            result = true;
                            Game.runtimeData.productDiamonds[i].displayPrice = skuInfo.price;
                        }
                    }
                    Game.runtimeData.productDiamonds[i].isAvailable = result;
                }
                else
                {
                    Game.runtimeData.productDiamonds[i].isAvailable = false;
                }
            }
            
            onGetProductList(true);
        }
        else
        {
            // Server success, failure and duplicate all consume the purchase and continue the
            // loop; only success also shows the restored-diamonds dialog, and its OK button is
            // what continues.
            API.Purchase.DiamondAndroid request = new API.Purchase.DiamondAndroid(purchases[0].productId, purchases[0].purchaseToken,
                    diamondAdded =>
                    {
                        ConsumeProduct(purchases[0].productId, () =>
                        {
                            // Removal waits until the consume completes, so purchases[0] still
                            // refers to this purchase inside the callbacks.
                            purchases.RemoveAt(0);

                            OnBuyDiamondsCompleted(diamondAdded, () => { OnGetListSucceeded(purchases, skus); });
                        });
                    },
                    () =>
                    {
                        ConsumeProduct(purchases[0].productId, () =>
                        {
                            purchases.RemoveAt(0);
                            OnGetListSucceeded(purchases, skus);
                        });
                    },
                    () =>
                    {
                        ConsumeProduct(purchases[0].productId, () =>
                        {
                            purchases.RemoveAt(0);
                            OnGetListSucceeded(purchases, skus);
                        });
                    });

            request.Request();
        }
    }
    #endregion

    #region Consumes
    /// <summary>
    /// The bool is ignored, so onComplete runs whether the consume succeeded or failed.
    /// </summary>
    void ConsumeProduct(string productId, Action onComplete)
    {
        onConsumed = delegate(bool result)
        {
            onComplete();
        };
        GoogleIAB.consumeProduct(productId);

    }

    /// <summary>
    /// Routes a failed consume to onFail instead of onComplete.
    /// </summary>
    void ConsumeProduct(string productId, Action onComplete, Action onFail)
    {
        onConsumed = delegate (bool result)
        {
            if (result)
            {
                onComplete();
            }
            else
            {
                onFail();
            }
        };
        GoogleIAB.consumeProduct(productId);
    }
    #endregion

    #region Result
    void OnPurchaseSucceeded(GooglePurchase purchase)
    {
        onPurchasedSuccess(purchase.purchaseToken);
    }

    /// <summary>
    /// Only the success flag is passed on; the consumed purchase is not compared with the product
    /// the pending ConsumeProduct asked for.
    /// </summary>
    void OnConsumeSucceeded(GooglePurchase purchase)
    {
        onConsumed(true);
    }
    #endregion

    #region Fails
    void OnBillingNotSupported(string errorMessage)
    {
        onGetProductList(false);
    }

    void OnGetListFail(string errorMessage)
    {
        onGetProductList(false);
    }

    /// <summary>
    /// Logs the store message and error code before running the caller's failure callback.
    /// </summary>
    void OnPurchaseFail(string errorMessage, int errorCode)
    {
        Debug.LogError("OnPurchaseFail:" + errorMessage + " | Code:" + errorCode);
        onPurchaseFail();
    }

    void OnConsumeFail(string errorMessage)
    {
        onConsumed(false);
    }
    #endregion
    #endregion

    /// <summary>
    /// On first access, loads the prefab under the shop camera container at z -100, scales it by
    /// the camera ratio, then runs Setup once.
    /// </summary>
    private static BuyAssetController instance {
		get {
			if(_instance == null) {
				_instance	= PrefabLoader.Load<BuyAssetController>(PrefabID.BuyAssetController_Prefab, Game.GetActivity().buyAssetCameraContainer_T, new Vector3(0, 0, -100));
				_instance.transform.localScale	= new Vector3(Game.GetBuyAssetCamera().ratio, Game.GetBuyAssetCamera().ratio, 1f);
				_instance.Setup();
			}
			return _instance;
		}
	}
	
	public static void BuyDiamond (Action onBack) {
		instance.Show(ShopMode.DIAMOND, onBack);
	}
	
	public static void BuyCoin (Action onBack) {
		instance.Show(ShopMode.COIN, onBack);
	}
	
	/// <summary>
	/// Gives both canvases the shop camera and draws the two sprites at sorting order 3000. The
	/// hidden illustrations are placed at opposite corners: top-left at (-w/2, h/2) and
	/// bottom-right at (w/2, -h/2). The joint is shown only when the canvas is wider than 1300.
	/// </summary>
	private void Setup () {
		SetupEvents();

        canvases[0].worldCamera	= Game.GetBuyAssetCamera().GetComponent<Camera>();
		canvases[1].worldCamera	= Game.GetBuyAssetCamera().GetComponent<Camera>();
		
		kapuSprite.SortingOrder	= 3000;
		pagoSprite.SortingOrder	= 3000;

		kapuIllustration_T.gameObject.SetActive(false);
		pagoIllustration_T.gameObject.SetActive(false);	
		
		kapuIllustration_T.localPosition	= new Vector3((canvasWidth / -2f), (canvasHeight / 2f));
		pagoIllustration_T.localPosition	= new Vector3((canvasWidth / 2f), (canvasHeight / -2f));
		
		IllustrationJoint_T.gameObject.SetActive(canvasWidth > 1300);
	}
	
	/// <summary>
	/// Closes any open panel, fetches purchase data from the server, then for coins builds the
	/// panel directly. For diamonds it shows a loading dialog, queries store prices, closes the
	/// dialog, runs the restore step and then builds the panel. isBusy is cleared only after the
	/// panel exists.
	/// </summary>
	public void Show (ShopMode shopMode, Action onBack = null) {
		// A null onBack keeps the earlier one, so reopening in diamond mode from the
		// insufficient-diamonds dialog keeps the original back action.
		if(onBack != null) { this.onBack = onBack; }
		
		isBusy					= true;
		
		Dismiss(delegate {
			(new GetPurchase(delegate
			{	
				if(shopMode == ShopMode.COIN)
				{
					shopPanel 	= ShopPanel.CreateAndShow(this, shopMode);
					isBusy		= false;
				}
				else{
					DialogController.ShowLoading(delegate
					{
						// The panel is built whether or not the price query succeeded.
						GetThirdPartyList(delegate (bool result)
						{
							DialogController.DismissCurrent(delegate
							{
								#region restore diamond order
								RestoreTransaction(delegate
								{
									shopPanel = ShopPanel.CreateAndShow(this, shopMode);
									isBusy = false;
								});
								#endregion
								
							});
						});
					});
				}
			})).Request();
		});
	}
	
	/// <summary>
	/// An open panel animates out before onComplete runs; with no panel, onComplete runs at once.
	/// </summary>
	public void Dismiss (Action onComplete) {
		if(shopPanel != null) {
			shopPanel.WalkOutAndDestroy(onComplete);
		}
		else {
			onComplete();
		}
	}
	
	/// <summary>
	/// On every physics step the shop camera is enabled only while a panel exists. The two sprites
	/// ease with the panel's alpha: at 0 both sit at x 0 and are invisible, at 1 they reach x 120
	/// and -120 and are opaque.
	/// </summary>
	void FixedUpdate ()
	{
		Game.GetBuyAssetCamera().GetComponent<Camera>().enabled	= shopPanel != null;
		if(shopPanel != null)
		{
			kapuSprite.transform.localPosition	= new Vector3(Easing.EaseOutCirc(0f, 120f, shopPanel.alpha), -250f, 0f);
			pagoSprite.transform.localPosition	= new Vector3(Easing.EaseOutCirc(0f, -120f, shopPanel.alpha), 255f, 0f);
			kapuSprite.color					= new Color(1f, 1f, 1f, shopPanel.alpha);
			pagoSprite.color					= new Color(1f, 1f, 1f, shopPanel.alpha);
		}
	}
	
	/// <summary>
	/// Static entry for button input; reading instance creates the controller if none exists yet.
	/// </summary>
	public static void OnButtonEventListener (ButtonEventId buttonEventId, TouchEvent touchEvent, Button button) {
		instance._OnButtonEventListener(buttonEventId, touchEvent, button);
	}
	
	/// <summary>
	/// Input is dropped while busy. An UP event is first delivered as a tap, and then every event,
	/// UP included, goes to the panel's general handler.
	/// </summary>
	void _OnButtonEventListener (ButtonEventId buttonEventId, TouchEvent touchEvent, Button button) {
		if(isBusy)
			return;
		
		if(buttonEventId == ButtonEventId.UP) {
			if(shopPanel != null) {
				shopPanel.OnButtonTap(button);
			}
		}
		
		if(shopPanel != null) {
			shopPanel.OnButtonEvent(button, buttonEventId, touchEvent);
		}
	}
	
	/// <summary>
	/// Keeps input blocked for the whole purchase; success shows the completion dialog and
	/// refreshes the panel list, and a store failure shows the fail dialog.
	/// </summary>
	public void OnBuyDiamonds(DiamondProduct diamondProduct)
	{
		isBusy = true;
        PurchaseDiamondsFlow(diamondProduct, delegate(int count)
		{
			isBusy = false;          
            OnBuyDiamondsCompleted(diamondProduct, count, null);
			shopPanel.RefreshList();
		},
		delegate
		{
            isBusy = false;
			OnBuyDiamondsFail();
		});
	}
		
	void OnBuyDiamondsCompleted(DiamondProduct diamondProduct, int count, System.Action onComplete = null)
	{
		DialogSetting dialogSetting = new DialogSetting();
		dialogSetting.SetTitle("@shop.dialog.purchase.diamond.complete.title");
		dialogSetting.SetSubTitle("@shop.dialog.purchase.diamond.complete.description#@gain#" + Common.NumberText(count) + "#@current#" + Game.runtimeData.user.gameDiamond.diamondString + "#");
		dialogSetting.SetObject(DialogPresetIcon.Create().SetupShopGemsIcon(diamondProduct), 1f);
        dialogSetting.AddButton("@button.ok", delegate
        {
            if (onComplete != null)
            {
                onComplete();
            }
        } , true);
        
        DialogController.Show(dialogSetting);

        Game.GetActivity().SetGAEvent(GoogleAnalyticsEventCategory.BuyGems, "Complete", "Gems", count);
    }

    /// <summary>
    /// Dialog for a purchase recovered from inventory, with a count-based icon, a sound and its own
    /// analytics action.
    /// </summary>
    void OnBuyDiamondsCompleted(int count, System.Action onComplete = null)
    {
        DialogSetting dialogSetting = new DialogSetting();
        dialogSetting.SetTitle("@shop.dialog.purchase.diamond.complete.title");
        dialogSetting.SetSubTitle("@shop.dialog.purchase.diamond.complete.description#@gain#" + Common.NumberText(count) + "#@current#" + Game.runtimeData.user.gameDiamond.diamondString + "#");
        dialogSetting.SetObject(DialogPresetIcon.Create().SetupShopGemsIcon(count), 1f);
        // Not closed by its own button: the next restore dialog or the shop's DismissCurrent
        // closes it, which a second dismiss of a closing dialog would never finish.
        dialogSetting.AddButton("@button.ok", delegate
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }, false);

        DialogController.Show(dialogSetting);
        AudioManager.sfx.Play(SfxIds.UI_GEM_USE);
        Game.GetActivity().SetGAEvent(GoogleAnalyticsEventCategory.BuyGems, "Restore", "Gems", count);
    }

    /// <summary>
    /// Shown when the store purchase itself fails; OK clears isBusy.
    /// </summary>
    void OnBuyDiamondsFail ()
	{
        DialogSetting dialogSetting = new DialogSetting();
        dialogSetting.SetTitle("@shop.dialog.purchase.diamond.fail.title");
        dialogSetting.SetSubTitle("@shop.dialog.purchase.diamond.fail.description");
        dialogSetting.AddButton("@button.ok", delegate
        {
            isBusy = false;
        }, true);
        
        DialogController.Show(dialogSetting);
	}

    /// <summary>
    /// On a server order failure the flow's own callbacks never run and nothing is consumed, so
    /// this OK button is what clears the isBusy set by OnBuyDiamonds.
    /// </summary>
    void OnBuyDiamondsOrderFail()
    {
        DialogSetting dialogSetting = new DialogSetting();
        dialogSetting.SetTitle("@error.purchase.fail.title");
        dialogSetting.SetSubTitle("@error.purchase.fail.message");
        dialogSetting.AddButton("@button.ok", delegate
        {
            isBusy = false;
        }, true);

        DialogController.Show(dialogSetting);
    }
    /// <summary>
    /// Same role as the failure dialog, for an order the server reports as already claimed.
    /// </summary>
    void OnBuyDiamondsOrderDuplicate()
    {
        DialogSetting dialogSetting = new DialogSetting();
        dialogSetting.SetTitle("@error.purchase.claimed.title");
        dialogSetting.SetSubTitle("@error.purchase.claimed.message");
        dialogSetting.AddButton("@button.ok", delegate
        {
            isBusy = false;
        }, true);

        DialogController.Show(dialogSetting);
    }

    /// <summary>
    /// With enough diamonds the user confirms before the server purchase; otherwise the dialog
    /// offers to switch the shop to diamond mode.
    /// </summary>
    public void OnBuyCoins(CoinProduct coinProduct)
	{
		if(coinProduct.isEnoughDiamondToBuy)
		{
			DialogSetting dialogSetting = new DialogSetting();
			dialogSetting.SetTitle("@shop.dialog.purchase.coin.title#@productName#" + coinProduct.displayName + "#");
			dialogSetting.SetSubTitle("@shop.dialog.purchase.coin.description#@productName#" + coinProduct.displayName + "#@diamond#" + coinProduct.diamondPrice.diamondString + "#");
			dialogSetting.SetObject(DialogPresetIcon.Create().SetupShopCoinsIcon(coinProduct), 1f);
			dialogSetting.SetCancelButton();
			dialogSetting.AddButton("@shop.dialog.buy.action", delegate
			{
				PurchaseCoinsFlow(coinProduct, OnBuyCoinsCompleted);
			}, true);
			
			DialogController.Show(dialogSetting);
		}
		else {
			DialogSetting dialogSetting = new DialogSetting();
			dialogSetting.SetTitle("@error.diamond.insufficient.title");
			dialogSetting.SetSubTitle("@error.diamond.insufficient.message#@diamondNeed#" + coinProduct.diamondPrice.diamondString + "#");
			dialogSetting.SetCancelButton();
			dialogSetting.AddButton("@error.diamond.insufficient.action", delegate
			{
				Show(ShopMode.DIAMOND);
			}, true);
			
			DialogController.Show(dialogSetting);
		}
	}
	
	void OnBuyCoinsCompleted(CoinProduct coinProduct, int count)
	{
		DialogSetting dialogSetting = new DialogSetting();
		dialogSetting.SetTitle("@shop.dialog.purchase.coin.complete.title");
		dialogSetting.SetSubTitle("@shop.dialog.purchase.coin.complete.description#@gain#" + Common.NumberText(count) + "#@current#" + Game.runtimeData.user.gameCoin.coinString + "#");
		dialogSetting.SetObject(DialogPresetIcon.Create().SetupShopCoinsIcon(coinProduct), 1f);
		dialogSetting.AddButton("@button.ok", null, true);
		
		DialogController.Show(dialogSetting);

		AudioManager.sfx.Play(SfxIds.UI_COIN_USE);

		Game.GetActivity().SetGAEvent(GoogleAnalyticsEventCategory.BuyCoins, "Complete", "Coins", count);
	}
	
	/// <summary>
	/// Server-side coin purchase; the callback receives the number of coins granted.
	/// </summary>
	private void PurchaseCoinsFlow(CoinProduct coinProduct, Action<CoinProduct, int> onComplete)
	{
		API.Purchase.Coin request = new API.Purchase.Coin(coinProduct, delegate (int count) 
		{
		    onComplete(coinProduct, count);
		});
		request.Request();
	}
	
	/// <summary>
	/// The store purchase yields a token, and the server checks it with the product id. Only after
	/// server success is the product consumed and onComplete given the diamonds added; a server
	/// failure or duplicate shows a dialog without a consume.
	/// </summary>
	private void PurchaseDiamondsFlow (DiamondProduct diamondProduct, Action<int> onComplete, Action onFail)
	{
        PurchaseDiamondsFlowGoogle(diamondProduct.thirdPartyProductId,
            delegate (string token)
            {
                API.Purchase.DiamondAndroid request = new API.Purchase.DiamondAndroid(diamondProduct.thirdPartyProductId, token,
                    diamondAdded =>
                    {
                        ConsumeProduct(diamondProduct.thirdPartyProductId, () => { onComplete(diamondAdded); });
                    },
                    OnBuyDiamondsOrderFail,
                    OnBuyDiamondsOrderDuplicate);

                request.Request();
            }, onFail);
    }

    /// <summary>
    /// Runs onComplete at once; it is the last step before the diamond panel is built.
    /// </summary>
    void RestoreTransaction(System.Action onComplete)
    {
        onComplete();
    }

    /// <summary>
    /// Stores the result callback for the billing handlers before starting the query, because the
    /// handlers may fire as soon as the query is sent.
    /// </summary>
    void GetThirdPartyList(Action<bool> onGetProductList)
    {
        this.onGetProductList = onGetProductList;
        QueryInventory();
    }
}
