/*
 * Header strip anchored at the bottom-left of the settings screen, showing a back button, a title
 * and a warning subtitle. Setup places the labels at the horizontal centre, sizes a background of
 * canvas width by 140, puts the back button at (70, 70), and starts hidden. walkInOut slides the
 * joint up from y=-140 to 0 while fading the title and sprites, so 0.5 gives y=-70 at half alpha.
 * The back callback stored by Setup must be non-null.
 */
using UnityEngine;

using UnityEngine.UI;

using Data;

public class Setting_NavigationPanel : UIComponent {

	// Upper
	public Transform mainJoint_T;
	public tk2dSlicedSprite backgroundSprite;

	public Button backButton;
	public tk2dSprite backButtonSprite;

	private System.Action onBack;

	//Header
	public Transform labelJoint_T;
	private Label title_Label;
	private Label subtitle_Label;
	
	private Color textColor = UIConfig.titleTextColor;
	private Color backgroundColor = new Color(0.2f,0.15f,0.11f,0.1f);

	private float height = 140.0f;

	public void Setup ( System.Action onBack , System.Action<AchievementViewMode> onSwitchMode ){

		this.onBack = onBack;

		// Label joint at x = half the canvas width and y = 140 × 0.4 = 56.
		labelJoint_T.transform.localPosition = new Vector3 ( canvasWidth / 2.0f , height * 0.4f , 0.0f );
		title_Label = AddLabel ( labelJoint_T );
		title_Label.SetColor ( textColor ).SetSize ( 12 ).SetDrawOrder ( 10 , DrawLayerIds.DEFAULT ).SetTextAnchor ( TextAnchor.LowerCenter );
		subtitle_Label = AddLabel ( labelJoint_T );
		subtitle_Label.SetColor ( textColor ).SetSize ( 8 ).SetDrawOrder ( 10 , DrawLayerIds.DEFAULT ).SetTextAnchor ( TextAnchor.UpperCenter );
		title_Label.SetText ( "@ui.setting.title" ).Commit ();
		subtitle_Label.SetText ( "@ui.setting.warning" ).Commit ();

		backgroundSprite.dimensions = new Vector2 ( canvasWidth , height );
		backgroundSprite.color = backgroundColor;
		backgroundSprite.anchor = tk2dBaseSprite.Anchor.LowerLeft;

		backButton.transform.localScale = new Vector3 ( 0.75f , 0.75f , 0.75f );
		backButton.localX = height / 2.0f;
		backButton.localY = height / 2.0f;

		walkInOut = 0.0f;
	}

	public override void OnButtonTap ( Button button ) {

		if ( button == backButton ){
			onBack();
		}

		base.OnButtonTap ( button );
	}



	public override void OnWalkInOut (float offset) {

		walkInOut = offset;

		base.OnWalkInOut (offset);
	}


	public float walkInOut{
		set{
			// Slides up from below, the opposite direction to the set-name header.
			mainJoint_T.transform.localPosition = new Vector3 ( 0.0f , Mathf.Lerp ( -height , 0.0f , value ) , 0.0f );
			
			title_Label.SetColor ( new Color ( textColor.r , textColor.g , textColor.b , textColor.a*value ) );
			title_Label.Commit ();

			spritesAlpha = value;
		}
	}

}
