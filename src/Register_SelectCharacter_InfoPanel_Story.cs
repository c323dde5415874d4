/*
 * Shows the character's introduction text on a tinted background beneath a title row, laid out
 * leftward from the panel's origin. Setup places the sprites and creates both labels. WalkIn sets
 * the introduction and tweens walkInOut in; WalkOut tweens it out and then clears the text.
 */
using UnityEngine;

public class Register_SelectCharacter_InfoPanel_Story : UIComponent
{
	public tk2dSlicedSprite breakLineSprite;
	public tk2dSlicedSprite bgSprite;
	public tk2dSprite titleIconSprite;
	private Label titleLabel;
	private Label contentLabel;
	private Color bgColor = new Color (1, 1, 1, 0.9f);

	private float mainWidth = 430.0f;
	private float titleHeight = 60.0f;
	private float contentHeight = 330.0f;
	private Color titleTextColor = UIConfig.titleTextColor;
	private Color titleBreakLineColor = UIConfig.titleBreakLineColor;
	private float spacing = 15.0f;
	private float contentPadding = 15.0f;
	private Color contentTextColor = UIConfig.contentTextColor_Brown;

	public void Setup ()
	{
		titleIconSprite.transform.localPosition = new Vector3 (-mainWidth + titleHeight / 2, -(titleHeight / 2), 0);
		breakLineSprite.dimensions = new Vector2 (mainWidth - titleHeight - spacing, breakLineSprite.dimensions.y);
		breakLineSprite.transform.localPosition = new Vector3 (0, -titleHeight, 0);
		// The background is 430 by 330 and starts 15 units below the break line, at y = -75. The
		// content label is inset by contentPadding on each side, so it wraps at 430 - 30 = 400 and
		// starts at (-415, -90).
		bgSprite.dimensions = new Vector2 (mainWidth , contentHeight);
		bgSprite.transform.localPosition = new Vector3 (0, -titleHeight - spacing, 0);
		titleLabel = Label.Create (transform);
		titleLabel.SetText ("@character.introduction.title");
		titleLabel.SetSize (9.0f).SetColor (titleTextColor).SetTextAnchor (TextAnchor.LowerLeft).SetDrawOrder (10, DrawLayerIds.DEFAULT).Commit ();
		titleLabel.localX = -mainWidth + titleHeight + spacing;
		titleLabel.localY = -titleHeight + contentPadding;

		contentLabel = Label.Create (transform);
		contentLabel.SetSize (6.5f).SetColor (contentTextColor).SetTextAnchor (TextAnchor.UpperLeft).SetDrawOrder (10, DrawLayerIds.DEFAULT).SetWordWarp (mainWidth - contentPadding - contentPadding).Commit ();
		contentLabel.localX = -mainWidth + contentPadding;
		contentLabel.localY = -titleHeight - spacing - contentPadding;

		this.walkInOut = 0;
	}

	public void WalkIn (Data.Character characterData)
	{
		// Unlike the skill panel, the text is set as given, with no '@' prefix.
		contentLabel.SetText (characterData.introduction).Commit ();
		Common.iTweenChange (this.gameObject, 0.3f, (offset) => {
			this.walkInOut = offset;
		}, null);
	}

	public void WalkOut ()
	{
		Common.iTweenChange (this.gameObject, 0.3f, (offset) => {
			this.walkInOut = 1 - offset;
		}, () => {
			// The text is cleared only in the completion callback, so it stays visible while it
			// fades out.
			contentLabel.SetText (string.Empty).Commit ();
		});
	}

	public float walkInOut
	{
		set {
			this.transform.localEulerAngles = new Vector3 (0, Mathf.Lerp (89, 15, value), 0);
			
			titleLabel.SetColor (new Color (titleTextColor.r, titleTextColor.g, titleTextColor.b, value)).Commit ();
			contentLabel.SetColor (new Color (contentTextColor.r, contentTextColor.g, contentTextColor.b, value)).Commit ();
			breakLineSprite.color = new Color (titleBreakLineColor.r, titleBreakLineColor.g, titleBreakLineColor.b, value);
			// The background keeps its 0.9 base alpha scaled by value, so it never becomes fully
			// opaque.
			bgSprite.color = new Color (bgColor.r, bgColor.g, bgColor.b, bgColor.a * value);

			titleIconSprite.color = new Color (titleTextColor.r, titleTextColor.g, titleTextColor.b, value);
		}
	}
}
