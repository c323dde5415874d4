/*
 * Shows the user's remaining and total talent points, a reset button and a description block.
 * Create loads the prefab, stores the size and reset callback, builds the labels and button once,
 * then fills them through Refresh. Refresh must run after SetupUIs because it uses the controls
 * that SetupUIs creates. Tapping reset only calls the stored callback; the panel does not reset
 * points itself.
 */
using System;
using UnityEngine;

#pragma warning disable 0090

public class Talent_InfoPanel : UIComponent
{
	public Transform mainJoint_T;
	public Transform pointLabelContainer_T;
	Label pointLabel;
	public Transform pointTotalLabelContainer_T;
	Label pointTotalLabel;
	public tk2dSlicedSprite breakLine;
	public Transform resetButtonContainer_T;
	GrowButton resetButton;

	public Transform descriptionContainer_T;
	public tk2dSprite descriptionBackground_Sprite;
	public Transform descriptionLabelContainer_T;
	Label descriptionLabel;

	Vector2 size;
	System.Action onResetPoint;

	public Vector2 iconSize = new Vector2(140, 140);

	public static Talent_InfoPanel Create (Transform parent, Vector2 size, System.Action onResetPoint) {
		Talent_InfoPanel panel = PrefabLoader.Load<Talent_InfoPanel> (PrefabID.Talent_InfoPanel_Prefab, parent);
		panel.size = size;
		panel.onResetPoint = onResetPoint;
		panel.Setup ();
		return panel;
	}

	private void Setup () {
		SetupUIs ();
		Refresh (true);
	}

	public override void OnButtonTap(Button button) {
		if (resetButton == button) {
			onResetPoint ();
		}
	}

	public void Refresh (bool isShowDescription=true) {
		// Each text is a translation key followed by placeholder and value pairs, separated by
		// '#'.
		pointLabel.SetText ("@ui.talent.detail.info.pointLeft#@num#" + Game.runtimeData.user.userTalentManager.pointsLeft + "#").Commit ();
		pointTotalLabel.SetText ("@ui.talent.detail.info.pointTotal#@level#" + Game.runtimeData.user.gameLevel.levelString + "#@num#" + Game.runtimeData.user.userTalentManager.pointsTotal + "#").Commit ();

		// The assignment both sets the collider and picks the branch. The button is tappable only
		// when some points are spent, for example 10 total and 7 left.
		if ((resetButton.boxCollider.enabled = Game.runtimeData.user.userTalentManager.pointsTotal != Game.runtimeData.user.userTalentManager.pointsLeft) == true) {
			resetButton.SetText ("@ui.talent.detail.info.reset.button", new Color (1f, 1f, 1f, 0.5f), 6f).SetBackgroundSprite("ListOption_Transperant", "ListOption_White").SetIcon ("RevertIcon", 60f, 0.55f).Commit ();
		} else {
			// With nothing to reset, the button is emptied and drawn hollow rather than hidden.
			resetButton.SetText ("", new Color (1f, 1f, 1f, 0.5f), 6f).SetBackgroundSprite("ListOption_Hollow", "").SetIcon ("", 0f, 1f).Commit ();
		}

		descriptionContainer_T.gameObject.SetActive (isShowDescription);
	}

	void SetupUIs () {
		breakLine.dimensions = new Vector2 (size.x, breakLine.dimensions.y);

		// The null checks let SetupUIs run again without creating duplicate labels or buttons.
		if (pointLabel == null) {
			pointLabel = Label.Create (pointLabelContainer_T).SetSize (8f).SetTextAnchor (TextAnchor.MiddleLeft).SetColor (new Color (1f, 1f, 1f, 0.95f));
		}
		if (pointTotalLabel == null) {
			pointTotalLabel = Label.Create (pointTotalLabelContainer_T).SetSize (6f).SetTextAnchor (TextAnchor.MiddleLeft).SetColor (new Color (1f, 1f, 1f, 0.7f));
		}
		if (descriptionLabel == null) {
			descriptionLabel = Label.Create (descriptionLabelContainer_T).SetSize (6f).SetTextAnchor (TextAnchor.UpperLeft).SetColor (new Color (1f, 1f, 1f, 0.8f)).SetWordWarp (size.x - 40f);
			descriptionLabel.SetText ("@ui.talent.description").Commit ();
		}
		if (resetButton == null) {
			resetButton = GrowButton.Create (resetButtonContainer_T).SetAnchor(AnchorIds.BOTTOM_RIGHT).SetTitleBold (false);
			// The width leaves room for one icon: with size.x 500 and iconSize.x 140 the button is
			// 360 wide. Its bottom-right anchor at localX = size.x keeps its right edge on the
			// panel's right edge.
			resetButton.SetSize (size.x - iconSize.x, 55f);
			resetButton.localX = size.x;
		}
		descriptionBackground_Sprite.transform.localPosition = new Vector3 (size.x / 2f, descriptionBackground_Sprite.transform.localPosition.y, 0);
	}
}
