/*
 * Shows a full-screen shop panel that lists coin or diamond products over a dark mask and hands
 * each purchase choice to a BuyAssetController. SetupAndShow stores the controller and starts a
 * coroutine. Across frames, the coroutine sizes the mask, creates the back button and three labels
 * once, and sets the title and mode buttons for the chosen mode. It then fills in the balances,
 * builds a horizontal list of products from runtime data and walks the panel in. OnWalkInOut
 * drives alpha, mask darkness and the slide of mainJoint_T together. Row taps reach
 * OnItemSelected, which relies on row indices matching positions in listDatas.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class Jewel_MountSelectionPanel : UIComponent
{
    private ShopMode shopMode;
    private BuyAssetController buyAssetController;

    public Transform mainJoint_T;
    public Transform innerJoint_T;
    public Transform productsContainer_T;

    public Button buyCoinButton;
    public Button buyDiamondButton;
    private GrowButton backButton;

    public tk2dSlicedSprite maskSprite;
    public BoxCollider maskCollider;

    private float panelWidth = 1000;
    private float panelHeight = 760;

    private List<ShopProductItem> itemList = new List<ShopProductItem>();

    public GameObject myCardPrefab;
    ShopProductItem_MyCard shopProductItemMycard = null;

    private Label[] labels = new Label[10] ;
    public float _alpha;

    private ListArea listArea;
    private List<ShopProductItem_ListData> listDatas = new List<ShopProductItem_ListData>();

    #region Setup

    /// <summary>
    /// The controller is stored before the coroutine starts; the rest of setup spreads over several
    /// frames in _SetupAndShow.
    /// </summary>
    void SetupAndShow(BuyAssetController buyAssetController, ShopMode shopMode)
    {
        this.buyAssetController = buyAssetController;

        StartCoroutine(_SetupAndShow(shopMode));
    }

    IEnumerator _SetupAndShow(ShopMode shopMode)
    {
        buyAssetController = buyAssetController;

        this.shopMode = shopMode;

        // The mask is 10 units wider and taller than the canvas. The collider copies its width and
        // height with zero depth.
        maskSprite.dimensions = new Vector2(canvasWidth + 10, canvasHeight + 10);
        maskCollider.size = new Vector3(maskSprite.dimensions.x, maskSprite.dimensions.y, 0);

        // Offset 0 makes everything transparent and moves mainJoint_T down by uiHeight before the
        // first frame, so the widgets created below never appear unanimated.
        OnWalkInOut(0);
        yield return null;

        // The null check means repeated setups reuse the existing back button. The tap sound is
        // still reassigned every time.
        if (backButton == null)
        {
            backButton = GrowButton.Create(innerJoint_T).SetPosition(870, -510).SetText("@button.back", 6).SetSize(200, 55).SetAnchor(AnchorIds.MIDDLE_CENTER).Commit();
        }
        backButton.tapSound = SfxIds.DIALOG_POPDOWN;

        // Only slots 0 to 2 of the ten-slot array are filled here. The drawOrder and alpha loops
        // skip the null slots.
        if (labels[0] == null)
        {
            labels[0] = AddLabel(innerJoint_T).SetPosition(500, -30).SetTextAnchor(TextAnchor.MiddleCenter).SetColor("#645645").SetSize(8).SetBold(true);
        }

        if (labels[1] == null)
        {
            labels[1] = AddLabel(innerJoint_T).SetPosition(270, -510).SetTextAnchor(TextAnchor.MiddleRight).SetColor("#ffffff").SetSize(6.5f).SetBold(true).SetBorder(true);
        }

        if (labels[2] == null)
        {
            labels[2] = AddLabel(innerJoint_T).SetPosition(530, -510).SetTextAnchor(TextAnchor.MiddleRight).SetColor("#ffffff").SetSize(6.5f).SetBold(true).SetBorder(true);
        }

        // The button for the current mode is disabled, so only the other mode can be picked. Any
        // mode other than COIN or DIAMOND leaves the title and both buttons untouched.
        if (shopMode == ShopMode.COIN)
        {
            labels[0].SetText("@ui.shop.coin.title").Commit();
            buyCoinButton.isEnable = false;
            buyDiamondButton.isEnable = true;
        }
        else if (shopMode == ShopMode.DIAMOND)
        {
            labels[0].SetText("@ui.shop.diamond.title").Commit();
            buyCoinButton.isEnable = true;
            buyDiamondButton.isEnable = false;
        }

        OnUserInfoUpdateBC();

        if (shopMode == ShopMode.COIN)
        {
            BuildListArea();
        }
        else{                        
            BuildListArea();
        }

        // The drawOrder setter calls backButton without a null check, so it must run after the
        // button is created above. Here the labels and back button end up at 31.
        drawOrder = 1;

        // Offset 0 is applied again so the labels and list rows created since the first call also
        // start at alpha 0 before WalkIn animates them.
        OnWalkInOut(0);
        yield return null;
        WalkIn(() =>
        {
        });
    }

    /// <summary>
    /// Writes the user's current coin and diamond strings into labels 1 and 2. It also runs when
    /// the payment page closes.
    /// </summary>
    void OnUserInfoUpdateBC()
    {
        labels[1].SetText(Game.runtimeData.user.gameCoin.coinString).Commit();
        labels[2].SetText(Game.runtimeData.user.gameDiamond.diamondString).Commit();
    }

    /// <summary>
    /// This property is write-only. Panel sprites take the value, and labels, the back button and
    /// the MyCard item take value + 30, so they sit above the panel sprites.
    /// </summary>
    public int drawOrder
    {
        set
        {
            spritesDrawOrder = value;

            for (int i = 0; i < labels.Length; i++)
            {
                if (labels[i] != null)
                {
                    labels[i].drawOrder = value + 30;
                }
            }

            backButton.SetDrawOrder(value + 30).Commit();

            if (shopProductItemMycard != null)
            {
                shopProductItemMycard.drawOrder = value + 30;
            }
        }

    }



    /// <summary>
    /// Null checks let this run before the list area, MyCard item or back button exist, as
    /// OnWalkInOut(0) does at the start of setup. Only the list objects currently held by the list
    /// area receive the value.
    /// </summary>
    public float alpha
    {
        get
        {
            return _alpha;
        }
        set
        {
            _alpha = value;
            spritesAlpha = value;

            for (int i = 0; i < labels.Length; i++)
            {
                if (labels[i] != null)
                {
                    labels[i].alpha = value;
                }
            }

            if (listArea != null)
            {
                listArea.GetCurrentListObjects<ShopProductItem_ListObject>().ForEach(listObj =>
                {
                    listObj.alpha = value;
                });
            }

            if (shopProductItemMycard != null)
            {
                shopProductItemMycard.alpha = value;
            }

            if (backButton != null)
            {
                backButton.alpha = value;
            }
        }

    }

    #endregion

    #region Input

    /// <summary>
    /// Coin and diamond buttons ask the controller to show that mode. Back walks out, destroys the
    /// panel and then calls onBack. The MyCard item opens the configured payment page, refreshes
    /// the balances when it closes and routes page messages to OnWebviewMessageReceived. Base
    /// handling runs for every tap.
    /// </summary>
    public override void OnButtonTap(Button button)
    {
        if (button == buyCoinButton)
        {
            buyAssetController.Show(ShopMode.COIN);
        }
        else if (button == buyDiamondButton)
        {
            buyAssetController.Show(ShopMode.DIAMOND);
        }
        else if (button == backButton)
        {
            WalkOutAndDestroy(() =>
            {
                buyAssetController.onBack();
            });
        }
        else if (button == shopProductItemMycard)
        {
            Game.GetActivity().OpenURL(Game.runtimeData.config.mycardPaymentAddress, () =>
            {
                OnUserInfoUpdateBC();
            }, OnWebviewMessageReceived, true);
        }

        base.OnButtonTap(button);
    }

    /// <summary>
    /// Only a message with path "user" and an args entry "action" equal to "refresh" sends the
    /// refresh request. All other messages are ignored.
    /// </summary>
    void OnWebviewMessageReceived(UniWebViewMessage message)
    {
        //意思是支付完成跳回來時，這個event就會被call
        if (message.path == "user" && message.args.ContainsKey("action") && message.args["action"] == "refresh")
        {
            var request = new API.User.Refresh(() =>
            {

            });
            request.Request();
        }
    }

    /// <summary>
    /// Every button event goes to the list area first, if it has been built, and then to the base
    /// handler.
    /// </summary>
    public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
    {
        if (listArea != null)
        {
            listArea.OnButtonEvent(button, buttonEventId, touchEvent);
        }
        base.OnButtonEvent(button, buttonEventId, touchEvent);
    }

    #endregion

    #region Status
    /// <summary>
    /// The mask alpha scales as 0.75 × offset, so offset 0.5 gives 0.375. The Y position eases from
    /// -uiHeight at 0 to 0 at 1.
    /// </summary>
    public override void OnWalkInOut(float offset)
    {
        alpha = offset;
        this.maskSprite.color = new Color(0, 0, 0, 0.75f * offset);
        mainJoint_T.transform.localPosition = new Vector3(0, Easing.EaseOutCubic(-uiHeight, 0, offset), 0);

        base.OnWalkInOut(offset);

    }
    #endregion

    #region Update


    /// <summary>
    /// Places the MyCard item in the products container at (480, -20). Once it is set, drawOrder,
    /// alpha and OnButtonTap all include it.
    /// </summary>
    void BuildMyCard() {

        shopProductItemMycard = InstantiateAt<ShopProductItem_MyCard>(myCardPrefab, productsContainer_T);        
        shopProductItemMycard.localY = -20;
        shopProductItemMycard.localX = 480;
        shopProductItemMycard.Setup();
    }

    /// <summary>
    /// Replaces any existing list area and rebuilds listDatas from scratch. Coin mode takes every
    /// coin product. Diamond mode skips unavailable products without advancing index, so indices
    /// stay contiguous. For example, diamonds [A available, B not, C available] give rows 0 for A
    /// and 1 for C.
    /// </summary>
    void BuildListArea() {

        if (listArea != null)
        {
            listArea.Destroy();
        }

        this.listDatas = new List<ShopProductItem_ListData>();

        int index = 0;

        if (shopMode == ShopMode.COIN)
        {
            Game.runtimeData.productCoins.ForEach(coinProduct =>
            {
                listDatas.Add(new ShopProductItem_ListData(index, coinProduct));
                index++;
            });
        }
        else if (shopMode == ShopMode.DIAMOND)
        {
            Game.runtimeData.productDiamonds.ForEach(diamondProduct =>
            {
                if(diamondProduct.isAvailable){
                    listDatas.Add(new ShopProductItem_ListData(index, diamondProduct));
                    index++;    
                }
                            
            });
        }





        // The padding arguments are left 10, right 10, top 20 and bottom 10, inside a 950 × 390
        // canvas with no scroll bar. Row taps go to OnItemSelected.
        var listAreaSetting = new ListArea.Setting
        {
            direction = Direction.HORIZONTAL,

            canvasSize = new Vector2(950, 390),
            scrollBar = null,

            padding = new RectOffset(10, 10, 20, 10),


            itemPrefabId = PrefabID.ShopProductItem_Prefab,
            onListItemTapped = OnItemSelected,


        };

        listArea = ListArea.Create(listAreaSetting, productsContainer_T);
        listArea.localX = 5;
        listArea.Build(listDatas.ToArray());

        // All four edge masks get sorting order 500, so they render above anything with a lower
        // sorting order.
        listArea.topMask.GetComponent<Renderer>().sortingOrder = 500;
        listArea.bottomMask.GetComponent<Renderer>().sortingOrder = 500;
        listArea.leftMask.GetComponent<Renderer>().sortingOrder = 500;
        listArea.rightMask.GetComponent<Renderer>().sortingOrder = 500;
    }

    /// <summary>
    /// Rebuilds the list for the shopMode stored by the last setup.
    /// </summary>
    public void RefreshList()
    {
        BuildListArea();
    }

    #endregion

    #region onSelected

    /// <summary>
    /// i is used directly as an index into listDatas, which holds because BuildListArea numbers
    /// rows by their position there. The row's own shopMode decides which controller purchase
    /// method runs.
    /// </summary>
    public void OnItemSelected(int i, ListAreaItemData itemData, ListAreaItemObject itemObject)
    {
        var data = listDatas[i];

        if (data.shopMode == ShopMode.COIN)
        {
            buyAssetController.OnBuyCoins(data.coinProduct);
        }

        if (data.shopMode == ShopMode.DIAMOND)
        {
            buyAssetController.OnBuyDiamonds(data.diamondProduct);
        }
    }

    #endregion

   
}
