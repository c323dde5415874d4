/*
 * Settings panel with music, sound, language and frame-rate buttons, plus terms and privacy-policy
 * link buttons. Each tap changes PPs.baseData, saves it at once, and refreshes that button's label
 * and icon. Music and sound also notify AudioManager, and frame rate sets
 * Application.targetFrameRate. The language in force at Setup is kept, so the owning view can
 * compare it on exit through isLanguageChanged. walkInOut slides the panel in from the left and
 * fades its children. OnAccountLoginException maps account setup errors to dialogs.
 */
using UnityEngine;

using Data;
using API;
using API.User;

public class Setting_Panel : UIComponent {

	// Upper
	public Transform mainJoint_T;
	public Transform subJoint_T;
	public tk2dSlicedSprite background;
	public Setting_Panel_ControlButton musicButton;
	public Setting_Panel_ControlButton audioButton;
	public Setting_Panel_ControlButton languageButton;
	public Setting_Panel_ControlButton fpsButton;

	/// <summary>
	/// Baseline for isLanguageChanged; it is EN until Setup records the stored language.
	/// </summary>
	LanguageId oriLanuage = LanguageId.EN;

	public Transform tosButtonContainer_T;
	private GrowButton _tosButton;
	public Transform ppButtonContainer_T;
	private GrowButton _ppButton;

	/// <summary>
	/// Created on first access; Setup's Commit calls make that happen before any tap comparison.
	/// </summary>
	GrowButton tosButton{
		get{
			if ( _tosButton == null ){
				_tosButton = GrowButton.Create ( tosButtonContainer_T )
					.SetText ( "@ui.setting.terms" , new Color ( 0.3f , 0.2f , 0.0f ) , 8.0f )
						.SetBackgroundSprite ( "GrowButton_Yellow" , "GrowButton_YellowHover" )
						.SetSize ( 450.0f , 70.0f )
						.SetAnchor ( AnchorIds.MIDDLE_CENTER )
						.SetDrawOrder ( 20 , DrawLayerIds.DEFAULT );
			}
			return _tosButton;
		}
	}
	GrowButton ppButton{
		get{
			if ( _ppButton == null ){
				_ppButton = GrowButton.Create ( ppButtonContainer_T )
					.SetText ( "@ui.setting.policy" , new Color ( 0.3f , 0.2f , 0.0f ) , 8.0f )
						.SetBackgroundSprite ( "GrowButton_Yellow" , "GrowButton_YellowHover" )
						.SetSize ( 450.0f , 70.0f )
						.SetAnchor ( AnchorIds.MIDDLE_CENTER )
						.SetDrawOrder ( 20 , DrawLayerIds.DEFAULT );

			}
			return _ppButton;
		}
	}

	private string accName;
	private bool isAccountBinded;
	public Transform bindingButtonContainer_T;
	private GrowButton _bindingButton;
	/// <summary>
	/// On first access, reads AccountData once and caches the bound flag. When bound it also caches
	/// accName and uses the bound-state label key.
	/// </summary>
	GrowButton bindingButton{
		get{
			if ( _bindingButton == null ){

				AccountData accountData = new AccountData ();
				isAccountBinded = accountData.isAccountBinded;

				if ( !accountData.isAccountBinded ){
					_bindingButton = GrowButton.Create ( bindingButtonContainer_T )
						.SetText ( "@ui.setting.account" , new Color ( 0.3f , 0.2f , 0.0f ) , 8.0f )
							.SetBackgroundSprite ( "GrowButton_Yellow" , "GrowButton_YellowHover" )
							.SetSize ( 450.0f , 70.0f )
							.SetAnchor ( AnchorIds.MIDDLE_CENTER )
							.SetDrawOrder ( 20 , DrawLayerIds.DEFAULT );

				}else{

					accName = accountData.accName;

					_bindingButton = GrowButton.Create ( bindingButtonContainer_T )
						.SetText ( Translate.T ( "@ui.setting.accountBinded" , "@name" , string.Empty ) , new Color ( 0.3f , 0.2f , 0.0f ) , 8.0f )
							.SetBackgroundSprite ( "GrowButton_Yellow" , "GrowButton_YellowHover" )
							.SetSize ( 450.0f , 70.0f )
							.SetAnchor ( AnchorIds.MIDDLE_CENTER )
							.SetDrawOrder ( 20 , DrawLayerIds.DEFAULT );

				}
			}
			return _bindingButton;
		}
	}
	/// <summary>
	/// True while the stored language differs from Setup's. Eight language taps return to the start
	/// of the cycle, so this becomes false again.
	/// </summary>
	public bool isLanguageChanged{
		get{
			return ! ( oriLanuage == PPs.baseData.playerSetting_Language );
		}
	}

	public void Setup (){

		subJoint_T.transform.localPosition = new Vector3 ( 0.0f , 240.0f , 0.0f );
		background.dimensions = new Vector2 ( 720.0f , 480.0f );

		// Must be captured before any language tap for isLanguageChanged to mean anything.
		oriLanuage = PPs.baseData.playerSetting_Language;

		tosButton.Commit ();
		ppButton.Commit ();
		
		musicButton.Setup ();
		audioButton.Setup ();
		languageButton.Setup ();
		fpsButton.Setup ();

		// Brings every button's label and icon in line with the stored settings.
		Update_Music ();
		Update_Audio ();
		Update_Language ();
		Update_FPS ();

		walkInOut = 0.0f;
	}

	public override void OnButtonTap ( Button button ) {

		// Separate ifs rather than else-if; each branch compares one specific button, and the base
		// still receives every tap.
		if ( button == musicButton ){
			PPs.baseData.playerSetting_IsMusicOn = !PPs.baseData.playerSetting_IsMusicOn;
			PPs.SaveBaseData ();
			Update_Music ();
			AudioManager.UpdateBGMStats ();
		}
		if ( button == audioButton ){
			PPs.baseData.playerSetting_IsAudioOn = !PPs.baseData.playerSetting_IsAudioOn;
			PPs.SaveBaseData ();
			Update_Audio ();
			AudioManager.UpdateAudioStats ();
		}
		if ( button == languageButton ){
			// Cycles EN→TH→ID→JP→KR→ZH_TW→CN→Pt_Br→EN. A value outside this list is left unchanged
			// but still saved. Only the button label is refreshed here.
			switch ( PPs.baseData.playerSetting_Language ){
			case ( LanguageId.EN ) : 
				PPs.baseData.playerSetting_Language = LanguageId.TH;
				break;
			case ( LanguageId.TH ) : 
				PPs.baseData.playerSetting_Language = LanguageId.ID;
				break;
			case ( LanguageId.ID ) :
				PPs.baseData.playerSetting_Language = LanguageId.JP;
				break;
			case ( LanguageId.JP ) :
				PPs.baseData.playerSetting_Language = LanguageId.KR;
				break;
			case ( LanguageId.KR ) :
				PPs.baseData.playerSetting_Language = LanguageId.ZH_TW;
				break;
			case ( LanguageId.ZH_TW ) :
				PPs.baseData.playerSetting_Language = LanguageId.CN;
				break;
			case ( LanguageId.CN ) :
				PPs.baseData.playerSetting_Language = LanguageId.Pt_Br;
				break;
			case ( LanguageId.Pt_Br ) :
				PPs.baseData.playerSetting_Language = LanguageId.EN;
				break;
			}
			PPs.SaveBaseData ();
			Update_Language ();
		}
		if ( button == fpsButton ){
			// Toggles between 30 and 60 and applies the rate immediately. Any other stored value
			// is left unchanged.
			switch ( PPs.baseData.playerSetting_FPS ){
			case ( TargetFPS.THIRTY ) : 
				PPs.baseData.playerSetting_FPS = TargetFPS.SIXTY;
				Application.targetFrameRate = 60;
				break;
			case ( TargetFPS.SIXTY ) : 
				PPs.baseData.playerSetting_FPS = TargetFPS.THIRTY;
				Application.targetFrameRate = 30;
				break;
			}
			PPs.SaveBaseData ();
			Update_FPS ();
		}

		if ( button == tosButton ){
			// The URLs come from the runtime config rather than from this panel.
			Game.GetActivity().OpenURL ( Game.runtimeData.config.linkTermOfService , null , null , false );
		}

		if ( button == ppButton ){
			Game.GetActivity().OpenURL ( Game.runtimeData.config.linkPrivacyPolicy , null , null , false );
		}

		base.OnButtonTap ( button );
	}

	/// <summary>
	/// Only ACC_EXIST, ALREADY_BINDED and INVALID show a dialog; other error types do nothing. Each
	/// OK button just closes.
	/// </summary>
	public void OnAccountLoginException ( ApiUserAccountSetup.ErrorType errorType ){

		if ( errorType == ApiUserAccountSetup.ErrorType.ACC_EXIST ){
			DialogSetting setting = new DialogSetting ();
			setting.SetTitle ( "@dialog.account.accountExist.title" );
			setting.SetSubTitle ( "@dialog.account.accountExist.description" );
			setting.AddButton ( "@button.ok" , delegate {
				
			} , true );
			DialogController.Show ( setting );

		}else if ( errorType == ApiUserAccountSetup.ErrorType.ALREADY_BINDED ){
			DialogSetting setting = new DialogSetting ();
			setting.SetTitle ( "@dialog.account.binded.title" );
			setting.AddButton ( "@button.ok" , delegate {
				
			} , true );
			DialogController.Show ( setting );
		}
		else if ( errorType == ApiUserAccountSetup.ErrorType.INVALID ){
			DialogSetting setting = new DialogSetting ();
			setting.SetTitle ( "@error.register.invalidAccountInfo.title" );
			setting.SetSubTitle ( "@error.register.invalidAccountInfo.description" );
			setting.AddButton ( "@button.ok" , delegate {
				
			} , true );
			DialogController.Show ( setting );
		}
	}

	private void Update_Music(){
		if (PPs.baseData.playerSetting_IsMusicOn){
			musicButton.Refresh ( "@ui.setting.sound.on" , "UI_Setting_MusicOn" );
		}else{
			musicButton.Refresh ( "@ui.setting.sound.off" , "UI_Setting_MusicOff" );
		}
	}
	private void Update_Audio(){
		if (PPs.baseData.playerSetting_IsAudioOn){
			audioButton.Refresh ( "@ui.setting.sound.on" , "UI_Setting_AudioOn" );
		}else{
			audioButton.Refresh ( "@ui.setting.sound.off" , "UI_Setting_AudioOff" );
		}
	}
	/// <summary>
	/// A language not matched here leaves the label text unchanged.
	/// </summary>
	private void Update_Language(){
		if ( PPs.baseData.playerSetting_Language == LanguageId.EN ){
			languageButton.Refresh ( "@ui.setting.language.en" );
		}else if ( PPs.baseData.playerSetting_Language == LanguageId.TH ){
			languageButton.Refresh ( "@ui.setting.language.th" );
		}else if ( PPs.baseData.playerSetting_Language == LanguageId.ID ){
			languageButton.Refresh ( "@ui.setting.language.id" );
		}else if ( PPs.baseData.playerSetting_Language == LanguageId.JP ){
			languageButton.Refresh ( "@ui.setting.language.jp" );
		}else if ( PPs.baseData.playerSetting_Language == LanguageId.KR ){
			languageButton.Refresh ( "@ui.setting.language.kr" );
		}else if ( PPs.baseData.playerSetting_Language == LanguageId.ZH_TW ){
			languageButton.Refresh ( "@ui.setting.language.zhtw" );
		}else if ( PPs.baseData.playerSetting_Language == LanguageId.CN ){
			languageButton.Refresh ( "@ui.setting.language.cn" );
		}else if ( PPs.baseData.playerSetting_Language == LanguageId.Pt_Br ){
			languageButton.Refresh ( "@ui.setting.language.pt_br" );
		}
		
	}
	private void Update_FPS(){
		if ( PPs.baseData.playerSetting_FPS == TargetFPS.SIXTY ){
			fpsButton.Refresh ( "@ui.setting.fps.sizty" );
		}else if ( PPs.baseData.playerSetting_FPS == TargetFPS.THIRTY ){
			fpsButton.Refresh ( "@ui.setting.fps.thirty" );
		}

	}



	public override void OnWalkInOut (float offset) {
		
		walkInOut = offset;
		
		base.OnWalkInOut (offset);
	}


	public float walkInOut{
		set{

			// value 0 puts the panel one canvas width to the left, and 1 puts it in place.
			mainJoint_T.transform.localPosition = new Vector3 ( Mathf.Lerp ( -canvasWidth , 0.0f , value ) , 0.0f , 0.0f );

			spritesAlpha = value;

			// Passes the same value to each control button so its label fades along with the
			// panel.
			musicButton.walkInOut = value;
			audioButton.walkInOut = value;
			languageButton.walkInOut = value;
			fpsButton.walkInOut = value;

			tosButton.alpha = value;
			ppButton.alpha = value;
		}
	}

}
