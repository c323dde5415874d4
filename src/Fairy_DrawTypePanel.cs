/*
 * Builds and animates one mirrored egg-draw card. Setup picks the coin-egg (left) or diamond-egg
 * (right) layout, places the icon, break line, name, description and counter labels, then hides
 * the card. Refresh rewrites the counter from the user's egg count for that side. OnWalkInOut
 * feeds the walkInOut setter, which fades every label and sprite and swings mainJoint_T toward the
 * viewer. Setup must run before any walk-in, because the setter writes to labels that Setup
 * creates.
 */
using UnityEngine;

public class Fairy_DrawTypePanel : UIComponent
{

	public Transform mainJoint_T;
	bool isLeft = false;

	public tk2dSlicedSprite breakLineSprite;
	public tk2dSprite titleIconSprite;
	Label nameLabel;
	Label titleLabel;

	public Transform counterPanelJoint_T;
	public tk2dSprite counterPanelIcon;
	public Transform counterPanelTitleJoint_T;
	public Transform counterPanelContentJoint_T;
	Label _counterTitleLabel;
	/// <summary>
	/// The label is created on first read, so it exists whichever of Setup or the walkInOut setter
	/// touches it first.
	/// </summary>
	Label counterTitleLabel {
		get {
			if (_counterTitleLabel == null) {
				_counterTitleLabel = AddLabel(counterPanelTitleJoint_T).SetDrawOrder (30, DrawLayerIds.DEFAULT).SetTextAnchor (TextAnchor.MiddleRight).SetColor (new Color(1f, 1f, 1f, 1f)).SetSize (5.5f);
			}
			return _counterTitleLabel;
		}
	}
	Label _counterContentLabel;
	Label counterContentLabel {
		get {
			if (_counterContentLabel == null) {
				_counterContentLabel = AddLabel(counterPanelContentJoint_T).SetDrawOrder (30, DrawLayerIds.DEFAULT).SetTextAnchor (TextAnchor.MiddleRight).SetColor (contentTextColor).SetSize (6.5f);
			}
			return _counterContentLabel;
		}
	}

	float contentWidth = 400f;
	float titleHeight = 55f;
	float iconSize = 100f;
	float spacing = 5f;

	Color titleTextColor = UIConfig.titleTextColor;
	Color titleBreakLineColor = UIConfig.titleBreakLineColor;
	Color contentTextColor = UIConfig.contentTextColor_Brown;

	public void Setup (int typeId)
	{
		// Only typeId 0 gives the left, coin-egg card; any other value gives the right,
		// diamond-egg layout.
		isLeft = typeId == 0;

		titleIconSprite.SetSprite (isLeft ? "UI_Icon_EggCoin" : "UI_Icon_EggDiamond");
		titleIconSprite.transform.localPosition = isLeft ? new Vector3(iconSize / 2f, -(iconSize / 2f), 0f) : new Vector3(-(iconSize / 2f), -(iconSize / 2f), 0f);
		titleIconSprite.color = titleTextColor;

		// The line fills the width left after the icon and the gap: 400 - 100 - 5 = 295.
		breakLineSprite.dimensions = new Vector2 (contentWidth - iconSize - spacing, breakLineSprite.dimensions.y);
		breakLineSprite.anchor = isLeft ? tk2dBaseSprite.Anchor.MiddleLeft : tk2dBaseSprite.Anchor.MiddleRight;
		breakLineSprite.transform.localPosition = isLeft ? new Vector3(iconSize + spacing, -titleHeight, 0f) : new Vector3(-iconSize - spacing, -titleHeight, 0f);

		nameLabel = Label.Create (mainJoint_T)
			.SetText (isLeft ? "@keyword.fairy.basicEgg" : "@keyword.fairy.highEgg")
				.SetSize (10f)
				.SetColor (titleTextColor)
				.SetTextAnchor (isLeft ? TextAnchor.LowerLeft : TextAnchor.LowerRight);
		// The name sits on top of the break line at y -50, and the description hangs below it at y
		// -60. Their anchors flip per side so both grow away from the icon.
		nameLabel.localX = isLeft ? iconSize + spacing : -(iconSize + spacing);
		nameLabel.localY = -titleHeight + spacing;

		titleLabel = Label.Create (mainJoint_T)
			.SetText (isLeft ? "@ui.fairy.coinDraw.description" : "@ui.fairy.diamondDraw.description")
				.SetSize (7f)
				.SetColor (titleBreakLineColor)
				.SetTextAnchor (isLeft ? TextAnchor.UpperLeft : TextAnchor.UpperRight);
		titleLabel.localX = isLeft ? iconSize + spacing : -(iconSize + spacing);
		titleLabel.localY = -titleHeight - spacing;

		// The left card puts the counter at (105, -105); the right card shifts it a further 180 to
		// the left, to (-285, -105).
		if (isLeft) {
			counterPanelJoint_T.transform.localPosition = new Vector3 (titleLabel.localX, titleLabel.localY - 45f, 0f);
		} else {
			counterPanelJoint_T.transform.localPosition = new Vector3 (titleLabel.localX - 180f, titleLabel.localY - 45f, 0f);
		}

		counterTitleLabel.SetText ("@ui.fairy.eggsCounter.title").Commit();
		counterPanelIcon.SetSprite (isLeft ? "UI_EggSmall" : "UI_QualityEggSmall");
		Refresh ();

		// The card starts fully faded and turned edge-on until the first walk-in.
		walkInOut = 0f;
	}
	public void Refresh ()
	{
		counterContentLabel.SetText (Translate.T("ui.fairy.eggsCounter.description", "@num", Common.NumberText (isLeft ? Game.runtimeData.user.fairyEggs : Game.runtimeData.user.qualityEggs))).Commit();
	}
	void OnUserInfoUpdateBC ()
	{
		Refresh ();
	}

	public override void OnWalkInOut (float offset)
	{
		base.OnWalkInOut (offset);
		walkInOut = offset;
	}
	/// <summary>
	/// Value 0 hides the card and turns it about Y (left -89°, right 89°); value 1 shows it at
	/// ±15°. At 0.5 the left card sits at -52° with half alpha.
	/// </summary>
	public float walkInOut {
		set {
			nameLabel.SetColor (new Color (titleTextColor.r, titleTextColor.g, titleTextColor.b, value)).Commit();
			titleLabel.SetColor (new Color (titleBreakLineColor.r, titleBreakLineColor.g, titleBreakLineColor.b, value)).Commit();
			counterTitleLabel.SetColor (new Color (1f, 1f, 1f, value)).Commit();
			counterContentLabel.SetColor (new Color (contentTextColor.r, contentTextColor.g, contentTextColor.b, value)).Commit();
			spritesAlpha = value;

			if (isLeft) {
				mainJoint_T.localEulerAngles = new Vector3(0f, Mathf.Lerp (-89f, -15f, value), 0f);
			} else {
				mainJoint_T.localEulerAngles = new Vector3(0f, Mathf.Lerp (89f, 15f, value), 0f);
			}
		}
	}
}
