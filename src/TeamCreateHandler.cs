/*
 * Creates a private room as host, starting in the constructor. It retries every 2 seconds while
 * not connected, while the player name is not ready, while already in a room (it leaves first) and
 * after a create or join failure. The attempt counter allows three tries. The fourth call, or an
 * unexpected leave, shows a failure dialog whose button runs onCreateRoomFail. Success arrives as
 * the CREATED room status, which calls onCreateRoomComplete.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Data;

public class TeamCreateHandler:PhotonBase
{


	Action onCreateRoomFail;


	Action onCreateRoomComplete;

	/// <summary>
	/// 邀请列表，只有房主会保留这个信息
	/// </summary>
	List<GameInvitation> invitations;

	/// <summary>
	/// Name used for the room itself; a fresh Guid when none is given.
	/// </summary>
	string defaultRoomName;

	/// <summary>
	/// Counts every Create call, including delayed retries; never reset.
	/// </summary>
	int retryCount;

	/// <summary>
	/// Set when the handler gives up; pending delayed Create calls then return at once.
	/// </summary>
	bool isCancel;

	/// <summary>
	/// Marks a LeaveRoom issued by Create, so the LEFT status that follows is not treated as a
	/// failure.
	/// </summary>
	bool isLeavingToCreate;

	public TeamCreateHandler (List<GameInvitation> invitations, Action onCreateRoomComplete, Action onCreateRoomFail, string defaultRoomName = ""){
		this.invitations = invitations;
		this.onCreateRoomComplete = onCreateRoomComplete;
		this.onCreateRoomFail = onCreateRoomFail;

		if (string.IsNullOrEmpty(defaultRoomName)) {
			this.defaultRoomName = System.Guid.NewGuid ().ToString ();
		} else {
			this.defaultRoomName = defaultRoomName;
		}

		Create ();
	}

	void JoinCancelAndQuit (){
		// Unregistering first means the LEFT status caused by the LeaveRoom below no longer
		// reaches this handler.
		this.Destroy ();
		isCancel = true;
		if (MultiplayController.isInRoom) {
			PhotonNetwork.LeaveRoom ();
		}

		DialogSetting dialog = new DialogSetting ();

		dialog.SetTitle ("@ui.teamMatch.host.fail.title");
		dialog.SetSubTitle ("@ui.teamMatch.host.fail.description");
		dialog.SetDialogIcon ("UI_Icon_PrivateRoom");

		dialog.AddButton ("@button.ok", onCreateRoomFail, true);


		DialogController.Show (dialog);
	}

	/// <summary>
	/// 创建房间，直到成功为止
	/// </summary>
	void Create (){
		if (isCancel) {
			return;
		}

		retryCount++;
		// Example: the first call makes retryCount 1 and two failed retries make it 3. The next
		// call makes it 4 and gives up.
		if (retryCount > 3) {
			JoinCancelAndQuit ();
			return;
		}

		if (PhotonNetwork.connectionState == ConnectionState.Connected) {
			if (MultiplayController.isPlayerNameReady) {
				if (MultiplayController.isInRoom) {
					//当处于房间里面的时候，先退出房间
					isLeavingToCreate = true;
					PhotonNetwork.LeaveRoom ();
					Common.RunDelayAction (() => {
						Create ();
					}, 2f);
				} else {
					
					// This Guid is stored as nextRoomName in the properties; the room itself is
					// named defaultRoomName.
					string room = Guid.NewGuid ().ToString ();
					
					// Only C0 to C4, invitation and publicGame appear in lobby listings
					// (roomPropsInLobby); the other keys are visible only inside the room.
					ExitGames.Client.Photon.Hashtable localData = new ExitGames.Client.Photon.Hashtable ()
					{
						{"publicGame", 0},
						//邀请信息
						{"invitation",GetInvitationCollectionPackage()},
						{"nextRoomName", room},
						{"nextRoomCreated", false},
						{"masterId", Game.runtimeData.user.searchKey},
						{"masterName", Game.runtimeData.user.name},
						//选角信息
						{"C0", 0},
						{"C1", 0},
						{"C2", 0},
						{"C3", 1},
						{"C4", 0}

					};
					

					
					PhotonNetwork.CreateRoom (defaultRoomName, new RoomOptions (){
						isVisible = true, isOpen = true, maxPlayers = 4,
						customRoomPropertiesForLobby = MultiplayController.roomPropsInLobby,
						customRoomProperties = localData
						
					}, MultiplayController.sqlLobby);

				}
			} else {
				Common.RunDelayAction (() => {
					Create ();
				}, 2f);
			}
		} else {
			Common.RunDelayAction (() => {
				Create ();
			}, 2f);
		}
	}

	public string GetInvitationCollectionPackage (){
		List<string> packages = new List<string>();
		foreach (var invitation in invitations) {
			packages.Add(invitation.GetPackage());
		}

		// Joined with '|' to match the Split in GetRoomInvitations. invitations must not be null,
		// and an empty list gives an empty string.
		return string.Join("|", packages.ToArray());
	}

	// implement photon base
	public override void OnRoomStatusChanged(RoomStatus roomStatus)
	{
		switch (roomStatus) {
		case RoomStatus.CREATED:
			onCreateRoomComplete ();
			break;

		case RoomStatus.JOINED:
			//do nothing
			break;

		case RoomStatus.CREATE_FAIL:
		case RoomStatus.JOIN_FAIL:
			//这两个状态下，重新试一下
			Common.RunDelayAction (() => {
				Create ();
			}, 2f);
			break;
		case RoomStatus.LEFT:
			if (isLeavingToCreate) {
				// Create scheduled its own retry after leaving.
				isLeavingToCreate = false;
				break;
			}
			//试图ROOM创建过程中途退出ROOM，此时要报错
			JoinCancelAndQuit ();
			//继续尝试创建房间其他情况下，主动出去之后重新再创建一个房间
			Common.RunDelayAction (() => {
				Create ();
			}, 2f);
			break;
		}
	}

	public override void OnPackageReceived(PhotonPlayer sender, PackageType packageType, string message)
	{
	}

	public override void OnPhotonStatusChanged(PhotonStatus photonStatus)
	{
	}

	public override void OnNewPlayerJoined(PhotonPlayer player)
	{
	}

	public override void OnPlayerLeft(PhotonPlayer player)
	{
	}

	public override void OnMasterClientChanged(PhotonPlayer newMaster)
	{
	}
}
