/*
 * Builds the result screen's bottom bar, which has a back-to-lobby button and a play-again button
 * whose behaviour depends on private-room state read from multiplayer room properties. Setup lays
 * out the bar and its emotion panel, then picks one of three again-actions: replay alone, recreate
 * the team match as room master, or wait for the master's next room. FixedUpdate polls every 1.5
 * seconds. A waiting non-master gets a rejoin action two seconds after the "nextRoomCreated"
 * property turns true. Setup must run before walkInOut, because the setter uses labels that Setup
 * creates.
 */
using UnityEngine;
using Data;
using System;

public class Result_NavigationPanel : UIComponent {
	public Transform mainJoint_T;

	public tk2dSlicedSprite backgroundSprite;
	public Button lobbyButton;
	public Button playAgainButton;
	public tk2dSprite playAgainButtonSprite;

	Action onBackToLobby;
	Action<string> onRejoinTeamMatch;

	Label lobbyLabel;
	Label playAgainLabel;

	Color mainColor = UIConfig.titleTextColor;
	Color subColor = Common.HexToColor("#837058");
	Color backgroundColor = new Color(0.2f, 0.15f, 0.11f, 0.1f);

	Gameplay_Interface_EmotionPanel emotionPanel;

	Color _playAgainButtonColor = Common.HexToColor("#32281e");

	/// <summary>
	/// The setter also paints the sprite. walkInOut multiplies this stored base colour by its
	/// alpha, so fading never overwrites the base colour.
	/// </summary>
	Color playAgainButtonColor{
		get {
			return _playAgainButtonColor;
		} set {
			_playAgainButtonColor = value;
			playAgainButtonSprite.color = value;
		}
	}

	/// <summary>
	/// Bar height in local units. Buttons sit height/2 in from each edge, labels sit height+5 in,
	/// and a hidden bar slides down by the full height.
	/// </summary>
	float height = 140;

	public void Setup(Action onBackToLobby, Action onPlayAgain, Action<string, System.Collections.Generic.List<GameInvitation>> onRecreateTeamMatch, Action<string> onRejoinTeamMatch, Action<int> onEmotionClicked){
		this.onBackToLobby = onBackToLobby;
		this.onRejoinTeamMatch = onRejoinTeamMatch;

		lobbyLabel = Label.Create(mainJoint_T)
			.SetSize(6.0f)
				.SetTextAnchor(TextAnchor.MiddleLeft)
				.SetDrawOrder(15)
				.SetColor(mainColor)
				.SetBold(true);

		playAgainLabel = Label.Create(mainJoint_T)
			.SetSize(6.0f)
				.SetTextAnchor(TextAnchor.MiddleRight)
				.SetDrawOrder(15)
				.SetColor(mainColor)
				.SetBold(true);

		lobbyLabel.SetText("@ui.result.toLobby").Commit();
		// With height 140, the lobby button is centred at x=70 and its left-anchored label starts
		// at x=145, past the button.
		lobbyLabel.localX = height + 5.0f;
		lobbyLabel.localY = height / 2.0f;
		// Mirrors the lobby layout: the label is right-anchored at canvasWidth-145 and the button
		// is centred at canvasWidth-70.
		playAgainLabel.localX = canvasWidth - (height + 5.0f);
		playAgainLabel.localY = height / 2.0f;

		backgroundSprite.dimensions = new Vector2(canvasWidth, height);
		backgroundSprite.color = backgroundColor;
		backgroundSprite.anchor = tk2dBaseSprite.Anchor.LowerLeft;

		lobbyButton.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		lobbyButton.localX = height / 2.0f;
		lobbyButton.localY = height / 2.0f;
		playAgainButton.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		playAgainButton.localX = canvasWidth - height / 2.0f;
		playAgainButton.localY = height / 2.0f;

		emotionPanel = Gameplay_Interface_EmotionPanel.Create(mainJoint_T, onEmotionClicked);
		emotionPanel.localY = 0;
		emotionPanel.drawOrder = 50;
		// The emotion panel starts hidden. FixedUpdate later shows it fully while in a room, or at
		// 0.3 otherwise.
		emotionPanel.OnWalkInOut(0);

		// Stored once here, and the non-master rejoin action uses this stored value. The master's
		// action calls GetNextRoomName again at tap time.
		nextRoomName = GetNextRoomName();

		if(!IsInPrivateRoom()){// ルームに入っていない・シングルプレイ
			againButtonAction = ()=>{
				onPlayAgain();
			};
			playAgainLabel.SetText("@ui.result.again").Commit();
			playAgainButtonColor = Common.HexToColor("#0e5c59");
			playAgainButtonSprite.SetSprite("UI_NavAgainButton");
			isInPrivateRoom = false;
			isPrivateRoomMaster = false;
		}else if(IsPrivateRoomMaster()){
			againButtonAction = ()=>{
				// Room name and invitations are read when the button is tapped, not during Setup.
				onRecreateTeamMatch(GetNextRoomName(), GetInvitations());
			};
			playAgainLabel.SetText("@ui.result.again").Commit();
			playAgainButtonColor = Common.HexToColor("#0e5c59");
			playAgainButtonSprite.SetSprite("UI_NavAgainPrivateRoomButton");
			isInPrivateRoom = true;
			isPrivateRoomMaster = true;
		}else{
			// No againButtonAction is assigned on this branch, so tapping play-again does nothing
			// until FixedUpdate installs the rejoin action.
			shouldCheckRoomList = true;
			playAgainLabel.SetText("@ui.result.waitNextGame").Commit();
			playAgainButtonColor = Common.HexToColor("#32281e33");
			playAgainButtonSprite.SetSprite("UI_NavAgainPrivateRoomButton");
			isInPrivateRoom = true;
			isPrivateRoomMaster = false;
		}
		// Starts hidden: the bar sits at y=-height and is fully transparent.
		walkInOut = 0.0f;

	}

	/// <summary>
	/// Set by the Setup branch and read by FixedUpdate's polling.
	/// </summary>
	bool isInPrivateRoom;
	bool isPrivateRoomMaster;
	bool shouldCheckRoomList;

	string nextRoomName = string.Empty;
	float updateInterval = 1.5f;
	float currentInterval;
	public void FixedUpdate(){
		// Unity returns the fixed timestep from Time.deltaTime inside FixedUpdate, so this counts
		// real time toward the 1.5-second poll.
		currentInterval += Time.deltaTime;
		if(currentInterval >= updateInterval){
			currentInterval = 0;


			if(isInPrivateRoom){
				if(!isPrivateRoomMaster){// ルームマスターじゃない場合
					if(shouldCheckRoomList){
						bool nextRoomCreated = false;
						MultiplayController.TryGetRoomBoolProperty("nextRoomCreated", out nextRoomCreated);
						if(nextRoomCreated){
							// Cleared before scheduling, so the delayed action is queued only once
							// even though polling continues.
							shouldCheckRoomList = false;
							Common.RunDelayAction(()=>{
								againButtonAction = ()=>{
									onRejoinTeamMatch(nextRoomName);
								};
								playAgainLabel.SetText("@ui.result.again").Commit();
								playAgainButtonColor = Common.HexToColor("#0e5c59");
							}, 2f);

						}

					}

				}
			}

			// Emotion panel visibility follows room membership on every poll.
			if(MultiplayController.isInRoom){
				emotionPanel.OnWalkInOut(1);
			}else{
				emotionPanel.OnWalkInOut(0.3f);
			}
		}
	}
	

	public string GetNextRoomName(){
		string roomName = string.Empty;
		// IsInPrivateRoom treats a null or empty result as "no next room".
		MultiplayController.TryGetRoomStringProperty("nextRoomName", out roomName);
		return roomName;
	}

	/// <summary>
	/// Keeps only invitations whose target search key belongs to a player of the current match.
	/// Returns an empty list when there are none.
	/// </summary>
	public System.Collections.Generic.List<GameInvitation> GetInvitations(){
		System.Collections.Generic.List<GameInvitation> returnList = new System.Collections.Generic.List<GameInvitation>();
		System.Collections.Generic.List<GameInvitation> currentInvitations = MultiplayController.GetRoomInvitations();

		if(currentInvitations != null && currentInvitations.Count > 0){
			foreach(GameInvitation invitation in currentInvitations){
				if(Match.GetCurrentMatch().players.Exists(x => x.searchKey == invitation.targetSearchKey)) returnList.Add(invitation);
			}
		}
		return returnList;
	}

	/// <summary>
	/// In a private room means a next room name exists and either the local user is among the
	/// invitation targets or the user is the room master.
	/// </summary>
	public bool IsInPrivateRoom(){
		// 次のルーム名が空である、
		if(string.IsNullOrEmpty(GetNextRoomName())) return false;

		System.Collections.Generic.List<GameInvitation> currentInvitations = MultiplayController.GetRoomInvitations();

		// ルームにプレイヤーが居ない
		if(currentInvitations == null || currentInvitations.Count < 0) return false;

		foreach(GameInvitation invitation in currentInvitations){
			if(invitation.targetSearchKey == Game.runtimeData.user.searchKey){
				return true;
			}
		}

		return IsPrivateRoomMaster();
	}

	public bool IsPrivateRoomMaster(){
		int roomMaster = 0;
		MultiplayController.TryGetRoomIntProperty("masterId", out roomMaster);
		// Compares the user's search key with the integer "masterId" room property.
		return Game.runtimeData.user.searchKey == roomMaster;
	}

	public override void OnButtonTap (Button button)
	{
		if(button == lobbyButton){
			onBackToLobby();
		}if(button == playAgainButton){
			if(againButtonAction != null) againButtonAction();
		}

		// Every tap is also forwarded to the emotion panel, whichever button it hit.
		emotionPanel.OnTouchDown(button);

		base.OnButtonTap (button);
	}

	public Action againButtonAction;
	public override void OnWalkInOut (float offset)
	{

		this.walkInOut = offset;
		base.OnWalkInOut (offset);
	}

	public float walkInOut{
		set{
			// Value 0..1: for example, 0.5 puts the bar at y=-70 with half alpha.
			mainJoint_T.transform.localPosition = new Vector3(0, Mathf.Lerp(-height, 0, value), 0);
			this.spritesAlpha = value;
			playAgainButtonSprite.color = playAgainButtonColor * new Color(1, 1, 1, value);

			lobbyLabel.alpha = value;
			playAgainLabel.alpha = value;
		}
	}

}
