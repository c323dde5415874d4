/*
 * Builds and animates the header strip of the set-name screen, with a back button, a title and a
 * subtitle. Setup lays out the strip at canvas width and 140 high and places the labels. It
 * disables the back button and applies walkInOut 0, which hides the header. walkInOut drives both
 * position and fade from one 0–1 value. The back button is enabled only once walk-in completes and
 * is disabled as soon as walk-out starts, so a tap during either transition never reaches onBack.
 */
using UnityEngine;
using UnityEngine.UI;
using Data;

public class Register_SetName_NavigationPanel : UIComponent {

	private Character characterData;

	// Upper
	public Transform mainJoint_T;
	public tk2dSlicedSprite backgroundSprite;

	public Button backButton;
	public tk2dSprite backButtonSprite;


	//Header
	private Label title_Label;
	private Label subtitle_Label;

	private System.Action onBack;

	private Color textColor = UIConfig.titleTextColor;
	private Color backgroundColor = new Color(0.2f,0.15f,0.11f,0.1f);
	
	private float height = 140.0f;

	/// <summary>
	/// Must run before walkInOut or any tap, since the labels are created here and the setter uses
	/// them.
	/// </summary>
	public void Setup ( System.Action onBack ){
		
		this.onBack = onBack;

		// Up panel
		backgroundSprite.dimensions = new Vector2 ( canvasWidth , height );
		// Starts fully transparent; walkInOut later sets its alpha to at most 0.1.
		backgroundSprite.color = new Color(0.0f,0.0f,0.0f,0.0f);
		backgroundSprite.anchor = tk2dBaseSprite.Anchor.UpperLeft;
		
		backButton.transform.localScale = new Vector3 ( 0.75f , 0.75f , 0.75f );
		// Centres the button in a square the height of the header: (70, -70).
		backButton.localX = height / 2.0f;
		backButton.localY = -height / 2.0f;
		
		title_Label = AddLabel ( mainJoint_T );
		title_Label.SetText ( "@register.setName.title" ).SetColor ( textColor ).SetSize ( 12 ).SetDrawOrder ( 10 , DrawLayerIds.DEFAULT ).SetTextAnchor ( TextAnchor.LowerCenter );
		subtitle_Label = AddLabel ( mainJoint_T );
		subtitle_Label.SetText ( "@register.setName.panel.title" ).SetColor ( textColor ).SetSize ( 8 ).SetDrawOrder ( 10 , DrawLayerIds.DEFAULT ).SetTextAnchor ( TextAnchor.UpperCenter );
		
		title_Label.Commit ();
		subtitle_Label.Commit ();


		title_Label.localX = canvasWidth / 2.0f;
		subtitle_Label.localX = canvasWidth / 2.0f;
		// Both labels sit at y=-84. The lower-centre anchor puts the title above that point, and
		// the upper-centre anchor puts the subtitle below it.
		title_Label.localY = -height * 0.6f;
		subtitle_Label.localY = -height * 0.6f;

		backButton.isEnable = false;

		walkInOut = 0.0f;
	}
	/// <summary>
	/// 0 is hidden and 1 is shown. For example, 0.5 places the joint at y=70, gives the background
	/// alpha 0.05, and half-fades the back sprite and both labels.
	/// </summary>
	public float walkInOut{
		set{
			mainJoint_T.transform.localPosition = new Vector3 ( 0.0f , Mathf.Lerp ( height , 0.0f , value ) , 0.0f );

			backgroundSprite.color = new Color ( backgroundColor.r , backgroundColor.g , backgroundColor.b , backgroundColor.a * value );
			backButtonSprite.color = new Color ( backButtonSprite.color.r , backButtonSprite.color.g , backButtonSprite.color.b , value );

			title_Label.SetColor ( new Color ( textColor.r , textColor.g , textColor.b , value ) );
			title_Label.Commit ();
			subtitle_Label.SetColor ( new Color ( textColor.r , textColor.g , textColor.b , value ) );
			subtitle_Label.Commit ();
		}
	}

	public override void OnButtonTap ( Button button ) {
		
		if ( button == backButton ){
			onBack();
		}
		
		base.OnButtonTap ( button );
	}
	
	public override void OnWalkInOut (float offset) {
		
		base.OnWalkInOut (offset);
		
		// The base runs first, then this panel's own slide and fade.
		walkInOut = offset;
	}

	public override void WalkIn ( System.Action onComplete = null , float time = 0.2f ) {
		
		base.WalkIn ( delegate {
			// Enabled only after the base walk-in completes, before the caller's optional
			// callback.
			backButton.isEnable = true;
			if ( onComplete != null ){
				onComplete();
			}
		} , time );
	}
	
	public override void WalkOut ( System.Action onComplete = null , float time = 0.2f ) {
		
		backButton.isEnable = false;
		
		base.WalkOut ( onComplete , time );
	}


}
