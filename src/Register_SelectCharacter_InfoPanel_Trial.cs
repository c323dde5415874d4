/*
 * Fades a warning label and a faint background in or out, continuing from wherever an interrupted
 * fade stopped.
 */
using UnityEngine;
using System;
using ExitGames.Client.Photon;

public class Register_SelectCharacter_InfoPanel_Trial : UIComponent
{
	public tk2dSlicedSprite backgroundSprite;
	private Label titleLabel;
	
	private Color textColor = UIConfig.titleTextColor;
	private Color bgColor = Common.HexToColor ("#281e14");
	/// <summary>
	/// The last value written to walkInOut, which a new tween uses as its starting point.
	/// </summary>
	private float currentValue;

	public void Setup ()
	{
		titleLabel = Label.Create (transform);
		titleLabel.SetText ("@register.selectCharacter.outlookTrial.warning");
		titleLabel.SetSize (6.5f).SetColor (textColor).SetTextAnchor (TextAnchor.MiddleCenter).SetDrawOrder (10, DrawLayerIds.DEFAULT).Commit ();
		
		this.walkInOut = 0;
	}

	public override void WalkIn (Action onComplete, float time)
	{
		// Stops any running tween first. For example, a WalkOut that follows a WalkIn stopped at
		// 0.6 fades from 0.6 to 0 instead of jumping.
		iTween.Stop (this.gameObject);
		float fromVal = this.currentValue;
		Common.iTweenChange (this.gameObject, 0.2f, (offset) => {
			this.walkInOut = Mathf.Lerp (fromVal, 1.0f, offset);
		}, null);
	}

	public void WalkOut ()
	{
		iTween.Stop (this.gameObject);
		float fromVal = this.currentValue;
		Common.iTweenChange (this.gameObject, 0.2f, (offset) => {
			this.walkInOut = Mathf.Lerp (fromVal, 0.0f, offset);
		}, null);
	}
	
	public float walkInOut
	{
		set {
			this.currentValue = value;
			// The background alpha peaks at 0.1.
			backgroundSprite.color = new Color (bgColor.r, bgColor.g, bgColor.b, value * 0.1f);
			titleLabel.SetColor (new Color (textColor.r, textColor.g, textColor.b, value)).Commit ();
		}
	}
}
