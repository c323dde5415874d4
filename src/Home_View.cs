/*
 * Builds the home screen and moves it through its phases: preloading creates the header,
 * navigation, announcement and league panels plus a login-bonus panel, and OnWalkedIn either shows
 * that panel or destroys it before tweening the elements in. After the walk-in, Tutorial_Control
 * picks the first tutorial checkpoint not yet passed and opens its dialog or guided steps. Every
 * way of leaving the screen (feature buttons, settings, the go button, tutorial steps) runs
 * WalkOutElement first and switches view in its callback. The isBusy flag is shared by the tweens,
 * the quit dialog and all input handlers to block taps while the screen is animating or asking to
 * quit.
 */
using UnityEngine;
using System.Collections;
using System;

public class Home_View : DragView
{
	public tk2dSprite goButtonSprite;
	public Button goButton;
	public AdsButton adsButton;



	public Transform leftTopJoint_T;
	public Transform rightTopJoint_T;

	public Transform leftBottomJoint_T;
	public Transform rightBottomJoint_T;

	public Transform loginBounsJoint_T;

	public Transform headerContainer_T;
	Home_HeaderPanel headerPanel;

	public GameObject navigationPanel_Prefab;
	Home_NavigationPanel navigationPanel;

	public GameObject leaguePanel_Prefab;
	Home_LeaguePanel leaguePanel;

	public GameObject announcementPanel_Prefab;
	Home_AnnouncementPanel announcementPanel;

	Login_BounsPanel loginBounsPanel;

	public Transform bHrightTopJoint_T;
	public Transform bHleftTopJoint_T;

	public Transform testJoint_T;

	/// <summary>
	/// Set while a walk tween or the quit dialog is active; OnButtonTap, OnButtonEvent and
	/// OnNativeBack return early while it is true. WalkInElement clears it when its tween ends, but
	/// WalkOutElement does not, so input stays blocked until the view switches.
	/// </summary>
	bool isBusy = false;

	protected override ViewIndex _GetViewIndex()
	{
		return ViewIndex.HOME;
	}

	public override void OnPreLoading(Action onComplete)
	{
		Game.GetActivity().SetGAScreen(GoogleAnalyticsScreen.MENU);

		characterPlatformControl.Setup(Game.runtimeData.user.currentCharacter.outlookSet);
		// The panels are built only when Home_FlowController invokes this callback, which starts
		// the coroutine that creates them.
		new Home_FlowController(delegate() {
			StartCoroutine(_OnPreLoading(onComplete));
		});
	}
	
	public IEnumerator _OnPreLoading(Action onComplete)
	{
		AudioManager.bgm.Play(BgmIds.MAIN_THEME);
		// Puts the go and ads buttons at the walk-in start state: Lerp(-350, 0, 0) gives -350 with
		// alpha 0, the same values WalkInElement produces at offset 0.
		goButtonSprite.color = new Color(1f, 1f, 1f, 0f);
		goButton.localY = Mathf.Lerp(-350, 0, 0f);

		adsButton.sprite.color = new Color(1f, 1f, 1f, 0f);
		adsButton.localY = Mathf.Lerp(-350, 0, 0f);

		headerPanel = Home_HeaderPanel.Create(headerContainer_T);
		headerPanel.Setup(OnSettingClicked);
		headerPanel.Refresh();

		navigationPanel = InstantiateAt<Home_NavigationPanel>(navigationPanel_Prefab, leftBottomJoint_T);
		// The navigation panel is given the canvas width minus 300 as its width.
		navigationPanel.Setup(canvasWidth - 300f, OnSelectedFeature);

		announcementPanel = InstantiateAt<Home_AnnouncementPanel>(announcementPanel_Prefab, bHleftTopJoint_T);
		announcementPanel.Setup();
		announcementPanel.localX = 20f;
		announcementPanel.localY = -150f;


		leaguePanel = InstantiateAt<Home_LeaguePanel>(leaguePanel_Prefab, bHrightTopJoint_T);
		// A league panel tap goes through OnSelectedFeature, so it walks the screen out like any
		// other feature button.
		leaguePanel.Setup(Game.runtimeData.user, delegate() {
			OnSelectedFeature(Home_FeatureButton_ListData.Type.LEAGUE);
		});
		leaguePanel.localY = -150f;
		leaguePanel.localX = -20f;


		// The panel is always created here; OnWalkedIn later decides whether to show it or destroy
		// it.
		loginBounsPanel = Login_BounsPanel.Create(loginBounsJoint_T);

		// Waits one frame before reporting that loading is complete.
		yield return null;

		onComplete();
	}

	public override void OnWalkedIn ()
	{
		base.OnWalkedIn ();

		// The panel is shown only when a claim is pending, the bonus day is between 1 and 7, and
		// the database holds exactly 7 bonuses, matching the panel's seven fixed slots. Otherwise
		// it is destroyed, and Unity's null comparison then treats the reference as null, so
		// OnButtonTap handles this view's own buttons instead.
		if (Game.runtimeData.isClaimLoginBouns && Game.runtimeData.currentLoginBonus > 0 && Game.runtimeData.currentLoginBonus <= 7 && Game.database.loginBounses.Count == 7)
		{
			loginBounsPanel.Show(delegate() {
				WalkInElement();
			});
		}else{
			DestroyObject(loginBounsPanel.gameObject);
			WalkInElement();
		}
	}

	/// <summary>
	/// Tweens offset from 0 to 1 over 0.2 s and drives every panel's walkInOut with it; at offset
	/// 0.5 the go and ads buttons sit at y -175 with alpha 0.5. When the tween finishes, input is
	/// unblocked, the tutorial step runs and the announcement panel is shown.
	/// </summary>
	public void WalkInElement()
	{
		isBusy = true;
		
		Common.iTweenChange(this.gameObject, 0.2f, delegate(float offset) {
			navigationPanel.walkInOut = offset;
			headerPanel.walkInOut = offset;
			announcementPanel.walkInOut = offset;
			leaguePanel.walkInOut = offset;

			goButtonSprite.color = new Color(1f, 1f, 1f, offset);
			goButton.localY = Mathf.Lerp(-350, 0, offset);

			adsButton.sprite.color = new Color(1f, 1f, 1f, offset);
			adsButton.localY = Mathf.Lerp(-350, 0, offset);
		}, delegate() {
			isBusy = false;
			Tutorial_Control();
			
			announcementPanel.Show();
		});
	}
	
	/// <summary>
	/// Mirrors WalkInElement: panels receive 1 - offset and the buttons slide from 0 down to -350,
	/// so the caller's onComplete runs only after everything is hidden.
	/// </summary>
	public void WalkOutElement(Action onComplete)
	{
		isBusy = true;

		Common.iTweenChange(this.gameObject, 0.2f, delegate(float offset) {
			navigationPanel.walkInOut = 1 - offset;
			headerPanel.walkInOut = 1 - offset;
			announcementPanel.walkInOut = 1 - offset;
			leaguePanel.walkInOut = 1 - offset;
			goButtonSprite.color = new Color(1f, 1f, 1f, 1 - offset);
			goButton.localY = Mathf.Lerp(0, -350, offset);

			adsButton.sprite.color = new Color(1f, 1f, 1f, 1 - offset);
			adsButton.localY = Mathf.Lerp(0, -350, offset);
		}, delegate() {
			onComplete();
			
		});
	}


	/// <summary>
	/// Always walks out before switching. OUTLOOK passes InitData with the UPPER position, and
	/// LEAGUE passes HOME under the "backIndex" key. A type with no case still walks out but
	/// switches nowhere.
	/// </summary>
	private void OnSelectedFeature(Home_FeatureButton_ListData.Type type)
	{
		WalkOutElement(delegate() {
			switch (type)
			{
			case Home_FeatureButton_ListData.Type.ITEM:
				ViewController.SwitchView(ViewIndex.ITEM);
				break;
			case Home_FeatureButton_ListData.Type.CHARACTER:
				ViewController.SwitchView(ViewIndex.CHARACTER);
				break;
			case Home_FeatureButton_ListData.Type.SOCIAL:
				ViewController.SwitchView(ViewIndex.SOCIAL);
				break;
			case Home_FeatureButton_ListData.Type.TALENT:
				ViewController.SwitchView(ViewIndex.TALENT);
				break;
			case Home_FeatureButton_ListData.Type.OUTLOOK:
				Outlook_Preview_View.InitData data = new Outlook_Preview_View.InitData();
				data.outlookPosition = OutlookPosition.UPPER ;
				ViewController.SwitchView(ViewIndex.OUTLOOK_PREVIEW, Outlook_Preview_View.DATA_KEY, data);
				break;
			case Home_FeatureButton_ListData.Type.ACHIEVEMENT:
				ViewController.SwitchView(ViewIndex.ACHIEVEMENT);
				break;
			case Home_FeatureButton_ListData.Type.FAIRY:
				ViewController.SwitchView(ViewIndex.FAIRY);
				break;
			case Home_FeatureButton_ListData.Type.LEAGUE:
				ViewController.SwitchView(ViewIndex.LEAGUE, "backIndex", ViewIndex.HOME);
				break;
			}
		});
	}

	private void OnSettingClicked()
	{
		WalkOutElement(delegate() {
			ViewController.SwitchView(ViewIndex.SETTING);
		});
	}

	/// <summary>
	/// While the login-bonus panel exists, it receives every tap. Otherwise each tap is offered in
	/// turn to the header, the go and ads buttons, and the league, navigation and announcement
	/// panels, and each one checks whether the button is its own.
	/// </summary>
	public override void OnButtonTap (Button button)
	{
		if (loginBounsPanel != null)
		{
			loginBounsPanel.OnButtonTap(button);
		}else
		{
			if (isBusy)
				return;
			
			headerPanel.OnButtonTap(button);
			
			if (button == goButton)
			{
				WalkOutElement(delegate() {
					ViewController.SwitchView(ViewIndex.LOBBY);
				});
			}

			if (button == adsButton.button)
			{
				Debug.Log("Ads");
			}
			
			leaguePanel.OnButtonTap(button);
			navigationPanel.OnButtonTap(button);
			announcementPanel.OnButtonTap(button);
		}
	}

	public override void OnDragAreaUpdate(float x, float y)
	{
	}

	public override void OnButtonEvent (Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
	{
		if (isBusy)
			return;

		// Raw button events reach the navigation panel before the base view handles them.
		navigationPanel.OnButtonEvent(button, buttonEventId, touchEvent);
		base.OnButtonEvent (button, buttonEventId, touchEvent);
	}

	/// <summary>
	/// Shows a quit dialog and sets isBusy so repeated back presses are ignored; cancelling clears
	/// the flag, and the quit action leaves it set.
	/// </summary>
	public override void OnNativeBack ()
	{
		

		if (isBusy)
			return;

		isBusy = true;

		DialogSetting setting = new DialogSetting();
		
		setting.SetTitle("@dialog.home.quit.title");
		setting.SetSubTitle("@dialog.home.quit.description");
		setting.SetCancelButton(delegate() {
			isBusy = false;
		});

		setting.AddButton("@dialog.home.quit.action", delegate() {
			Application.Quit();

			isBusy = true;
		}, true);
		
		DialogController.Show(setting);
		
		

		base.OnNativeBack ();
	}


	public void SetupTapjoy()
	{
		Game.GetActivity().InitTapjoySimple();
	}

	/// <summary>
	/// Checkpoints are tested in a fixed order and only the first one not yet passed runs. Later
	/// steps run again on a later return to home, because WalkInElement calls this method each
	/// time.
	/// </summary>
	void Tutorial_Control()
	{
		if (TutorialControl.isTutorialMode && !TutorialControl.IsPassed(TutorialCheckPoint.SET_NAME))
		{
			DialogSetting setting = new DialogSetting();
			
			setting.SetTitle("@Tutorial.skip.title");
			setting.SetSubTitle("@Tutorial.skip.description");
			
			// Saving SET_NAME and calling this method again moves straight on to the HOME_EXPLAIN
			// branch; the skip button below also re-enters this method once its request completes.
			setting.AddButton("@Tutorial.skip.action.start", delegate() {
				TutorialControl.SaveTutorialCheckPoint(TutorialCheckPoint.SET_NAME);
				Tutorial_Control();
			}, true);
			
			setting.AddButton(new DialogSetting.ButtonSetting("@Tutorial.skip.action.skip", delegate() {
				new API.User.TutorialDone(false, delegate() {
					Tutorial_Control();
				}).Request(true);
			}, "GrowButton_Reject", "GrowButton_RejectHover", new Color(1f, 1f, 1f), true));
			
			DialogController.Show(setting);
		}else if (!TutorialControl.IsPassed(TutorialCheckPoint.HOME_EXPLAIN))
		{
			GroundySetting setting = new GroundySetting();
			setting.AddScript(new GroundyScript("Tutorial.22", "@username", Game.runtimeData.user.name).SetGroundyPosition(GroundyScript.GroundyPosition.MIDDLE));
			setting.AddScript(new GroundyScript("Tutorial.23", "@characterName", Game.runtimeData.user.currentCharacter.name).SetLightBox(new Vector2(400, 100), new Vector2(canvasWidth - 800, canvasHeight*0.7f)));
			
			// The Facebook-connected case shows one script, and the unconnected case shows two.
			if (Game.runtimeData.user.facebook.isFacebookConnected)
			{
				setting.AddScript(new GroundyScript("Tutorial.24.1").SetLightBox(new Vector2(10, 10), new Vector2(1100, 160)));
			}else
			{
				setting.AddScript(new GroundyScript("Tutorial.24.2").SetLightBox(new Vector2(10, 10), new Vector2(1100, 160)));
				setting.AddScript(new GroundyScript("Tutorial.25").SetLightBox(new Vector2(10, 10), new Vector2(1100, 160)));
			}
			
			
			setting.AddScript(new GroundyScript("Tutorial.27").SetLightBox(new Vector2(150, 75), new Vector2(300, 80)));
			setting.AddScript(new GroundyScript("Tutorial.28").SetLightBox(new Vector2(500, 10), new Vector2(290, 80)));
			setting.AddScript(new GroundyScript("Tutorial.29").SetLightBox(new Vector2(790, 10), new Vector2(260, 80)));
			setting.AddScript(new GroundyScript("Tutorial.30").SetLightBox(new Vector2(450, 75), new Vector2(420, 80)));
			setting.AddScript(new GroundyScript("Tutorial.31").SetLightBox(new Vector2(canvasWidth - 150, 10), new Vector2(140, 140)));
			
			

			setting.AddScript(new GroundyScript("Tutorial.58").SetLightBox(new Vector2(10, canvasHeight - 230), new Vector2(canvasWidth -300, 220)).SetGroundyPosition(GroundyScript.GroundyPosition.TOP));
			setting.AddScript(new GroundyScript("Tutorial.32").SetLightBox(new Vector2(canvasWidth -310, canvasHeight - 330), new Vector2(300, 320)).SetGroundyPosition(GroundyScript.GroundyPosition.TOP));
			// This last step has only a highlighted region and no text key.
			setting.AddScript(new GroundyScript(new Vector2(canvasWidth -310, canvasHeight - 330), new Vector2(300, 320)));


			// HOME_EXPLAIN is saved before the walk-out to the gameplay tutorial, so this
			// explanation is not repeated when the player returns.
			setting.SetCompleteAction(delegate() {
				TutorialControl.SaveTutorialCheckPoint(TutorialCheckPoint.HOME_EXPLAIN);

				WalkOutElement(delegate() {
					ViewController.SwitchView(ViewIndex.GAMEPLAY_TUTORIAL);
				});
			});

			DialogController.Show(setting);
		}else if (!TutorialControl.IsPassed(TutorialCheckPoint.CHARACTER_VIEW))
		{
			GroundySetting setting = new GroundySetting();
			setting.AddScript(new GroundyScript(new Vector2(5, canvasHeight -205), new Vector2(140, 200)));

			setting.SetCompleteAction(delegate() {
				OnSelectedFeature(Home_FeatureButton_ListData.Type.CHARACTER);
			});
			DialogController.Show(setting);
		}else if (!TutorialControl.IsPassed(TutorialCheckPoint.OUTLOOK_VIEW))
		{

			GroundySetting setting = new GroundySetting();
			setting.AddScript(new GroundyScript(new Vector2(155, canvasHeight -205), new Vector2(140, 200)));
			
			setting.SetCompleteAction(delegate() {
				OnSelectedFeature(Home_FeatureButton_ListData.Type.OUTLOOK);
			});
			DialogController.Show(setting);
		}else if (!TutorialControl.IsPassed(TutorialCheckPoint.ITEM_VIEW))
		{
			GroundySetting setting = new GroundySetting();
			setting.AddScript(new GroundyScript(new Vector2(455, canvasHeight -205), new Vector2(140, 200)));
			
			setting.SetCompleteAction(delegate() {
				OnSelectedFeature(Home_FeatureButton_ListData.Type.ITEM);
			});
			DialogController.Show(setting);
		}else if (!TutorialControl.IsPassed(TutorialCheckPoint.FAITY_VIEW))
		{
			GroundySetting setting = new GroundySetting();
			setting.AddScript(new GroundyScript(new Vector2(605, canvasHeight -205), new Vector2(140, 200)));
			
			setting.SetCompleteAction(delegate() {
				OnSelectedFeature(Home_FeatureButton_ListData.Type.FAIRY);
			});
			DialogController.Show(setting);
		}else if (!TutorialControl.IsPassed(TutorialCheckPoint.FINAL))
		{
			GroundySetting setting = new GroundySetting();
			setting.AddScript(new GroundyScript("Tutorial.56", "@username", Game.runtimeData.user.name).SetGroundyPosition(GroundyScript.GroundyPosition.MIDDLE));
			setting.AddScript(new GroundyScript("Tutorial.57").SetGroundyPosition(GroundyScript.GroundyPosition.MIDDLE));
			
			setting.SetCompleteAction(delegate() {
				TutorialControl.SaveTutorialCheckPoint(TutorialCheckPoint.FINAL);
			});
			
			DialogController.Show(setting);
		}
	}
}
