/*
 * Shows the seven-day login bonus as a popup. Create loads the prefab and builds one Preset per
 * day from the database bonuses and the current bonus day, then fills the seven option slots. Show
 * scales the panel in, reveals the options one by one and, if a claim is pending, shows the reward
 * dialog once. The OK button stays disabled until that sequence ends; it then scales the panel
 * out, destroys it and runs the callback given to Show.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Login_BounsPanel : UIComponent 
{
	public Transform mainJoint_T;

	public GameObject loginBounsOption_Prefab;
	/// <summary>
	/// Seven fixed slots; indexes 0 to 6 match optionContainer_Ts and the presetDict keys.
	/// </summary>
	Login_BounsPanelOption[] loginBounsOptions = new Login_BounsPanelOption[7];
	public Transform[] optionContainer_Ts;

	public Transform nameLabelJoint_T;
	Color nameLabelColor = UIConfig.contentTextColor_Brown;
	private Label _nameLabel;
	/// <summary>
	/// Created on first access and then reused.
	/// </summary>
	private Label nameLabel
	{
		get
		{
			if (_nameLabel == null)
			{
				_nameLabel = AddLabel(nameLabelJoint_T).SetDrawOrder(110).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(nameLabelColor).SetSize(8f);
			}
			return _nameLabel;
		}
	}
	

	public Transform subTitleLabelJoint_T;
	private Label _subTitle;
	private Label subTitle
	{
		get
		{
			if (_subTitle == null)
			{
				_subTitle = AddLabel(subTitleLabelJoint_T).SetDrawOrder(110).SetTextAnchor(TextAnchor.MiddleCenter).SetColor(nameLabelColor).SetSize(5.5f);
			}
			return _subTitle;
		}
	}

	private int drawOrder
	{
		set
		{
			spritesDrawOrder = 100;
		}
	}
	
	public Transform nextButtonJoint_T;
	GrowButton nextButton;

	/// <summary>
	/// Holds one day's bonus, where day is a zero-based slot and Game.runtimeData.currentLoginBonus
	/// is a one-based day count.
	/// </summary>
	public class Preset
	{
		public int day;
		public ApiJson.DatabaseApi.LoginBouns loginBouns;
		public bool isClaimed;

		public Preset(int day, ApiJson.DatabaseApi.LoginBouns loginBouns, bool isClaimed)
		{
			this.day = day;
			this.loginBouns = loginBouns;
			this.isClaimed = isClaimed;
		}

		/// <summary>
		/// With currentLoginBonus 3, only the preset with day 2 is today.
		/// </summary>
		public bool isToday
		{
			get
			{
				return (Game.runtimeData.currentLoginBonus - 1 == day);
			}
		}

		public RewardType rewardType
		{
			get
			{
				return (RewardType)loginBouns.bounsType;
			}
		}

		public int rewardValue
		{
			get
			{
				return loginBouns.bounsValue;
			}
		}

		/// <summary>
		/// Claimed takes precedence over today; otherwise the number shown is day + 1, so slot 0
		/// reads as day 1.
		/// </summary>
		public string title
		{
			get
			{
				if (isClaimed)
				{
					return Translate.T("ui.loginBouns.Option.title.claimed");
				}else if (isToday)
				{
					return Translate.T("ui.loginBouns.Option.title.today");
				}
				
				return Translate.T("ui.loginBouns.Option.title", "@num", day+1);
			}
		}

		/// <summary>
		/// Chooses a small or a large icon by amount: up to 1500 coins, up to 3 gems, or a single
		/// egg gets the first name. Any other reward type gives an empty string.
		/// </summary>
		public string rewardIconSpriteName{
			get{
				switch(rewardType)
				{
				case RewardType.COINS:
					return (rewardValue <= 1500) ? "ShopCoin01" : "ShopCoin02";
				case RewardType.GEMS:
					return (rewardValue <= 3) ? "ShopDiamond01" : "ShopDiamond02";
				case RewardType.FAIRY_EGG:
					return (rewardValue <= 1) ? "ShopEgg" : "ShopEggs";
				case RewardType.QUALITY_EGG:
					return (rewardValue <= 1) ? "ShopQualityEgg" : "ShopQualityEggs";
				}
				return string.Empty;
			}
		}

		public string generalRewardName
		{
			get
			{
				
				switch(rewardType)
				{
				case RewardType.COINS:
					return Translate.T("reward.coin.description", "@num", Common.NumberText(rewardValue));
				
				case RewardType.GEMS:
					return Translate.T("reward.gem.description", "@num", Common.NumberText(rewardValue));
				case RewardType.FAIRY_EGG:
					return Translate.T("reward.fairyegg.description", "@num", Common.NumberText(rewardValue));
				
				case RewardType.QUALITY_EGG:
					return Translate.T("reward.qualityegg.description", "@num", Common.NumberText(rewardValue));
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns null for reward types outside the four handled cases.
		/// </summary>
		public GameObject GetDialogObject()
		{

			
			switch(rewardType)
			{
			case RewardType.COINS:
				return DialogPresetIcon.Create().SetupShopCoinsIcon(rewardValue).gameObject;
			
			case RewardType.GEMS:
				return DialogPresetIcon.Create().SetupShopGemsIcon(rewardValue).gameObject;
			case RewardType.FAIRY_EGG:
				return DialogPresetIcon.Create().SetupEggsIcon(false, rewardValue).gameObject;

			case RewardType.QUALITY_EGG:
				return DialogPresetIcon.Create().SetupEggsIcon(true, rewardValue).gameObject;
			
			}
			
			return null;
		}

		public string dialogTitle
		{
			get
			{
				return Translate.T("ui.loginBouns.Claim.title");
			}
		}

		public string dialogDescription
		{
			get
			{
				return Translate.T("ui.loginBouns.Claim.description", "@title", title, "@Reward", generalRewardName);
			}
		}
	}

	public Dictionary<int, Preset> presetDict = new Dictionary<int, Preset>();

	public static Login_BounsPanel Create(Transform parent)
	{
		Login_BounsPanel instance = UIComponentPool.Load<Login_BounsPanel>(PrefabID.LoginBounsPanel_Prefab, parent);
		instance.Setup();
		return instance;
	}
	
	
	/// <summary>
	/// Labels and the OK button are set up first, and the button is disabled until Show finishes.
	/// With currentLoginBonus 3, the test i &lt; 2 marks slots 0 and 1 as claimed.
	/// </summary>
	void Setup()
	{
		nameLabel.SetText("@ui.loginBouns.title").Commit();
		subTitle.SetText("@ui.loginBouns.description").Commit();

		nextButton = GrowButton.Create(nextButtonJoint_T).SetText("@button.ok", new Color(0.3f, 0.2f, 0), 7.5f).SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover").SetSize(350, 70).SetAnchor(AnchorIds.MIDDLE_CENTER).SetDrawOrder(20);
		nextButton.Commit();
		nextButton.isEnable = false;
		
		
		loginBounsOptions[0] = InstantiateAt<Login_BounsPanelOption>(loginBounsOption_Prefab, optionContainer_Ts[0]);
		loginBounsOptions[1] = InstantiateAt<Login_BounsPanelOption>(loginBounsOption_Prefab, optionContainer_Ts[1]);
		loginBounsOptions[2] = InstantiateAt<Login_BounsPanelOption>(loginBounsOption_Prefab, optionContainer_Ts[2]);
		loginBounsOptions[3] = InstantiateAt<Login_BounsPanelOption>(loginBounsOption_Prefab, optionContainer_Ts[3]);
		loginBounsOptions[4] = InstantiateAt<Login_BounsPanelOption>(loginBounsOption_Prefab, optionContainer_Ts[4]);
		loginBounsOptions[5] = InstantiateAt<Login_BounsPanelOption>(loginBounsOption_Prefab, optionContainer_Ts[5]);
		loginBounsOptions[6] = InstantiateAt<Login_BounsPanelOption>(loginBounsOption_Prefab, optionContainer_Ts[6]);
		
		for (int i = 0; i < 7; i++)
		{
			presetDict.Add(i, new Preset(i, Game.database.loginBounses[i], (i < Game.runtimeData.currentLoginBonus-1)));
		}

		loginBounsOptions[0].Setup(presetDict[0]);
		loginBounsOptions[1].Setup(presetDict[1]);
		loginBounsOptions[2].Setup(presetDict[2]);
		loginBounsOptions[3].Setup(presetDict[3]);
		loginBounsOptions[4].Setup(presetDict[4]);
		loginBounsOptions[5].Setup(presetDict[5]);
		loginBounsOptions[6].Setup(presetDict[6]);

		// Scale 0 hides the panel until Show walks it in.
		walkInOut = 0;
	}
	
	
	System.Action onQuit;
	/// <summary>
	/// Stores onComplete for OnButtonTap, walks the panel in over 0.25 s, then reveals the options.
	/// The claim flag is cleared before the dialog opens, so the reward dialog appears only once.
	/// </summary>
	public void Show(System.Action onComplete)
	{
		
		onQuit = onComplete;
		AudioManager.sfx.Play(SfxIds.DIALOG_POPUP);
		WalkIn( delegate() {
			ShowAll(0, delegate() {
				if (Game.runtimeData.isClaimLoginBouns)
				{
					Game.runtimeData.isClaimLoginBouns = false;
					DialogSetting setting = new DialogSetting();
					setting.SetTitle(presetDict[Game.runtimeData.currentLoginBonus-1].dialogTitle);
					setting.SetSubTitle(presetDict[Game.runtimeData.currentLoginBonus-1].dialogDescription);
					setting.SetObject(presetDict[Game.runtimeData.currentLoginBonus-1].GetDialogObject());
					setting.SetDialogIcon("UI_Icon_LoginBouns");
					setting.AddButton("@button.ok", delegate() {
						nextButton.isEnable = true;
					}, true);
					AudioManager.sfx.Play(SfxIds.UI_UNBOX);
					DialogController.Show(setting);

				}else
				{
					nextButton.isEnable = true;
				}
			});
		}, 0.25f);
		
	}

	/// <summary>
	/// Reveals the options in a chain: each option walks in over 0.15 s and then calls this method
	/// with the next index, so the seven options take about 1.05 s. At index 7 the chain ends and
	/// onComplete runs.
	/// </summary>
	public void ShowAll(int currentIndex, System.Action onComplete)
	{
		if (currentIndex >= 7)
		{
			onComplete();
		}else
		{
			loginBounsOptions[currentIndex].WalkIn(delegate() {
				ShowAll(++currentIndex, onComplete);
			}, 0.15f);
		}
	}
	
	
	public override void OnWalkInOut (float offset)
	{
		walkInOut = offset;
	}

	/// <summary>
	/// EaseOutBack maps 0 to 1 onto the scale and overshoots past 1 before settling, which makes
	/// the panel pop in.
	/// </summary>
	public float walkInOut{
		set{
			float offset = Easing.EaseOutBack(0, 1, value);
			mainJoint_T.localScale = new Vector3(offset, offset, offset);
		}
	}
	
	/// <summary>
	/// The button is disabled before the walk-out to block a second tap. The panel destroys itself
	/// before calling onQuit, which continues the home screen's walk-in.
	/// </summary>
	public override void OnButtonTap (Button button)
	{
		if (button == nextButton)
		{
			AudioManager.sfx.Play(SfxIds.UI_TAP);
			nextButton.isEnable = false;
			WalkOut( delegate() {
				DestroyObject(gameObject);
				onQuit();
			}, 0.2f);
		}
	}
}
