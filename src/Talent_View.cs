/*
 * Runs the talent screen. It builds an STA and a DEX overview panel, the type tabs, an info panel
 * and a detail panel, and routes their callbacks into the user's talent manager. Every change to
 * points goes through UpdateTalent, which refreshes all panels so counts, tabs and icons stay in
 * step. Button events and taps are forwarded to the child panels, and leaving through the back
 * button saves changed talents before the view switches to home.
 */
using UnityEngine;
using System.Collections;

#pragma warning disable 0090

public class Talent_View : View {

	public Transform overviewContainer_T;
	public Transform selectionPanelContainer_T;
	public Transform panelsContainer_T;

	Talent_SelectionPanel selectionPanel;
	Talent_OverviewPanel overviewPanelSta;
	Talent_OverviewPanel overviewPanelDex;
	Talent_InfoPanel infoPanel;
	Talent_DetailPanel detailPanel;

	public Button backButton;

	Data.Talent.Type currentTalentType;
	float headerHeight = 80;

	protected override ViewIndex _GetViewIndex () {
		return ViewIndex.TALENT;
	}

	/// <summary>
	/// The overview takes 55 percent of the canvas width minus a margin, and the panels container
	/// gets the rest after three gaps of 20. A canvasWidth of 1000 gives 530 and 410.
	/// </summary>
	Vector2 overviewContainerSize {  get { return new Vector2(canvasWidth * 0.55f - 20f, canvasHeight - 40); } }
	public Vector3 overviewContainerPos { get { return new Vector3 (-overviewContainerSize.x - 20f, -20); } }

	Vector2 panelsContainerSize { get { return new Vector2(canvasWidth - (overviewContainerSize.x + 20) - 20 - 20, canvasHeight - headerHeight); } }
	public Vector3 panelsContainerPos { get { return new Vector3 (20f, -20f); } }

	public override void OnPreLoading (System.Action onComplete) {
		StartCoroutine (SetupAll (onComplete));
	}

	public IEnumerator SetupAll (System.Action onComplete) {
		BackgroundController.LoadBackbround (BackgroundId.MAIN_THEME_BRIGHT);

		// Both overview panels share one container and one set of callbacks; only the STA panel
		// starts visible and opaque.
		overviewPanelSta = Talent_OverviewPanel.Create (overviewContainer_T, overviewContainerSize, headerHeight, Data.Talent.Type.STA, SelectedTalent, TalentAddPointFrowOverview);
		overviewPanelDex = Talent_OverviewPanel.Create (overviewContainer_T, overviewContainerSize, headerHeight, Data.Talent.Type.DEX, SelectedTalent, TalentAddPointFrowOverview);

		selectionPanel = Talent_SelectionPanel.Create (selectionPanelContainer_T, overviewContainerSize, headerHeight, Data.Talent.Type.STA, (Data.Talent.Type talentType) => {
			ShowTalentOverview (talentType);
		});

		infoPanel = Talent_InfoPanel.Create(panelsContainer_T, panelsContainerSize, TalentResetPoint);
		detailPanel = Talent_DetailPanel.Create(panelsContainer_T, panelsContainerSize, TalentAddPoint, TalentRemovePoint);

		// The detail panel sits below the info block and stays hidden until a talent is selected.
		detailPanel.localY = -180;
		detailPanel.SetActive (false);

		overviewPanelSta.localY = -headerHeight;
		overviewPanelDex.localY = -headerHeight;

		overviewPanelSta.OnWalkInOut (1f);
		overviewPanelDex.OnWalkInOut (0f);

		overviewPanelSta.SetActive (true);
		overviewPanelDex.SetActive (false);

		// Completion is signaled one frame after the panels are built.
		yield return null;
		base.OnPreLoading (onComplete);
	}

	public void TalentAddPointFrowOverview (int talentId) {
		// A double tap on a talent below its maximum adds a point. At the maximum it returns that
		// talent's points instead, so repeated taps cycle the talent.
		if (Game.runtimeData.user.userTalentManager.GetTalent (talentId).isMax == false) {
			TalentAddPoint (talentId);
		} else {
			if (Game.runtimeData.user.userTalentManager.ResetPointFor (talentId) == true) {
				UpdateTalent (talentId);
			}
		}
	}

	void TalentResetPoint () {
		DialogSetting dialogSetting = new DialogSetting ();
		dialogSetting.SetTitle ("@dialog.talent.reset.title"); dialogSetting.SetSubTitle ("@dialog.talent.reset.description");
		// Cancel does nothing; only the confirm button resets all talents.
		dialogSetting.SetCancelButton (() => {});
		dialogSetting.AddButton ("@dialog.talent.reset.button", () => {
			ConfirmedTalentResetPoint ();
		}, true);

		DialogController.Show (dialogSetting);
	}

	void ConfirmedTalentResetPoint () {
		Game.runtimeData.user.userTalentManager.ResetAll ();
		UpdateTalent ();
	}

	void TalentAddPoint (int talentId) {
		if (Game.runtimeData.user.userTalentManager.AddPointTo (talentId) == true) {
			UpdateTalent (talentId);
		}
	}

	void TalentRemovePoint (int talentId) {
		if (Game.runtimeData.user.userTalentManager.RemovePointFrom (talentId) == true) {
			UpdateTalent (talentId);
		}
	}

	void SelectedTalent (int talentId) {
		detailPanel.Refresh (talentId);
		infoPanel.Refresh (false);
		detailPanel.SetActive (true);
	}

	/// <summary>
	/// An id of 0 means no particular talent, so the info panel shows its description and the
	/// detail panel hides. Any other id refreshes the detail panel and shows it.
	/// </summary>
	public void UpdateTalent (int talentId=0) {
		if (talentId != 0) {
			detailPanel.Refresh (talentId);
		}
		infoPanel.Refresh (talentId == 0);
		detailPanel.SetActive (talentId != 0);
		selectionPanel.Refresh (currentTalentType);
		overviewPanelSta.Refresh ();
		overviewPanelDex.Refresh ();
	}

	public void ShowTalentOverview (Data.Talent.Type talentType) {
		selectionPanel.Refresh (talentType);
		// Switching type fades the old panel out over 0.2 and deactivates it when done, while the
		// new panel is activated and walks in over 0.3. Choosing the current type only restyles
		// the tabs.
		if (currentTalentType != talentType) {
			currentTalentType = talentType;
			if (currentTalentType == Data.Talent.Type.STA) {
				overviewPanelDex.WalkOut (() => {
					overviewPanelDex.SetActive (false);
				}, 0.2f);
				overviewPanelSta.SetActive (true);
				overviewPanelSta.WalkIn (() => {}, 0.3f);
			} else {
				overviewPanelSta.WalkOut (() => {
					overviewPanelSta.SetActive (false);
				}, 0.2f);
				overviewPanelDex.SetActive (true);
				overviewPanelDex.WalkIn (() => {}, 0.3f);
			}
		}
	}


	public override void OnButtonEvent (Button button, ButtonEventId buttonEventId, TouchEvent touchEvent) {
		// Both overview panels get every event and decide for themselves whether it applies to
		// them.
		if (overviewPanelSta != null) {
			overviewPanelSta.OnButtonEvent (button, buttonEventId, touchEvent);
		}
		if (overviewPanelDex != null) {
			overviewPanelDex.OnButtonEvent (button, buttonEventId, touchEvent);
		}
		base.OnButtonEvent (button, buttonEventId, touchEvent);
	}

	public override void OnWalkInOut(float process) {
		spritesAlpha = process;

		// process runs from 0 to 1. The back button moves from x -140 to 85, and both containers
		// are hidden at 0.
		backButton.transform.localPosition = new Vector3 (Mathf.Lerp(-140, 85, process), 70f, 0f);

		overviewContainer_T.gameObject.SetActive (process > 0);
		panelsContainer_T.gameObject.SetActive (process > 0);

		// With cubic easing, the overview slides in from its own width plus 100 to the right of
		// its final place, and the panels container slides in from one overview width to the left.
		overviewContainer_T.localPosition = new Vector3 (Easing.EaseInCubic (overviewContainerPos.x + overviewContainerSize.x + 100f, overviewContainerPos.x, process), overviewContainerPos.y, overviewContainerPos.z);
		panelsContainer_T.localPosition = new Vector3 (Easing.EaseInCubic (panelsContainerPos.x - overviewContainerSize.x, panelsContainerPos.x, process), panelsContainerPos.y, panelsContainerPos.z);

		base.OnWalkOut (process);
	}

	public override void OnButtonTap(Button button) {
		if (selectionPanel != null) {
			selectionPanel.OnButtonTap (button);
		}
		if (detailPanel != null) {
			detailPanel.OnButtonTap (button);
		}
		if (infoPanel != null) {
			infoPanel.OnButtonTap (button);
		}
		if (backButton == button) {
			BackToHome ();
		}
		base.OnButtonTap (button);
	}

	void BackToHome () {
		SaveFlow (() => {
			ViewController.SwitchView (ViewIndex.HOME);
		}, () => {
			ResetBackButton ();
		});
	}

	private void SaveFlow (System.Action onComplete, System.Action onCanel) {
		// With no unsaved change the callback runs at once; otherwise the talents are saved first.
		if (Game.runtimeData.user.userTalentManager.isDifferent == false) {
			onComplete ();
		} else {
			SaveFlowOK (() => {
				onComplete ();
			});
		}
	}

	private void SaveFlowOK (System.Action onComplete) {
		// The serialized talent state is stored as a pending update and written to base data
		// before the talent manager saves. onComplete runs only after both steps.
		PPs.baseData.isPendingUpdate_TalentsVal = true;
		PPs.baseData.pendingUpdate_Talents = Game.runtimeData.user.userTalentManager.ToString ();
		PPs.SaveBaseData ();
		Game.runtimeData.user.userTalentManager.Save ();
		onComplete ();
	}
}
