/*
 * Shows the character's skill: an icon on the left, with a title, a word-wrapped description and a
 * skill point label to its right. Setup creates and places the labels and hides the panel. WalkIn
 * fills them from characterData.skillPreset and maxMp, then tweens walkInOut to turn and fade the
 * panel in; WalkOut runs the reverse.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class Register_SelectCharacter_InfoPanel_Skill : UIComponent
{
	public tk2dSlicedSprite breakLineSprite;
	private Label titleLabel;
	private Label contentLabel;
	private Label skillPointLabel;

	public tk2dSprite iconBackgroundSprite;
	public tk2dSprite iconSprite;

	private float mainWidth = 430.0f;
	private float iconSectionWidth = 130.0f;
	private float titleHeight = 80.0f;
	private Color titleTextColor = UIConfig.titleTextColor;
	private Color titleBreakLineColor = UIConfig.titleBreakLineColor;
	private Color contentTextColor = UIConfig.contentTextColor;
	private float spacing = 10.0f;

	public void Setup ()
	{
		// The text area is mainWidth - iconSectionWidth = 300 units wide and starts at x = 130.
		// The title sits 10 units above the break line at y = -80, and the content starts 10 units
		// below it.
		breakLineSprite.dimensions = new Vector2 (mainWidth - iconSectionWidth, breakLineSprite.dimensions.y);
		breakLineSprite.transform.localPosition = new Vector3 (iconSectionWidth, -titleHeight, 0);
		titleLabel = Label.Create (transform);
		titleLabel.SetSize (9.0f).SetTextAnchor (TextAnchor.LowerLeft).SetDrawOrder (10, DrawLayerIds.DEFAULT).Commit ();
		titleLabel.localX = iconSectionWidth;
		titleLabel.localY = -titleHeight + spacing;

		contentLabel = Label.Create (transform);
		contentLabel.SetSize (6.5f).SetTextAnchor (TextAnchor.UpperLeft).SetDrawOrder (10, DrawLayerIds.DEFAULT).SetWordWarp (mainWidth - iconSectionWidth).Commit ();
		contentLabel.localX = iconSectionWidth;
		contentLabel.localY = -titleHeight - spacing;

		skillPointLabel = Label.Create (transform);
		// Draw order 11 keeps the skill point text above the order-10 labels.
		skillPointLabel.SetSize (5.5f).SetTextAnchor (TextAnchor.UpperCenter).SetDrawOrder (11, DrawLayerIds.DEFAULT).Commit ();
		skillPointLabel.localX = 58;
		skillPointLabel.localY = -120;

		this.walkInOut = 0;
	}

	public void WalkIn (Data.Character characterData)
	{
		// Prefixes '@' to the preset's keys, the same form the literal keys take elsewhere in
		// these panels.
		titleLabel.SetText ("@" + characterData.skillPreset.nameTK).Commit ();
		contentLabel.SetText ("@" + characterData.skillPreset.descriptionTK).Commit ();
		// With maxMp 3 the text becomes "@attributePanel.skillPoint#@num#3#".
		skillPointLabel.SetText ("@attributePanel.skillPoint#@num#" + characterData.maxMp + "#").Commit ();
		iconSprite.SetSprite (characterData.skillPreset.iconSpriteName);
		Common.iTweenChange (this.gameObject, 0.3f, (offset) => {
			this.walkInOut = offset;
		}, null);
	}

	public void WalkOut ()
	{
		Common.iTweenChange (this.gameObject, 0.3f, (offset) => {
			this.walkInOut = 1 - offset;
		}, () => {
		});
	}

	public float walkInOut
	{
		set {
			this.transform.localEulerAngles = new Vector3 (0, Mathf.Lerp (-89, -15, value), 0);
			
			titleLabel.SetColor (new Color (titleTextColor.r, titleTextColor.g, titleTextColor.b, value)).Commit ();
			contentLabel.SetColor (new Color (contentTextColor.r, contentTextColor.g, contentTextColor.b, value)).Commit ();
			skillPointLabel.SetColor (new Color (1, 1, 1, value)).Commit ();
			breakLineSprite.color = new Color (titleBreakLineColor.r, titleBreakLineColor.g, titleBreakLineColor.b, value);
			iconBackgroundSprite.color = new Color (1, 1, 1, value);
			iconSprite.color = new Color (1, 1, 1, value);
		}
	}
}
