/*
 * Lets the user enter a display name and hands back a validated name through the callback given to
 * Setup. Tapping the input area slides the joint up and opens InputManager with the label's
 * current text. While the user types, currentName is rebuilt and its cropped form is shown. On
 * submit the joint slides back and the name is checked. An empty or invalid name shows an error
 * dialog whose OK button reopens input, and a valid one goes to the callback. Setup must run
 * before any tap, because it creates the confirm button and stores the callback.
 */
using UnityEngine;

using Data;

/// <summary>
/// For user to set name just after login
/// </summary>
public class Register_SetNamePanel : UIComponent {

	public Button inputArea_Button;
	public Transform joint_T;

	public Transform inputLabelContainer_T;
	private Label _inputLabel
	;
	/// <summary>
	/// Created on first access under inputLabelContainer_T, left-aligned, size 13, dark grey; later
	/// reads return that same instance.
	/// </summary>
	private Label inputLabel{
		get{
			if(_inputLabel == null){
				_inputLabel = Label.Create(inputLabelContainer_T);
				_inputLabel.SetTextAnchor ( TextAnchor.MiddleLeft ).SetSize ( 13 ).SetColor ( new Color ( 0.3f , 0.3f , 0.3f ));
			}
			return _inputLabel;
		}
	}

	public Transform confirmButtonContainer_T;
	GrowButton confirmButton;

	/// <summary>
	/// A default GameName, so OnComplete has a value to check if the user confirms without typing
	/// and without a preset.
	/// </summary>
	private GameName currentName = new GameName ();

	private System.Action<string> onComplete;

	/// <summary>
	/// Each call creates another confirm button under the container. onComplete is invoked later
	/// without a null check.
	/// </summary>
	public void Setup ( string presetName , System.Action<string> onComplete ){

		this.onComplete = onComplete;

		confirmButton = GrowButton.Create ( confirmButtonContainer_T )
			.SetText ( "@button.ok" , new Color ( 0.3f , 0.2f , 0.0f ) , 10.0f )
				.SetBackgroundSprite ( "GrowButton_Yellow" , "GrowButton_YellowHover" )
				.SetSize ( 240.0f , 100.0f )
				.SetAnchor ( AnchorIds.MIDDLE_LEFT );

		confirmButton.Commit ();

		inputLabel.drawOrder = 10;
		// A null or empty preset keeps the default name and leaves the label blank.
		if ( ! string.IsNullOrEmpty ( presetName ) ){
			currentName = new GameName ( presetName );
			inputLabel.SetText ( currentName.croppedName ).Commit ();
		}

	}

	public override void OnButtonTap (Button button) {

		if ( button == inputArea_Button ){
			TriggerInput ();
		}else if ( button == confirmButton ){
			OnComplete();
		}
	}

	private void TriggerInput(){

		// Input opens only after the slide-up finishes. The first callback updates the name and
		// label, the second slides back then validates, and the third only slides back.
		MoveUp ( delegate { 

			InputManager.Setup ( inputLabel.text
			                   , delegate ( string name ){
					currentName = new GameName ( name );
					inputLabel.SetText ( currentName.croppedName );
					inputLabel.Commit ();
				}
				, delegate ( string name ){

					MoveBack ( delegate(){
						OnComplete();
					});

				}
				, delegate {

					MoveBack ( delegate(){

					});

				}
			);

		});

	}

	private void MoveUp ( System.Action onComplete ){

		// The start is read at call time, so the tween eases from wherever the joint is now:
		// offset 0 gives startY, and offset 1 gives 230.
		float startY = joint_T.transform.localPosition.y;

		Common.iTweenChange ( base.gameObject , 0.5f , delegate ( float offset ) {

			joint_T.transform.localPosition = new Vector3 ( 0.0f , Easing.EaseOutCubic ( startY , 230.0f , offset ) , 0.0f );

		} , delegate {

			onComplete();

		});
	}

	private void MoveBack ( System.Action onComplete ){

		// Same easing as MoveUp, but back to y=150 in 0.2 seconds.
		float startY = joint_T.transform.localPosition.y;

		Common.iTweenChange ( base.gameObject , 0.2f , delegate ( float offset ) {
			
			joint_T.transform.localPosition = new Vector3 ( 0.0f , Easing.EaseOutCubic ( startY , 150.0f , offset ) , 0.0f );
			
		} , delegate {
			
			onComplete();
			
		});
	}

	private void OnComplete(){

		// Rebuilt from the cropped text, so the check runs on exactly what the label shows and
		// what the callback receives.
		GameName name = new GameName ( currentName.croppedName );

		// Empty and invalid names lead to the same dialog; only a valid cropped name reaches the
		// callback.
		if ( string.IsNullOrEmpty ( name.croppedName ) ) {
			OnWrongDigi();
		}else if ( ! name.isValid ){
			OnWrongDigi();			
		}
		else{
			onComplete( name.croppedName );
		}
	}

	private void OnWrongDigi(){
		
		DialogSetting setting = new DialogSetting ();
		setting.SetTitle("@error.setNameWrongDigi.title");
		setting.SetSubTitle("@error.setNameWrongDigi.message");
		setting.AddButton ( "@button.ok" , delegate {
			// OK reopens input, so the user loops until a valid name is entered.
			TriggerInput ();
		} , true );
		DialogController.Show ( setting );
		
	}

}
