/*
 * Draws the lobby's bottom bar: a home button, a central match search button and, when normal
 * games are enabled in config, a button that toggles between league and normal mode. The chosen
 * mode lives in PPs.baseData.gameModeLeague and is saved whenever it changes. The mode button is
 * set up again from that flag each time. The whole bar slides up and fades in as walkInOut goes
 * from 0 to 1.
 */
using UnityEngine;
public class Lobby_NavigationPanel : UIComponent {
 
	public Transform mainJoint_T;

	public tk2dSlicedSprite backgroundSprite;
	public Button homeButton;
	GrowButton matchButton;

	private System.Action onBackToHome;
	private System.Action onMatch;

	public GameObject modeSelectionButtonPrefab;
	private Matching_NavigationPanelModeSelection modeSelectionButton;

	private Color textColor = new Color(0.2f, 0.15f, 0.11f, 0.9f);
	private Color backgroundColor = new Color(0.2f, 0.15f, 0.11f, 0.1f);
	/// <summary>
	/// Bar height. The home and mode buttons sit at half of it (70) vertically, and the walk-in
	/// slides the bar up by this amount.
	/// </summary>
	private float height = 140f;


	public void Setup (System.Action onBackToHome, System.Action onMatch) {
		this.onBackToHome = onBackToHome;
		this.onMatch = onMatch;

		backgroundSprite.dimensions = new Vector2(canvasWidth, height);
		backgroundSprite.color = backgroundColor;
		backgroundSprite.anchor = tk2dBaseSprite.Anchor.LowerLeft;

		homeButton.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		// Centers the home button in a 140 by 140 square at the bar's left end.
		homeButton.localX = height / 2f;
		homeButton.localY = height / 2f;

		matchButton = GrowButton.Create(mainJoint_T).SetText("@ui.lobby.search", new Color(0.3f, 0.2f, 0f), 9f).SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover").SetSize(550f, 100f).SetAnchor(AnchorIds.MIDDLE_CENTER).SetDrawOrder(20);
		matchButton.Commit();
		matchButton.localX = canvasWidth / 2f;
		matchButton.localY = height / 2f;

		// The mode button exists only when this flag is set during Setup, so every later use
		// checks it for null.
		if (Game.runtimeData.config.normalGameEnabled) {
			modeSelectionButton = InstantiateAt<Matching_NavigationPanelModeSelection>(modeSelectionButtonPrefab, mainJoint_T);
			modeSelectionButton.localScale = 0.8f;
			// Mirrors the home button at the right end with 10 more units of margin. For example,
			// a 1000-wide canvas puts it at x 920.
			modeSelectionButton.localX = canvasWidth - height / 2f - 10f;
			modeSelectionButton.localY = height / 2f;
			modeSelectionButton.Setup(PPs.baseData.gameModeLeague ? Matching_NavigationPanelModeSelection.Mode.LEAGUE : Matching_NavigationPanelModeSelection.Mode.NORMAL);
			modeSelectionButton.drawOrder = 25;
		}

		Refresh();
		walkInOut = 0f;
	}

	public override void OnButtonTap (Button button) {
		if (button == homeButton) {
			onBackToHome();
		}

		if (button == matchButton) {
			onMatch();
		}

		if (button == modeSelectionButton && modeSelectionButton != null) {
			SwitchMode();
		}
		
		base.OnButtonTap(button);
	}

	void SwitchMode () {
		// Leaving league mode asks for confirmation first and changes nothing unless the confirm
		// button is tapped. Switching to league mode happens at once.
		if (PPs.baseData.gameModeLeague) {
			DialogSetting setting = new DialogSetting();
			setting.SetTitle("@dialog.gameMode.ToNormal.title");
			setting.SetSubTitle("@dialog.gameMode.ToNormal.description");
			setting.SetCancelButton(null);
			setting.AddButton("@dialog.gameMode.ToNormal.confim", () => {
				PPs.baseData.gameModeLeague = !PPs.baseData.gameModeLeague;
				PPs.SaveBaseData();
				ResetModeButton();
			}, true);
			DialogController.Show(setting);
		} else {
			PPs.baseData.gameModeLeague = !PPs.baseData.gameModeLeague;
			PPs.SaveBaseData();
			ResetModeButton();
		}
	}

	void ResetModeButton () {
		if (modeSelectionButton == null) return;
		modeSelectionButton.Setup(PPs.baseData.gameModeLeague ? Matching_NavigationPanelModeSelection.Mode.LEAGUE : Matching_NavigationPanelModeSelection.Mode.NORMAL);
	}

	public override void OnWalkInOut(float offset) {
		walkInOut = offset;
		base.OnWalkInOut(offset);
	}

	public float walkInOut {
		set {
			// Offset 0 puts the bar 140 units down and fully transparent. Offset 1 places it at 0
			// and fully visible.
			mainJoint_T.transform.localPosition = new Vector3(0f, Mathf.Lerp(-height, 0f, value), 0f);
			spritesAlpha = value;
			matchButton.alpha = value;
			if (modeSelectionButton != null) modeSelectionButton.alpha = value;
		}
	}

	 
	/// <summary>
	/// Only re-syncs the mode button with the saved flag.
	/// </summary>
	public void Refresh() {
		ResetModeButton();
	}
}
