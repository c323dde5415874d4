/*
 * Top-bar panel that shows the player's level icon, coin and diamond counts, and buy buttons.
 * Create loads it from the pool, and Setup builds two right-aligned labels from the user's runtime
 * data. Setup also parks the content joint at x 720 and leaves the panel fully transparent. Walk
 * methods slide the content joint along x while the base tween fades the sprites, labels and icon
 * together, and OnUserInfoUpdated re-reads the balances.
 */
using UnityEngine;
using System;

public class UIUserInfoPanel : UIComponent
{
	public Transform gameLevelIconJoint_T;
	private GameLevelIcon _gameLevelIcon;
	public Transform mainJoint_T;
    public Transform coin_LabelJoint_T;
    private Label coin_Label;
    public Transform diamond_LabelJoint_T;
    private Label diamond_Label;
    public Button buyCoinButton;
    public Button buyDiamondButton;
    Color textColor = Common.HexToColor("#f4ede4");
    int currentCoin = 0;
    int currentDiamond = 0;

    public static UIUserInfoPanel Create(UnityEngine.Transform parentTransform)
    {
        UIUserInfoPanel uiUserInfo = UIComponentPool.Load<UIUserInfoPanel>(PrefabID.UIUserInfoPanel_Prefab, parentTransform);
        uiUserInfo.Setup();
        return uiUserInfo;
    }

	/// <summary>
	/// Created under its joint on first access, so Setup and OnWalkInOut can use it without
	/// creating it first.
	/// </summary>
	GameLevelIcon gameLevelIcon
	{
		get
		{
			if(_gameLevelIcon == null)
			{
				_gameLevelIcon = GameLevelIcon.Create(gameLevelIconJoint_T);
			}
			
			return _gameLevelIcon;
		}
	}

    void Setup()
    {   
        SetupTexts();
		mainJoint_T.localPosition = new Vector3(720, 0, 0);
		gameLevelIcon.Setup(Game.runtimeData.user);
        // Runs after SetupTexts because it recolours both labels; offset 0 makes the panel
        // invisible.
        OnWalkInOut(0f);
    }

    void SetupTexts()
    {
        coin_Label = AddLabel(coin_LabelJoint_T)
            .SetColor(textColor)
            .SetSize(7f)
            .SetDrawOrder(5, DrawLayerIds.DEFAULT)
            .SetTextAnchor(TextAnchor.MiddleRight)
            .SetBorder(true, new Color(0, 0, 0));

        diamond_Label = AddLabel(diamond_LabelJoint_T)
            .SetColor(textColor)
            .SetSize(7f)
            .SetDrawOrder(5, DrawLayerIds.DEFAULT)
            .SetTextAnchor(TextAnchor.MiddleRight)
            .SetBorder(true, new Color(0, 0, 0));

            SetCoinLabel(Game.runtimeData.user.gameCoin);
            SetDiamondLabel(Game.runtimeData.user.gameDiamond);
    }

    public override void OnWalkInOut(float offset)
    {
        // The linear tween value is eased with a cubic in-out curve, and the result is used as the
        // alpha for the sprites, labels and level icon alike.
        offset = Easing.EaseInOutCubic(0, 1, offset);
        spritesAlpha = offset;
        coin_Label.SetColor(new Color(textColor.r, textColor.g, textColor.b, offset)).Commit();
        diamond_Label.SetColor(new Color(textColor.r, textColor.g, textColor.b, offset)).Commit();
		gameLevelIcon.alpha = offset;
    }

    /// <summary>
    /// Starts a second tween on the same GameObject alongside the base fade, sliding the content
    /// from x 720 to 0.
    /// </summary>
    public override void WalkIn(System.Action onComplete = null, float time = 0.2f)
    {
        Common.iTweenChange(gameObject, time, new System.Action<float>((offset) =>
        {
			float y = Easing.EaseInOutCubic(720, 0f, offset);
            mainJoint_T.localPosition = new Vector3(y, 0, 0);
        }), null);

		base.WalkIn(onComplete, time);
    }

    /// <summary>
    /// Slides the content left from 0 to -300 while the base WalkOut fades it.
    /// </summary>
    public override void WalkOut(System.Action onComplete = null, float time = 0.2f)
    {
        Common.iTweenChange(gameObject, time, new System.Action<float>((offset) =>
        {
			float y = Easing.EaseInOutCubic(0f, -300f, offset);
            mainJoint_T.localPosition = new Vector3(y, 0, 0);
        }), null);

		base.WalkOut(onComplete, time);
    }

    /// <summary>
    /// Slides the content right from 0 to 500 while fading it out through the base WalkOut.
    /// </summary>
    public void WalkInBack(System.Action onComplete = null, float time = 0.2f)
	{
		Common.iTweenChange(gameObject, time, new System.Action<float>((offset) =>
        {
            float y  = Easing.EaseInOutCubic(0f, 500, offset);
            mainJoint_T.localPosition = new Vector3(y, 0, 0);
        }), null);

		base.WalkOut(onComplete, time);
	}

    /// <summary>
    /// Both buy callbacks are empty, so the labels change only when OnUserInfoUpdated is called.
    /// </summary>
    public override void OnButtonTap(Button button)
    {
        if (button == buyCoinButton)
        {
            BuyAssetController.BuyCoin(() =>
            {

            });
        }
        if (button == buyDiamondButton)
        {
			BuyAssetController.BuyDiamond(() => 
            {

            });
        }
    }

    void OnUserInfoUpdateBC()
    {
        OnUserInfoUpdated();
    }

    public void OnUserInfoUpdated()
    {
        SetCoinLabel(Game.runtimeData.user.gameCoin);
        SetDiamondLabel(Game.runtimeData.user.gameDiamond);
    }

    /// <summary>
    /// Stores the raw count and shows the formatted string that the coin object supplies.
    /// </summary>
    void SetCoinLabel(GameCoin gameCoin)
    {
        currentCoin = gameCoin.coin;
        coin_Label.SetText(gameCoin.coinString).Commit();
    }

    void SetDiamondLabel(GameDiamond gameDiamond)
    {
        currentDiamond = gameDiamond.diamond;
        diamond_Label.SetText(gameDiamond.diamondString).Commit();
    }
}
