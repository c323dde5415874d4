/*
 * Builds the post-match result screen. During preloading it starts the matchmaking music and
 * instantiates the level-up, navigation, right-hand, invitation and user-info panels at their
 * joints. It then shows the local player and sets up the overview panel from the current match's
 * battle result and the stored experience and league values. When the view walks in, the
 * navigation panel's walk-in callback subscribes to emotion events and starts the overview panel,
 * whose completion clears isBusy so taps reach the child panels. Navigation callbacks leave any
 * Photon room before switching views, and the team rematch paths request a battle match before
 * handing off to a team create or join handler.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Result_View : DragView {
	public Transform leftTopJoint_T;
	public Transform rightTopJoint_T;
	public Transform leftBottomJoint_T;
	public Transform rightBottomJoint_T;

	public GameObject navigationPanel_Prefab;
	Result_NavigationPanel navigationPanel;
	
	public Transform levelUpPanelJoint_T;
	public GameObject levelUpPanel_Prefab;
	Result_LevelUpPanel levelUpPanel;
	
	public GameObject rightPanel_Prefab;
	Result_RightPanel rightPanel;
	
	public Transform invitationController_T;
	public GameObject invitationController_Prefab;
	Lobby_InvitationController invitationController;

	public Transform userInfoPanelJoint_T;
	public GameObject userInfoPanel_Prefab;
	Social_UserInfo_Panel userInfoPanel;

	public GameObject resultOverviewPanel_Prefab;
	public Transform resultOverviewPanel_T;
	ResultOverViewPanel resultOverviewPanel;
	
	TeamCreateHandler teamCreateHandler;
	TeamJoinHandler teamJoinHandler;
	
	/// <summary>
	/// Starts true so that every tap except those for the level-up panel is dropped until the
	/// overview panel finishes walking in. The team rematch requests set it again, and their
	/// handler or error dialog clears it.
	/// </summary>
	bool isBusy = true;
	protected override ViewIndex _GetViewIndex() {
		return ViewIndex.RESULT;
	}
	
	public Data.Match currentMatch { get { return Data.Match.GetCurrentMatch(); } }
	Data.Player currentPlayer;

	public override void OnPreLoading(Action onComplete) {
		Game.GetActivity().SetGAScreen(GoogleAnalyticsScreen.RESULT);
		StartCoroutine(_OnPreLoading(onComplete));
	}

	/// <summary>
	/// Each yield of null spreads the setup over another frame. onComplete is called as soon as
	/// resultOverviewPanel.Setup returns; Tutorial_Control runs from Setup's own callback instead.
	/// </summary>
	public IEnumerator _OnPreLoading(Action onComplete) {
		AudioManager.bgm.Play(BgmIds.MATCH_MAKING, 0f);
		yield return null;
		
		levelUpPanel = this.InstantiateAt<Result_LevelUpPanel>(levelUpPanel_Prefab, levelUpPanelJoint_T);
		levelUpPanel.Setup();
		
		navigationPanel = this.InstantiateAt<Result_NavigationPanel>(navigationPanel_Prefab, leftBottomJoint_T);
		navigationPanel.Setup(OnBackToLobby, OnPlayAgain, OnReCreateTeamMatch, OnReJoinTeamMatch, OnEmotionClick);

		rightPanel = this.InstantiateAt<Result_RightPanel>(rightPanel_Prefab, rightTopJoint_T);
		rightPanel.localX = -30;
		rightPanel.localY = -70;
		rightPanel.Setup(OnSwitchPlayer, currentMatch.roomId);

		invitationController = this.InstantiateAt<Lobby_InvitationController>(invitationController_Prefab, invitationController_T);
		invitationController.Setup();

		userInfoPanel = Common.InstantiateAt<Social_UserInfo_Panel>(userInfoPanel_Prefab, userInfoPanelJoint_T);
		// Offsets the panel by half the canvas width left over beyond 720; a canvasWidth of 1280
		// gives localX 280.
		userInfoPanel.localX = (canvasWidth - 720) / 2;
		userInfoPanel.localY = -15;
		userInfoPanel.Setup(currentMatch.roomId);

		yield return null;
		
		// Must come after userInfoPanel.Setup, because OnSwitchPlayer refreshes that panel.
		OnSwitchPlayer(currentMatch.me);
		yield return null;

		resultOverviewPanel = this.InstantiateAt<ResultOverViewPanel>(resultOverviewPanel_Prefab, resultOverviewPanel_T);
		yield return null;

		int goalPosition = 0;
		// Adds one to the goal order to get the displayed place, so order 0 becomes place 1.
		goalPosition = currentMatch.me.goalResult.order + 1;

		resultOverviewPanel.Setup(new ResultOverViewPanel.Setting() {
			place = goalPosition,
			isPrivateRoom = Data.Match.GetCurrentMatch().logHandler.battleResult.isPrivateRoom,
			expFrom = Game.runtimeData.lastExp,
			expTo = Game.runtimeData.user.gameLevel.accumlateExp,
			coinGain = Data.Match.GetCurrentMatch().logHandler.battleResult.coins,
			leagueGain = Data.Match.GetCurrentMatch().logHandler.battleResult.leaguePointAdd,
			peakPointFrom = Game.runtimeData.lastLeaguePeakPoint,
			peakPointTo = Game.runtimeData.user.rank.peakPoint
		}, () => {
			Tutorial_Control();
		});
		onComplete();
	}

	/// <summary>
	/// Sends nothing when not in a room or when the current match or its log handler is null.
	/// </summary>
	void OnEmotionClick(int emotionId) {
		if(!MultiplayController.isInRoom)
			return;

		if(Data.Match.GetCurrentMatch() != null && Data.Match.GetCurrentMatch().logHandler != null)
			Data.Match.GetCurrentMatch().logHandler.SendEmotion(emotionId); 
	}

	void OnEmotionRecieved(int senderId, int emotionId) {
		rightPanel.OnEmotionRecieved(senderId, emotionId);
	}

	void OnPlayAgain() {
		// Leaves the room before switching, and passes "autoJoin" set to true to the lobby view.
		if(MultiplayController.isInRoom) PhotonNetwork.LeaveRoom();
		ViewController.SwitchView(ViewIndex.LOBBY, "autoJoin", true);
	}
	
	/// <summary>
	/// Sets nextRoomCreated on the room's custom properties before LeaveRoom runs, while the room
	/// is still joined.
	/// </summary>
	void OnReCreateTeamMatch(string nextGameName, List<Data.GameInvitation> invitataions) {
		var room = PhotonNetwork.room;
		var updateInfo = new ExitGames.Client.Photon.Hashtable();
		updateInfo.Add("nextRoomCreated", true);
		if(room != null) room.SetCustomProperties(updateInfo);
		if(MultiplayController.isInRoom) PhotonNetwork.LeaveRoom();

		isBusy = true;
		AudioManager.sfx.Play(SfxIds.UI_MATCH_MAKE);
		// The first callback creates the team handler. The second shows a service-down dialog
		// whose OK button clears isBusy. The third goes to the home view.
		new API.Battle.Match(false, 2, () => {
			// On its first callback the handler is destroyed and the team match view opens with
			// the invitations under "hostInvitations". Its second callback only clears isBusy.
			teamCreateHandler = new TeamCreateHandler(invitataions, () => {
				teamCreateHandler.Destroy();
				ViewController.SwitchView(ViewIndex.TEAMMATCH, "hostInvitations", invitataions);
			}, () => {
				isBusy = false;
			}, nextGameName);
		}, () => {
			var setting = new DialogSetting();
			setting.SetTitle("@ui.match.service.down.title");
			setting.SetSubTitle("@ui.match.service.down.description");
			setting.AddButton("@button.ok", () => {
				isBusy = false;
			}, true);
			DialogController.Show(setting);
		}, () => {
			ViewController.SwitchView(ViewIndex.HOME);
		}).Request();
	}
	
	/// <summary>
	/// Follows the same request flow as OnReCreateTeamMatch, but joins nextGameName through a
	/// TeamJoinHandler and sets no room property.
	/// </summary>
	void OnReJoinTeamMatch(string nextGameName) {
		if(MultiplayController.isInRoom) PhotonNetwork.LeaveRoom();
		
		isBusy = true;
		AudioManager.sfx.Play(SfxIds.UI_MATCH_MAKE);
		new API.Battle.Match(false, 3, () => {
			teamJoinHandler = new TeamJoinHandler(nextGameName, () => {
				teamJoinHandler.Destroy();
				ViewController.SwitchView(ViewIndex.TEAMMATCH);
			}, () => {
				isBusy = false;
			}, true);
		}, () => {
			var setting = new DialogSetting();
			setting.SetTitle("@ui.match.service.down.title");
			setting.SetSubTitle("@ui.match.service.down.description");
			setting.AddButton("@button.ok", () => {
				isBusy = false;
			}, true);
			DialogController.Show(setting);
		}, () => {
			ViewController.SwitchView(ViewIndex.HOME);
		}).Request();
	}
	
	/// <summary>
	/// Removes the emotion subscription that OnWalkedIn adds, then continues with onComplete.
	/// </summary>
	void WalkOutElements(Action onComplete) {
		Data.Match.GetCurrentMatch().logHandler.onEmotionRecieved -= OnEmotionRecieved;
		onComplete();
	}
	
	void OnBackToLobby() {
		if(MultiplayController.isInRoom) PhotonNetwork.LeaveRoom();
		ViewController.SwitchView(ViewIndex.LOBBY);
	}

	/// <summary>
	/// Skips the refresh when the same player is chosen again. currentPlayer starts null, so the
	/// first call always refreshes the info panel and the character platform.
	/// </summary>
	void OnSwitchPlayer(Data.Player player) {
		if(currentPlayer != player) {
			currentPlayer = player;
			userInfoPanel.Refresh(player);
			characterPlatformControl.Setup(player.currentCharacter.outlookSet, player.currentFairyId);
		}
	}

	/// <summary>
	/// Emotion events are subscribed only once the navigation panel has walked in. The overview
	/// panel's Init runs right after its WalkIn starts.
	/// </summary>
	public override void OnWalkedIn() {
		userInfoPanel.WalkIn();
		rightPanel.WalkIn();
		navigationPanel.WalkIn(() => {
			Data.Match.GetCurrentMatch().logHandler.onEmotionRecieved += OnEmotionRecieved;
			resultOverviewPanel.WalkIn(() => {
				isBusy = false;
			});
			resultOverviewPanel.Init();
		});
		base.OnWalkedIn();
	}
	
	/// <summary>
	/// The level-up panel gets taps even while the screen is busy. resultOverviewPanel is
	/// null-checked because it is created late in preloading.
	/// </summary>
	public override void OnButtonTap(Button button) {
		if(levelUpPanel != null) levelUpPanel.OnButtonTap(button);
		if(isBusy) return;
		
		navigationPanel.OnButtonTap(button);
		userInfoPanel.OnButtonTap(button);
		invitationController.OnButtonTap(button);
		rightPanel.OnButtonTap(button);
		if(resultOverviewPanel!=null) resultOverviewPanel.OnButtonTap(button);
	}

	public override void OnDragAreaUpdate(float x, float y) {
	}

	/// <summary>
	/// Shows the tutorial dialog only while the GAMEPLAY_END checkpoint is unpassed. When the
	/// dialog finishes, the checkpoint is saved, any room is left and the home view opens.
	/// </summary>
	void Tutorial_Control() {
		if(!TutorialControl.IsPassed(TutorialCheckPoint.GAMEPLAY_END)) {
			GroundySetting setting = new GroundySetting();
			setting.AddScript(new GroundyScript("Tutorial.35"));
			setting.SetCompleteAction(() => {
				TutorialControl.SaveTutorialCheckPoint(TutorialCheckPoint.GAMEPLAY_END);
				if(MultiplayController.isInRoom) PhotonNetwork.LeaveRoom();
				ViewController.SwitchView(ViewIndex.HOME);
			});
			DialogController.Show(setting);
		} 
	}
}
