/*
 * Screen where a new user picks a name during registration. Preloading reads the shared
 * RegisterData and loads the name panel off-screen left with any preset name. It also builds the
 * header, whose back action returns to character selection. After walk-in, the panel eases in, and
 * the set-name tutorial dialog is shown when its checkpoint is not yet passed. A confirmed name is
 * stored in regData, which is carried to the invitation-code view. Taps are forwarded to both
 * panels.
 */
using UnityEngine;
using Data;

public class Register_SetName_View : View {

	public GameObject navigationPanel_Prefab;
	private Register_SetName_NavigationPanel navigationPanel;
	
	public Transform setNamePanelContainer_T;
	public Transform leftTopJoint_T;

	private Register_SetNamePanel setNamePanel;

	private RegisterData regData;


	protected override ViewIndex _GetViewIndex ()
	{
		return ViewIndex.REGISTER_SETNAME;
	}

	public override void OnWalkOut ( float process )
	{
		// process 0→1 pushes the panel right to x=2000 with ease-in.
		setNamePanel.localX = Easing.EaseInCubic ( 0.0f , 2000.0f , process );

		base.OnWalkOut (process);
	}

	public override void OnPreLoading (System.Action onComplete)
	{

		// regData must be non-null, since its userName is read right below.
		regData = _viewData.GetParam<RegisterData> ( "data" );

		setNamePanel = PrefabLoader.Load<Register_SetNamePanel> ( PrefabID.Register_SetNamePanel_Prefab , setNamePanelContainer_T);
		// Kept off-screen left until OnWalkedIn eases it to 0.
		setNamePanel.localX = -canvasWidth;
		setNamePanel.Setup ( regData.userName , delegate ( string name ) {
			NameConfirm ( name );
		});

		navigationPanel = Common.InstantiateAt<Register_SetName_NavigationPanel> ( navigationPanel_Prefab , leftTopJoint_T );
		navigationPanel.Setup ( delegate { 
			// The exit animation plays before switching, and the same regData is passed back.
			WalkOutElement ( delegate { 
				ViewController.SwitchView ( ViewIndex.REGISTER_SELECTCHARACTER , "data" , regData );
			});
		} );

		base.OnPreLoading (onComplete);
	}

	public override void OnWalkedIn ()
	{
		base.OnWalkedIn ();

		Common.iTweenChange ( this.gameObject , 0.3f , delegate( float offset ) {
			setNamePanel.localX = Easing.EaseOutCubic ( -canvasWidth , 0.0f , offset );
		} , null );

		navigationPanel.WalkIn ( delegate { 

			if ( ! TutorialControl.IsPassed ( TutorialCheckPoint.SET_NAME ) ){

				GroundySetting setting = new GroundySetting ();
				setting.AddScript ( "Tutorial.21" );
				// The checkpoint is saved only in the dialog's complete action.
				setting.SetCompleteAction(delegate {
					TutorialControl.SaveTutorialCheckPoint ( TutorialCheckPoint.SET_NAME );
				});
				DialogController.Show ( setting );

			}

		});
	}

	public void WalkOutElement ( System.Action onComplete ){

		Common.iTweenChange ( this.gameObject , 0.3f , delegate( float offset ) {
			// This slide is not awaited; onComplete fires when the header's walk-out ends.
			setNamePanel.localX = Easing.EaseOutCubic ( 0.0f , canvasWidth , offset );
		} , null );
		
		navigationPanel.WalkOut ( onComplete );
	}

	private void NameConfirm ( string name ){

		DialogSetting setting = new DialogSetting ();
		setting.SetTitle ( "@register.nameConfirm.title" );
		// The entered name is concatenated onto the message key string.
		setting.SetSubTitle ( "@register.nameConfirm.message#@name#"+name );
		setting.AddButton ( "@button.ok" , delegate {
			// userName changes only on OK; cancel leaves regData as it was and the panel stays
			// open.
			regData.userName = name;
			ViewController.SwitchView ( ViewIndex.REGISTER_INVITATIONCODE , "data" , regData );
		} , true );

		setting.SetCancelButton ( delegate {
		
		});

		DialogController.Show ( setting );

	}

	public override void OnButtonTap (Button button)
	{

		// The null checks cover taps that arrive before OnPreLoading has built the panels.
		if ( setNamePanel != null ){
			setNamePanel.OnButtonTap ( button );
		}

		if ( navigationPanel != null ){
			navigationPanel.OnButtonTap ( button );
		}
		base.OnButtonTap (button);
	}
}
