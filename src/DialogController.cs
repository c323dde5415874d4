/*
 * Central entry point for the overlays drawn on the dialog camera: queued standard dialogs,
 * groundy panels, user detail dialogs, achievement panels and team-match invitation popups. The
 * public statics all go through a singleton that is created on first use. Show only queues a
 * DialogSetting, and Update later shows the head of that queue. One static listener passes button
 * events to each live overlay. FixedUpdate turns the dialog camera on only while something is
 * showing, and raises invitation popups.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

using API;
using API.Friend;
using Data;

public class DialogController : iMono {

	private static DialogController __instance;
	public Transform dialogContainer_T;
	public Transform groundyContainer_T;
	public Transform popupContainer_T;
	public Transform achievementContainer_T;
	public WebviewBlockController webviewBlock;
	
	private DialogTemplate currentDialogTemplate;
	public AchievementDetailPanel currentAchievement;
	private UserDetailDialog currentUserDetailDialog;
	private GroundyTemplate currentGroundyTemplate;
	/// <summary>
	/// Set while Update waits for the current dialog's walk-out to end, so the queue is not pumped
	/// again during the dismissal.
	/// </summary>
	private bool onHold;

	public Canvas[] canvases;

	private List<DialogSetting> _unloadedDialogs = new List<DialogSetting>();
	/// <summary>
	/// First-in, first-out list of dialogs waiting to be shown; Update takes them from the front
	/// one at a time.
	/// </summary>
	private List<DialogSetting> _preloadDialogs = new List<DialogSetting>();
	private TeamMatchPopUp currentMatchPopUp;

	private static DialogController _instance { 
		get {
			if(__instance == null) {
				// On first access the controller is loaded from its prefab under the activity's
				// dialog camera container and scaled uniformly by the camera ratio; every static
				// entry point relies on this getter.
				__instance = PrefabLoader.Load<DialogController>(PrefabID.DialogController_Prefab, Game.GetActivity().dialogCameraContainer_T);
				__instance.transform.localScale = new Vector3(Game.GetActivityCamera().ratio, Game.GetActivityCamera().ratio, Game.GetActivityCamera().ratio);
			}
			return __instance;
		}
	}

	public static void Show(DialogSetting dialogSetting) {
		_instance._Show(dialogSetting);
	}

	public static void Show(GroundySetting groundySetting) {
		_instance._Show(groundySetting);
	}

	public static void Show(LeagueUser leagueUser) {
		_instance._ShowUserDialog(leagueUser, string.Empty);
	}

	public static void Show(BaseUser baseUser, string roomId) {
		_instance._ShowUserDialog(baseUser, roomId);
	}

	public static void Show(BaseUser baseUser) {
		_instance._ShowUserDialog(baseUser, string.Empty);
	}

	public static void Show(UserAchievement achievement, Vector2 vect2, float scale = 0.5f) {
		_instance._Show(achievement, vect2, scale);
	}

	private void _Show(UserAchievement achievement, Vector2 vect2, float scale) {
		currentAchievement = AchievementDetailPanel.Create(achievementContainer_T);
		currentAchievement.SetupAndShow(achievement, vect2, scale);
	}

	/// <summary>
	/// With no dialog showing, the callback runs at once, so callers can chain on it either way.
	/// </summary>
	public static void DismissCurrent(Action onAfterDismiss = null) {
		if(_instance.currentDialogTemplate != null){
			_instance._Dismiss(_instance.currentDialogTemplate.dialogSetting, onAfterDismiss);
		} else {
			if(onAfterDismiss != null)
				onAfterDismiss();
		}
	}

	public static void Dismiss(DialogSetting dialogSetting, Action onAfterDismiss) {
		_instance._Dismiss(dialogSetting, onAfterDismiss);
	}

	/// <summary>
	/// Queuing only: the dialog appears on a later Update, once any dialog already up has walked
	/// out.
	/// </summary>
	void _Show(DialogSetting dialogSetting) {
		_preloadDialogs.Add(dialogSetting);
	}

	/// <summary>
	/// A user with full information is shown at once; otherwise the dialog is built from a Search
	/// on the user's search key.
	/// </summary>
	void _ShowUserDialog(BaseUser baseUser, string roomId) {
		if(baseUser.isFullInfomation) {
			currentUserDetailDialog = UserDetailDialog.Create(this.transform, baseUser, roomId);
			currentUserDetailDialog.Show();
		} else {
			_ShowUserDialog(baseUser.searchKeyObject, roomId);
		}
	}

	void _ShowUserDialog(LeagueUser leagueUser, string roomId) {
		_ShowUserDialog(leagueUser.searchKeyObject, roomId);
	}

	void _ShowUserDialog(GameSearchKey searchKeyObject, string roomId) {
		// Request(true) starts the lookup; the first callback builds the dialog from the user it
		// receives, and the third builds it for Game.runtimeData.user instead.
		new Search(
			searchKeyObject,
			(user) => {
				currentUserDetailDialog = UserDetailDialog.Create(this.transform, user, roomId);
				currentUserDetailDialog.Show();
			},
			() => {},
			() => {
				currentUserDetailDialog = UserDetailDialog.Create(this.transform, Game.runtimeData.user, roomId);
				currentUserDetailDialog.Show();
			}
		).Request(true);
	}

	void _Show(GroundySetting groundySetting) {
		currentGroundyTemplate = GroundyTemplate.Create(groundyContainer_T, groundySetting);
		currentGroundyTemplate.Show();
	}

	/// <summary>
	/// Because this dialog is queued like any other, onShown runs only after its walk-in completes,
	/// and only once, since the after-show action defaults to one-time.
	/// </summary>
	public static void ShowLoading(Action onShown = null) {
		var dialogSetting = new DialogSetting();
		dialogSetting.SetTitle("@loading.title");
		dialogSetting.SetSubTitle("@loading.message");
		dialogSetting.SetAfterShowAction(()=>{
			if(onShown != null)
				onShown();
		});

		Show(dialogSetting);
	}

	/// <summary>
	/// The reference is cleared at once so Update sees the slot as free; the template keeps
	/// animating out and runs onAfterDismiss when its walk-out ends.
	/// </summary>
	void _Dismiss(DialogSetting dialogSetting, Action onAfterDismiss) {
		if(currentDialogTemplate != null) {
			currentDialogTemplate.Dismiss(onAfterDismiss, false);
			currentDialogTemplate = null;
		}
	}

	public static void OnButtonEventListener(ButtonEventId buttonEventId, TouchEvent touchEvent, Button button) {
		_instance._OnButtonEventListener(buttonEventId, touchEvent, button);
	}

	/// <summary>
	/// Each live overlay sees every event, and ENABLE is the event each one handles as a tap; the
	/// dialog template and the user detail dialog also get the raw event and touch.
	/// </summary>
	void _OnButtonEventListener(ButtonEventId buttonEventId, TouchEvent touchEvent, Button button) {
		if(currentDialogTemplate != null) {
			currentDialogTemplate.OnButtonEvent(button, buttonEventId, touchEvent);
			switch(buttonEventId) {
				case ButtonEventId.ENABLE:
					currentDialogTemplate.OnButtonTap(button);
				break;
			}
		}

		if(currentMatchPopUp != null) {
			switch(buttonEventId) {
				case ButtonEventId.ENABLE:
					currentMatchPopUp.OnButtonTap(button);
				break;
			}
		}

		if(currentGroundyTemplate != null) {
			switch(buttonEventId) {
				case ButtonEventId.ENABLE:
					currentGroundyTemplate.OnButtonTap(button);
				break;
			}
		}

		if(currentAchievement != null) {
			switch(buttonEventId) {
				case ButtonEventId.ENABLE:
					currentAchievement.OnButtonTap(button);
				break;
			}
		}

		if(currentUserDetailDialog != null) {
			currentUserDetailDialog.OnButtonEvent(button, buttonEventId, touchEvent);
		}
	}

	/// <summary>
	/// Example: with A showing and B queued, this frame dismisses A and sets onHold; when A's
	/// walk-out ends, onHold clears, and the next frame creates B and removes it from the queue.
	/// </summary>
	void Update() {
		if(_preloadDialogs.Count > 0 && !onHold) {
			if(currentDialogTemplate == null) {
				DialogSetting setting = _preloadDialogs.First();
				this.currentDialogTemplate = DialogTemplate.Create(setting);
				this.currentDialogTemplate.Show(dialogContainer_T);
				_preloadDialogs.Remove(setting);
			} else {
				onHold = true;
				DismissCurrent(()=> { onHold = false;});
			}
		}
	}

	/// <summary>
	/// Runs as the prefab is instantiated, pointing each listed canvas at the dialog camera so its
	/// UI renders there.
	/// </summary>
	void Awake() {
		for (var i = 0; i < canvases.Length; i++) {
			canvases[i].worldCamera = Game.GetDialogCamera().GetComponent<Camera>();
		}
	}

	void FixedUpdate() {
		Game.GetDialogCamera().GetComponent<Camera>().enabled = 
			currentDialogTemplate != null ||
			currentMatchPopUp != null ||
			currentGroundyTemplate != null ||
			currentUserDetailDialog != null ||
			webviewBlock.enabled ||
			currentAchievement != null
		;

		// A standard dialog takes precedence, so an invitation popup is dismissed as soon as a
		// dialog is current.
		if(currentDialogTemplate != null) {
			if(currentMatchPopUp != null) {
				currentMatchPopUp.Dismiss(true);
				currentMatchPopUp = null;
			}
		}

		// A popup for the first unignored invitation appears only on the home view with no dialog
		// up; while currentMatchPopUp stays set, no second popup is created.
		if(currentMatchPopUp == null && currentDialogTemplate == null && ViewController.currentViewIndex == ViewIndex.HOME) {
			if(Game.runtimeData.unignoredInvitations.Count > 0) {
				currentMatchPopUp = TeamMatchPopUp.Create(popupContainer_T);
				currentMatchPopUp.Popup(Game.runtimeData.unignoredInvitations[0]);
			}
		}
	}
}
