/*
 * Header at the top of the home screen: the player's avatar, name, level, experience bar, coins,
 * diamonds and two egg counts, all read from Game.runtimeData.user. Setup must run first. It
 * creates the labels, the level icon and the avatar that Refresh, drawOrder and walkInOut all use,
 * and it ends with the panel hidden through walkInOut 0. Refresh copies the current user values
 * into those widgets. OnButtonTap sends taps to the settings callback, the purchase flows, the
 * user dialog, or a switch between the name and the search display name.
 */
using UnityEngine;
using Data;

public class Home_HeaderPanel : UIComponent {

	/// <summary>
	/// The hex colors are parsed once for each instance when the fields are set up.
	/// </summary>
	private Color usernameTextColor = Common.HexToColor ("#32180e");
	private Color assetTextColor = Common.HexToColor ("#f4ede4");
	private Color levelTextColor = Common.HexToColor ("#f4ede4");

	public Transform mainJoint_T;

	public UserAvatar userAvatar;

	public Button settingButton;
	public Button buyCoinButton;
	public Button buyDiamondButton;
	public Button nameSwitchButton;

	public Transform coin_LabelJoint_T;
	private Label coin_Label;
	public Transform diamond_LabelJoint_T;
	private Label diamond_Label;
	public Transform egg_LabelJoint_T;
	private Label egg_Label;
	public Transform qualityEgg_LabelJoint_T;
	private Label qualityEgg_Label;

	public Transform usernameLabelContainer_T;
	private Label usernameLabel;

	public Transform levelJoint_T;
	private GameLevelIcon levelIcon;
	public Transform levelProgressLabelContainer_T;
	private Label levelProgressLabel;

	private System.Action onSettingButtonClicked;

	public tk2dSlicedSprite progressSprite;

	/// <summary>
	/// Chooses the text that usernameLabel shows. nameSwitchButton toggles it and SetName reads it.
	/// </summary>
	private NameMode currentNameMode = NameMode.NAME;

	private enum NameMode {
		NAME,
		UID
	}

	/// <summary>
	/// Takes the instance from the component pool under parentTransform. Setup must still be called
	/// before any other member is used.
	/// </summary>
	public static Home_HeaderPanel Create(Transform parentTransform) {
		Home_HeaderPanel component = UIComponentPool.Load<Home_HeaderPanel> (PrefabID.Home_HeaderPanel_Prefab,parentTransform);
		return component;
	}

	public void Setup(System.Action onSettingButtonClicked) {
		this.onSettingButtonClicked = onSettingButtonClicked;

		usernameLabel = this.AddLabel (usernameLabelContainer_T).SetColor (usernameTextColor).SetSize(6.5f)
			.SetTextAnchor (TextAnchor.MiddleLeft).SetBold (true)
			.SetShadow (AnchorIds.BOTTOM_RIGHT, 180, 170, 160, 255);

		levelIcon = GameLevelIcon.Create (this.levelJoint_T);
		levelProgressLabel = this.AddLabel (levelProgressLabelContainer_T).SetColor (levelTextColor).SetSize (6.5f)
			.SetTextAnchor (TextAnchor.MiddleCenter).SetBorder (true, Common.HexToColor("#164575"));
		
		coin_Label = this.AddLabel (coin_LabelJoint_T).SetColor (assetTextColor).SetSize (6.5f)
			.SetTextAnchor (TextAnchor.MiddleRight).SetBorder (true, new Color(0f,0f,0f));
		diamond_Label = this.AddLabel (diamond_LabelJoint_T).SetColor (assetTextColor).SetSize (6.5f)
			.SetTextAnchor (TextAnchor.MiddleRight).SetBorder (true, new Color(0f,0f,0f));
		egg_Label = this.AddLabel (egg_LabelJoint_T).SetColor (assetTextColor).SetSize (7)
			.SetTextAnchor (TextAnchor.MiddleRight).SetBorder (true, new Color(0f,0f,0f));
		qualityEgg_Label = this.AddLabel (qualityEgg_LabelJoint_T).SetColor (assetTextColor).SetSize (7)
			.SetTextAnchor (TextAnchor.MiddleRight).SetBorder (true, new Color(0f,0f,0f));

		// The avatar sits at (75, -75) under mainJoint_T, so walkInOut moves it together with the
		// header.
		userAvatar = UserAvatar.Create (mainJoint_T, 1.15f);
		userAvatar.localX = 75f;
		userAvatar.localY = -75f;
		userAvatar.isEnable = true;

		// These come last because both setters write to every widget created above.
		drawOrder = 10;
		walkInOut = 0f;
	}

	private void SetName() {
		switch (currentNameMode) {
		case NameMode.NAME:
			usernameLabel.SetText (Game.runtimeData.user.name).Commit ();
			break;
		case NameMode.UID:
			// UID mode shows the search key object's display name in place of the user's name.
			usernameLabel.SetText (Game.runtimeData.user.searchKeyObject.displayName).Commit ();
			break;
		}		
	}

	public void Refresh() {
		userAvatar.SetAvatar (Game.runtimeData.user);
		coin_Label.SetText (Game.runtimeData.user.gameCoin.coinString).Commit ();
		diamond_Label.SetText (Game.runtimeData.user.gameDiamond.diamondString).Commit ();
		egg_Label.SetText (Common.NumberText (Game.runtimeData.user.fairyEggs)).Commit ();
		qualityEgg_Label.SetText (Common.NumberText (Game.runtimeData.user.qualityEggs)).Commit ();
		levelIcon.Setup (Game.runtimeData.user);
		levelProgressLabel.SetText (Game.runtimeData.user.gameLevel.expPrecentString).Commit ();
		// Maps expPrecent 0..1 onto a width of 50..220 units and keeps the height. For example,
		// 0.5 gives 135. Mathf.Lerp clamps, so the width stays within that range.
		progressSprite.dimensions = new Vector2 (
			Mathf.Lerp (50f, 220f, Game.runtimeData.user.gameLevel.expPrecent),
			progressSprite.dimensions.y);
		SetName ();
		// Keeps the settings button 75 units in from the right canvas edge. It is recomputed on
		// each refresh so it follows canvasWidth.
		settingButton.transform.localPosition = new Vector3 (canvasWidth - 75,-75,0);
	}

	/// <summary>
	/// Text gets base+60 and the avatar and level icon get base+50, so text draws over the icons
	/// and the icons draw over the panel sprites at base.
	/// </summary>
	public int drawOrder {
		set {
			this.spritesDrawOrder = value;

			this.userAvatar.drawOrder = value + 50;
			this.coin_Label.drawOrder = value + 60;
			this.diamond_Label.drawOrder = value + 60;
			this.egg_Label.drawOrder = value + 60;
			this.qualityEgg_Label.drawOrder = value + 60;
			this.levelProgressLabel.drawOrder = value + 60;
			this.usernameLabel.drawOrder = value + 60;
			this.levelIcon.drawOrder = value + 50;
		}
	}

	/// <summary>
	/// At value 0, mainJoint_T sits 200 units up and everything is transparent. At 1 it is at y 0
	/// and fully opaque, and 0.5 gives y 100 at half alpha.
	/// </summary>
	public float walkInOut {
		set {
			mainJoint_T.localPosition = new Vector3 (0f, Mathf.Lerp (200, 0f, value), 0f);
			coin_Label.alpha = value;
			diamond_Label.alpha = value;
			egg_Label.alpha = value;
			qualityEgg_Label.alpha = value;
			levelProgressLabel.alpha = value;
			usernameLabel.alpha = value;
			userAvatar.alpha = value;
            this.spritesAlpha = value;
		}
	}

	/// <summary>
	/// The base handler runs first. Each check is a separate if, and the purchase callbacks are
	/// empty, so nothing is refreshed here after a purchase.
	/// </summary>
	public override void OnButtonTap (Button button)
	{
		base.OnButtonTap (button);
		if (button == settingButton) {
			onSettingButtonClicked ();
		}
		if (button == buyCoinButton) {
			BuyAssetController.BuyCoin (() => {});
		}
		if (button == buyDiamondButton) {
			BuyAssetController.BuyDiamond (() => {});	
		}
		if (button == userAvatar) {
			DialogController.Show (Game.runtimeData.user);
		}

		if (button == nameSwitchButton) {
			// Flips between the two modes and redraws the label at once.
			switch (currentNameMode) {
			case NameMode.NAME:
				currentNameMode = NameMode.UID;
				break;
			case NameMode.UID:
				currentNameMode = NameMode.NAME;
				break;
			
			}
			SetName ();
		}
	}

	private void OnUserInfoUpdateBC() {
		Refresh ();
	}

}
