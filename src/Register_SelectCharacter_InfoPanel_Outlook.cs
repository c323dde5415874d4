/*
 * Shows four outlook trial buttons, each with an icon, under a title row that is laid out leftward
 * from the panel's origin. Setup stores the platforms controller and the trial warning panel and
 * places the buttons. WalkIn stores the character and picks each button's icon; it must run before
 * any tap, because OnButtonTap reads that stored character. A tap sends the matching trial outlook
 * set to the platforms controller and then hides or shows the warning panel.
 */
using UnityEngine;
using System.Linq;
using ExitGames.Client.Photon;

public class Register_SelectCharacter_InfoPanel_Outlook : UIComponent
{
	public tk2dSlicedSprite breakLineSprite;
	public tk2dSprite titleIconSprite;
	public Button outlookTrail01Button;
	public Button outlookTrail02Button;
	public Button outlookTrail03Button;
	public Button outlookTrail04Button;
	public tk2dSprite outlookTrail01ButtonSprite;
	public tk2dSprite outlookTrail02ButtonSprite;
	public tk2dSprite outlookTrail03ButtonSprite;
	public tk2dSprite outlookTrail04ButtonSprite;
	public tk2dSprite outlookIcon01Sprite;
	public tk2dSprite outlookIcon02Sprite;
	public tk2dSprite outlookIcon03Sprite;
	public tk2dSprite outlookIcon04Sprite;
	private Register_SelectCharacter_PlatformsController platformController;
	private Register_SelectCharacter_InfoPanel_Trial trialPanel;
	
	private float mainWidth = 430.0f;
	private Label titleLabel;
	private float titleHeight = 60.0f;
	private float contentHeight = 320.0f;
	private Color titleTextColor = UIConfig.titleTextColor;
	private Color titleBreakLineColor = UIConfig.titleBreakLineColor;
	private float spacing = 15.0f;
	private Data.Character characterData;

	public void Setup (Register_SelectCharacter_PlatformsController platformController, Register_SelectCharacter_InfoPanel_Trial trialPanel)
	{
		this.platformController = platformController;
		this.trialPanel = trialPanel;
		// Coordinates are negative because this panel extends left from its origin. The icon
		// centre is at -430 + 30 = -400, and the title starts at -430 + 75 = -355.
		titleIconSprite.transform.localPosition = new Vector3 (-mainWidth + titleHeight / 2, -(titleHeight / 2), 0);
		breakLineSprite.dimensions = new Vector2 (mainWidth - titleHeight - spacing, breakLineSprite.dimensions.y);
		breakLineSprite.transform.localPosition = new Vector3 (0, -titleHeight, 0);
		titleLabel = Label.Create (transform);
		titleLabel.SetText ("@register.selectCharacter.outlookTrial");
		titleLabel.SetSize (9.0f).SetColor (titleTextColor).SetTextAnchor (TextAnchor.LowerLeft).SetDrawOrder (10, DrawLayerIds.DEFAULT).Commit ();
		titleLabel.localX = -mainWidth + titleHeight + spacing;
		titleLabel.localY = -titleHeight + spacing;

		// The buttons sit 110 units apart, centred at -380, -270, -160 and -50.
		outlookTrail01Button.transform.localPosition = new Vector3 (-380, -130, 0);
		outlookTrail02Button.transform.localPosition = new Vector3 (-270, -130, 0);
		outlookTrail03Button.transform.localPosition = new Vector3 (-160, -130, 0);
		outlookTrail04Button.transform.localPosition = new Vector3 (-50, -130, 0);

		this.walkInOut = 0;
	}

	public void WalkIn (Data.Character characterData)
	{
		this.characterData = characterData;
		// Element 1 of each trial array is the outlookDb key for that button's icon. Each trial
		// array therefore needs at least two elements, and that key must exist in the db.
		this.outlookIcon01Sprite.SetSprite (Game.runtimeData.outlookDb [characterData.characterSettingPreset.outlookTrial01 [1]].spriteName);
		this.outlookIcon02Sprite.SetSprite (Game.runtimeData.outlookDb [characterData.characterSettingPreset.outlookTrial02 [1]].spriteName);
		this.outlookIcon03Sprite.SetSprite (Game.runtimeData.outlookDb [characterData.characterSettingPreset.outlookTrial03 [1]].spriteName);
		this.outlookIcon04Sprite.SetSprite (Game.runtimeData.outlookDb [characterData.characterSettingPreset.outlookTrial04 [1]].spriteName);

		// Walk in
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
			// Rotates from 89 to 15 degrees, the mirror of the -89 to -15 used by the stats and
			// skill panels, while every part fades with value.
			this.transform.localEulerAngles = new Vector3 (0, Mathf.Lerp (89, 15, value), 0);
			
			titleLabel.SetColor (new Color (titleTextColor.r, titleTextColor.g, titleTextColor.b, value)).Commit ();
			breakLineSprite.color = new Color (titleBreakLineColor.r, titleBreakLineColor.g, titleBreakLineColor.b, value);
			titleIconSprite.color = new Color (titleTextColor.r, titleTextColor.g, titleTextColor.b, value);
			
			outlookTrail01ButtonSprite.color = new Color (1, 1, 1, value);
			outlookTrail02ButtonSprite.color = new Color (1, 1, 1, value);
			outlookTrail03ButtonSprite.color = new Color (1, 1, 1, value);
			outlookTrail04ButtonSprite.color = new Color (1, 1, 1, value);
			
			this.outlookIcon01Sprite.color = new Color (1, 1, 1, value);
			this.outlookIcon02Sprite.color = new Color (1, 1, 1, value);
			this.outlookIcon03Sprite.color = new Color (1, 1, 1, value);
			this.outlookIcon04Sprite.color = new Color (1, 1, 1, value);
		}
	}

	public override void OnButtonTap (Button button)
	{
		if (button == this.outlookTrail01Button)
		{
			// The whole trial array is copied into a list for the new OutlookSet. The first trial
			// hides the warning panel; the other three show it.
			this.platformController.UpdateOutlook (new Data.OutlookSet (characterData.characterId, characterData.characterSettingPreset.outlookTrial01.ToList()));
			this.trialPanel.WalkOut ();
		}
		else if (button == this.outlookTrail02Button)
		{
			this.platformController.UpdateOutlook (new Data.OutlookSet (characterData.characterId, characterData.characterSettingPreset.outlookTrial02.ToList()));
			this.trialPanel.WalkIn (null, 0.2f);
		}
		else if (button == this.outlookTrail03Button)
		{
			this.platformController.UpdateOutlook (new Data.OutlookSet (characterData.characterId, characterData.characterSettingPreset.outlookTrial03.ToList()));
			this.trialPanel.WalkIn (null, 0.2f);
		}
		else if (button == this.outlookTrail04Button)
		{
			this.platformController.UpdateOutlook (new Data.OutlookSet (characterData.characterId, characterData.characterSettingPreset.outlookTrial04.ToList()));
			this.trialPanel.WalkIn (null, 0.2f);
		}
	}
}
