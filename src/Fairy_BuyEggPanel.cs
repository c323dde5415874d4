/*
 * Shop panel offering four fixed egg packs as Fairy_BuyEggPanelOption buttons. Tapping an option
 * calls BuyEggs, which shows a confirm dialog only after the coin or diamond requirement passes.
 * Confirming calls the purchase API, and its success callback plays a sound, shows a completion
 * dialog and logs an analytics event. Preset turns one pack's fields into the texts and sprite
 * names used by both the option and the dialogs. walkInOut fades the title and brings the options
 * in one after another.
 */
using UnityEngine;
using System.Collections.Generic;

public class Fairy_BuyEggPanel : UIComponent {

	/// <summary>
	/// eggTypeId 0 selects the basic egg texts and sprites; any other value selects the quality egg
	/// ones.
	/// </summary>
	public class Preset {

		public int eggTypeId;
		public int eggCounts;

		public BuyType buyType = BuyType.COIN;
		public int price;

		public string mainIconSpriteName = string.Empty;

		public Preset(int eggTypeId, int eggCounts, BuyType buyType, int price, string mainIconSpriteName) {
			this.eggTypeId = eggTypeId;
			this.eggCounts = eggCounts;
			this.buyType = buyType;
			this.price = price;
			this.mainIconSpriteName = mainIconSpriteName;
		}

		public GameObject GetDialogObject() {
			return DialogPresetIcon.Create().SetupEggsIcon(eggTypeId != 0, eggCounts).gameObject;
		}

		public string title {
			get {
				if (eggTypeId == 0) {
					return Translate.T("reward.fairyegg.description", "@num", Common.NumberText(eggCounts));
				}
				else {
					return Translate.T("reward.qualityegg.description", "@num", Common.NumberText(eggCounts));
				}
			}
		}

		public string titleIconSpriteName {
			get {
				if (eggTypeId == 0) {
					return "UI_EggSmall";
				}
				else {
					return "UI_QualityEggSmall";
				}
			}
		}

		public string priceIconSpriteName {
			get {
				if (buyType == BuyType.COIN) {
					return "UI_CoinSmall";
				}
				else {
					return "UI_DiamondSmall";
				}
			}
		}

		public string priceText {
			get {
				if (buyType == BuyType.COIN) {
					return new GameCoin(price).coinString;
				}
				else {
					return new GameDiamond(price).diamondString;
				}
			}
		}

		public string dialogTitle {
			get {
				return Translate.T("dialog.fairy.buyEgg.title", "@name", (eggTypeId == 0) ? Translate.T("keyword.fairy.basicEgg") : Translate.T("keyword.fairy.highEgg"));
			}
		}

		public string dialogDescription {
			get {
				if (buyType == BuyType.COIN) {
					return Translate.T("dialog.fairy.buyEgg.description.coin", "@packageName", title, "@coin", Common.NumberText(price));
				}
				else {
					return Translate.T("dialog.fairy.buyEgg.description.diamond", "@packageName", title, "@diamond", Common.NumberText(price));
				}
			}
		}

		public string dialogCompleteTitle {
			get {
				return Translate.T("dialog.fairy.buyEgg.complete.title");
			}
		}

		public string dialogCompleteDescription {
			get {
				if (buyType == BuyType.COIN) {
					return Translate.T("dialog.fairy.buyEgg.complete.description", "@packageName", title);
				}
				else {
					return Translate.T("dialog.fairy.buyEgg.complete.description", "@packageName", title);
				}
			}
		}
	}

	public Transform mainJoint_T;
	public GameObject buyEggPanelOption_Prefab;
	public Transform[] optionContainer_Ts;
	public Transform nameLabelJoint_T;
	Label _nameLabel;

	/// <summary>
	/// Setup fills the four slots from optionContainer_Ts[0] to [3] and the presetDict keys 0 to 3.
	/// </summary>
	Fairy_BuyEggPanelOption[] buyOptions = new Fairy_BuyEggPanelOption[4];

	Color nameLabelColor = UIConfig.titleTextColor;

	/// <summary>
	/// Built on first access, so the label exists whenever Setup or walkInOut touches it.
	/// </summary>
	Label nameLabel {
		get {
			if (_nameLabel == null) {
				_nameLabel = AddLabel(nameLabelJoint_T).SetDrawOrder(30, DrawLayerIds.DEFAULT).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(nameLabelColor).SetSize(8);
			}
			return _nameLabel;
		}
	}

	public Dictionary<int, Preset> presetDict = new Dictionary<int, Preset>();

	public void Setup() {

		nameLabel.SetText("@ui.fairy.navbutton.buyEgg").Commit();

		buyOptions[0] = Common.InstantiateAt<Fairy_BuyEggPanelOption>(buyEggPanelOption_Prefab, optionContainer_Ts[0]);
		buyOptions[1] = Common.InstantiateAt<Fairy_BuyEggPanelOption>(buyEggPanelOption_Prefab, optionContainer_Ts[1]);
		buyOptions[2] = Common.InstantiateAt<Fairy_BuyEggPanelOption>(buyEggPanelOption_Prefab, optionContainer_Ts[2]);
		buyOptions[3] = Common.InstantiateAt<Fairy_BuyEggPanelOption>(buyEggPanelOption_Prefab, optionContainer_Ts[3]);

		// Keys 0 to 3 hold 1 basic egg for 10000 coins, 11 basic eggs for 100000 coins, 1 quality
		// egg for 20 diamonds and 11 quality eggs for 200 diamonds. Add throws if Setup runs twice
		// on the same panel.
		presetDict.Add(0, new Preset(0, 1, BuyType.COIN, 10000, "ShopEgg"));
		presetDict.Add(1, new Preset(0, 11, BuyType.COIN, 100000, "ShopEggs"));
		presetDict.Add(2, new Preset(1, 1, BuyType.DIAMOND, 20, "ShopQualityEgg"));
		presetDict.Add(3, new Preset(1, 11, BuyType.DIAMOND, 200, "ShopQualityEggs"));
		buyOptions[0].Setup(presetDict[0]);
		buyOptions[1].Setup(presetDict[1]);
		buyOptions[2].Setup(presetDict[2]);
		buyOptions[3].Setup(presetDict[3]);

		// Starts hidden. This must follow the option setup because the setter writes to each
		// option.
		walkInOut = 0;
	}

	void BuyEggs(Preset preset) {
		DialogSetting ds = new DialogSetting();
		ds.SetTitle(preset.dialogTitle);
		ds.SetSubTitle(preset.dialogDescription);
		ds.SetCancelButton(() => {
		});
		ds.SetObject(preset.GetDialogObject());
		ds.SetDialogIcon("UI_ShopEgg");
		// The dialog is fully built before the balance check but shown only from the requirement's
		// success callback; the failure callbacks do nothing.
		ds.AddButton("@dialog.fairy.buyEgg.action", () => {
			CallPurchaseApi(preset);
		});

		if (preset.buyType == BuyType.COIN) {
			Game.runtimeData.user.CoinRequire(preset.price, () => {
				DialogController.Show(ds);
			}, () => {
			});
		}
		else {
			Game.runtimeData.user.DiamondRequire(preset.price, () => {
				DialogController.Show(ds);
			}, () => {
			});
		}
	}

	void CallPurchaseApi(Preset preset) {
		// Only whether the pack holds more than one egg is sent: the 11-egg packs pass true and
		// single eggs pass false, and the count itself is not passed.
		API.User.FairyPurchase api = new API.User.FairyPurchase(preset.eggTypeId, preset.eggCounts > 1, () => {

			AudioManager.sfx.Play((preset.buyType == BuyType.COIN) ? SfxIds.UI_COIN_USE : SfxIds.UI_GEM_USE);


			DialogSetting completeDS = new DialogSetting();
			completeDS.SetTitle(preset.dialogCompleteTitle);
			completeDS.SetSubTitle(preset.dialogCompleteDescription);
			completeDS.SetObject(preset.GetDialogObject());
			completeDS.AddButton("@button.ok");
			completeDS.SetDialogIcon("UI_ShopEgg");
			DialogController.Show(completeDS);
			// The analytics event uses the pack title as its label and the egg count as its value.
			Game.GetActivity().SetGAEvent(GoogleAnalyticsEventCategory.BuyFairyEggs, "Complete", preset.title, preset.eggCounts);
		});
		api.Request();
	}

	public override void OnButtonTap (Button button) {

		// Each option is checked against the tapped button, and the base handler still runs
		// afterwards.
		if (buyOptions[0] == button) {
			BuyEggs(presetDict[0]);
		}
		if (buyOptions[1] == button) {
			BuyEggs(presetDict[1]);
		}
		if (buyOptions[2] == button) {
			BuyEggs(presetDict[2]);
		}
		if (buyOptions[3] == button) {
			BuyEggs(presetDict[3]);
		}

		base.OnButtonTap (button);
	}

	public override void OnWalkInOut(float offset) {
		base.OnWalkInOut(offset);

		walkInOut = offset;
	}

	public float walkInOut {
		set {
			buyOptions[0].walkInOut = value;
			// Each later option gets value - k(1 - value), with k = 0.2, 0.4 and 0.6, clamped at
			// 0. At value 0.5 the options get 0.5, 0.4, 0.3 and 0.2, and at 1 all four reach 1.
			buyOptions[1].walkInOut = Mathf.Max(0, value - .2f * (1 - value));
			buyOptions[2].walkInOut = Mathf.Max(0, value - .4f * (1 - value));
			buyOptions[3].walkInOut = Mathf.Max(0, value - .6f * (1 - value));
			nameLabel.SetColor(new Color(nameLabelColor.r, nameLabelColor.g, nameLabelColor.b, value)).Commit();
			spritesAlpha = value;
		}
	}
}
