/*
 * Shows a character's icon, name and title, mirrored for the left or right side of the screen.
 * Setup sets every position and anchor from isLeft, then hides the panel through walkInOut. The
 * walkInOut setter fades all four elements and swings mainJoint_T, which holds both labels, from
 * nearly edge-on to angled toward the viewer.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class Register_SelectCharacter_NamePanel : UIComponent
{
	private Data.Character characterData;
	public Transform mainJoint_T;
	private Label nameLabel;
	private Label titleLabel;
	private bool isLeft;
	public tk2dSlicedSprite breakLineSprite;
	public tk2dSprite titleIconSprite;

	private float contentWidth = 400.0f;
	private float titleHeight = 55.0f;
	private float iconSize = 100.0f;
	private float spacing = 5.0f;
	private Color titleTextColor = UIConfig.titleTextColor;
	private Color titleBreakLineColor = UIConfig.titleBreakLineColor;

	public void Setup (Data.Character characterData, bool isLeft)
	{
		this.isLeft = isLeft;
		this.characterData = characterData;
		titleIconSprite.SetSprite (characterData.characterSettingPreset.uiIconSpriteName);
		// The icon is centred in a 100-unit square, at (50, -50) on the left or (-50, -50) on the
		// right. The break line and the labels start 105 units out on the same side.
		titleIconSprite.transform.localPosition = isLeft ? new Vector3 (iconSize / 2, -(iconSize / 2), 0) : new Vector3 (-(iconSize / 2), -(iconSize / 2), 0);
		breakLineSprite.dimensions = new Vector2 (contentWidth - iconSize - spacing, breakLineSprite.dimensions.y);
		breakLineSprite.anchor = isLeft ? tk2dBaseSprite.Anchor.MiddleLeft : tk2dBaseSprite.Anchor.MiddleRight;
		breakLineSprite.transform.localPosition = isLeft ? new Vector3 (iconSize + spacing, -titleHeight, 0) : new Vector3 (-iconSize - spacing, -titleHeight, 0);
		nameLabel = Label.Create (mainJoint_T);
		// Neither label is committed here; the walkInOut call at the end of Setup commits both.
		nameLabel.SetText (characterData.name).SetSize (10.0f).SetColor (titleTextColor).SetTextAnchor (isLeft ? TextAnchor.LowerLeft : TextAnchor.LowerRight);
		nameLabel.localX = isLeft ? iconSize + spacing : -(iconSize + spacing);
		nameLabel.localY = -titleHeight + spacing;
		titleLabel = Label.Create (mainJoint_T);
		titleLabel.SetText (characterData.title).SetSize (7.0f).SetColor (titleBreakLineColor).SetTextAnchor (isLeft ? TextAnchor.UpperLeft : TextAnchor.UpperRight);
		titleLabel.localX = isLeft ? iconSize + spacing : -(iconSize + spacing);
		titleLabel.localY = -titleHeight - spacing;

		this.walkInOut = 0;
	}

	public float walkInOut
	{
		set {
			nameLabel.SetColor (new Color (titleTextColor.r, titleTextColor.g, titleTextColor.b, value)).Commit ();
			titleLabel.SetColor (new Color (titleBreakLineColor.r, titleBreakLineColor.g, titleBreakLineColor.b, value)).Commit ();
			titleIconSprite.color = new Color (titleTextColor.r, titleTextColor.g, titleTextColor.b, value);
			breakLineSprite.color = new Color (titleBreakLineColor.r, titleBreakLineColor.g, titleBreakLineColor.b, value);
			// The left panel turns from -89 to -15 degrees and the right from 89 to 15, so the two
			// sides mirror each other.
			if (isLeft) {
				this.mainJoint_T.localEulerAngles = new Vector3 (0, Mathf.Lerp (-89, -15, value), 0);
			} else {
				this.mainJoint_T.localEulerAngles = new Vector3 (0, Mathf.Lerp (89, 15, value), 0);
			}
		}
	}
}
