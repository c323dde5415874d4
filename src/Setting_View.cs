/*
 * Settings screen that places its header at the bottom-left and the main panel at the centre,
 * raised by 50. Both walk in together. Back walks both out, then restarts the game if the language
 * changed, and otherwise returns home. Taps go to the base view first, then to both panels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Setting_View : View {
	
	// Main Panel
	public GameObject mainPanel_Prefab;
	private Setting_Panel mainPanel;
	
	// Navigation
	public GameObject navigationPanel_Prefab;
	private Setting_NavigationPanel navigationPanel;
	
	// Correspondence
	public Transform leftTopJoint_T;
	public Transform rightTopJoint_T;
	
	public Transform leftBottomJoint_T;
	public Transform rightBottomJoint_T;
	
	public Transform middleCenterJoint_T;
	
	protected override ViewIndex _GetViewIndex (){
		return ViewIndex.SETTING;
	}
	
	public override void OnPreLoading (System.Action onComplete){
		
		// Run as a coroutine so that onComplete fires one frame after the panels are built.
		StartCoroutine ( _OnPreLoading ( onComplete ) );
		
	}
	
	public IEnumerator _OnPreLoading ( System.Action onComplete ){
		

		navigationPanel = Common.InstantiateAt<Setting_NavigationPanel> ( navigationPanel_Prefab , leftBottomJoint_T );
		navigationPanel.Setup ( OnBack , delegate(AchievementViewMode mode) {

		});

		mainPanel = Common.InstantiateAt<Setting_Panel> ( mainPanel_Prefab , middleCenterJoint_T );
		mainPanel.Setup ();
		mainPanel.localY = 50.0f;

		yield return null;
		
		// Reported only after the one-frame yield above.
		onComplete();
	}

	private void OnBack(){
		// Not awaited; only the header's walk-out completion decides the next step.
		mainPanel.WalkOut ();
		navigationPanel.WalkOut ( delegate { 
			// Restarts instead of returning home when the language differs from the one recorded
			// at Setup.
			if ( mainPanel.isLanguageChanged ){
				Game.Restart ();
			}else{
				ViewController.SwitchView ( ViewIndex.HOME );
			}
		});
	}
	
	public override void OnWalkedIn (){
		
		mainPanel.WalkIn ();
		navigationPanel.WalkIn ();
		
		base.OnWalkedIn ();
	}
	
	public override void OnButtonTap (Button button)
	{
		base.OnButtonTap (button);

		navigationPanel.OnButtonTap  ( button );
		mainPanel.OnButtonTap ( button );
	}

}
