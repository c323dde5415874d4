/*
 * Draws the two tabs that switch the talent view between STA and DEX. Create stores the size and
 * callback, builds both buttons and sizes the backgrounds, then calls Refresh to mark the active
 * type. Setup must come first because Refresh restyles the buttons that Setup creates. A tap on
 * the inactive tab calls onSwitchType, and the panel records a new type only when Refresh is
 * called again.
 */
using System;
using UnityEngine;

#pragma warning disable 0090

public class Talent_SelectionPanel : UIComponent
{
	public Transform mainJoint_T;
	public Transform staButtonContainer_T;
	public Transform dexButtonContainer_T;
	GrowButton staButton;
	GrowButton dexButton;

	public tk2dSlicedSprite indicatorSprite;
	public tk2dSprite indicatorArrowSprite;

	public tk2dSlicedSprite backgroundSprite;
	public tk2dSlicedSprite innerBackgroundSprite;

	Vector2 size;
	float headerHeight;

	System.Action<Data.Talent.Type> onSwitchType;

	Data.Talent.Type currentType;

	public static Talent_SelectionPanel Create (Transform parentTransform, Vector2 size, float headerHeight, Data.Talent.Type currentType, System.Action<Data.Talent.Type> onSwitchType) {
		Talent_SelectionPanel panel = PrefabLoader.Load<Talent_SelectionPanel> (PrefabID.Talent_SelectionPanel_Prefab, parentTransform);
		panel.onSwitchType = onSwitchType;
		panel.size = size;
		panel.headerHeight = headerHeight;
		panel.Setup ();
		panel.Refresh (currentType);
		return panel;
	}

	private void Setup () {
		UpdateUIs ();
	}

	public override void OnButtonTap (Button button) {
		if (button == staButton) {
			// Tapping the tab that is already active does nothing.
			if (currentType != Data.Talent.Type.STA) {
				onSwitchType (Data.Talent.Type.STA);
			}
		} else if (button == dexButton) {
			if (currentType != Data.Talent.Type.DEX) {
				onSwitchType (Data.Talent.Type.DEX);
			}
		}
		base.OnButtonTap (button);
	}

	void UpdateUIs () {
		if (staButton == null) {
			staButton = GrowButton.Create (staButtonContainer_T);
			// Each tab is half the width less 5, leaving a gap of 10 in the middle. A size.x of
			// 600 gives two buttons 295 wide, the second anchored bottom-right at x = 600.
			staButton.SetText("", new Color(1f, 1f, 1f), 7.5f).SetIcon ("TalentStaIcon", 70f, 0.6f).SetSize (size.x / 2 - 5f, headerHeight).SetAnchor (AnchorIds.BOTTOM_LEFT);
		}
		if (dexButton == null) {
			dexButton = GrowButton.Create (dexButtonContainer_T);
			dexButton.SetText("", new Color(1f, 1f, 1f), 7.5f).SetIcon ("TalentDexIcon", 70f, 0.6f).SetSize (size.x / 2 - 5f, headerHeight).SetAnchor (AnchorIds.BOTTOM_RIGHT);
		}

		mainJoint_T.transform.localPosition = new Vector3 (0, -headerHeight, 0);
		dexButtonContainer_T.transform.localPosition = new Vector3 (size.x, 0, 0);

		indicatorSprite.dimensions = new Vector2 (size.x, indicatorSprite.dimensions.y);

		// The body background fills the space below the header, and the inner background is 20
		// smaller in each dimension.
		backgroundSprite.dimensions = new Vector2 (size.x, size.y - headerHeight);
		innerBackgroundSprite.dimensions = new Vector2 (backgroundSprite.dimensions.x - 20f, backgroundSprite.dimensions.y - 20f);
	}

	public void Refresh (Data.Talent.Type currentType) {
		this.currentType = currentType;

		if (currentType == Data.Talent.Type.STA) {
			indicatorSprite.color = Common.HexToColor ("#b00000");
			// The arrow sits under the center of the active tab: at a quarter of the width for STA
			// and three quarters for DEX, which is 150 or 450 when size.x is 600.
			indicatorArrowSprite.transform.localPosition = new Vector3 (size.x / 4f * 1, 0, 0);
			// The active tab gets no hover sprite, so only the other tab highlights.
			staButton.SetBackgroundSprite ("GrowButton_TalentSta", "");
			dexButton.SetBackgroundSprite ("GrowButton_TalentDex", "GrowButton_TalentDexHover");
		} else {
			indicatorSprite.color = Common.HexToColor ("#00b0aa");
			indicatorArrowSprite.transform.localPosition = new Vector3 (size.x / 4f * 3, 0, 0);
			staButton.SetBackgroundSprite ("GrowButton_TalentSta", "GrowButton_TalentStaHover");
			dexButton.SetBackgroundSprite ("GrowButton_TalentDex", "");
		}
		indicatorArrowSprite.color = indicatorSprite.color;

		// Each title shows the type's name and the points used in that type.
		string staTitle = Translate.T ("ui.talent.selection.title", new object[]{ "@talentType", Common.TalentType2Name (Data.Talent.Type.STA), "@num", Game.runtimeData.user.userTalentManager.GetTypeUsedPoints (Data.Talent.Type.STA)});
		string dexTitle = Translate.T ("ui.talent.selection.title", new object[]{ "@talentType", Common.TalentType2Name (Data.Talent.Type.DEX), "@num", Game.runtimeData.user.userTalentManager.GetTypeUsedPoints (Data.Talent.Type.DEX)});

		staButton.SetText (staTitle).Commit ();
		dexButton.SetText (dexTitle).Commit ();
	}
}
