/*
 * Joins an existing room by name, taken from a valid invitation's owner room or passed in
 * directly. It retries every 2 seconds until connected, named and outside any room. Every failure
 * path goes through JoinCancelAndQuit, which runs at most once, unregisters, leaves any room and
 * shows a dialog whose text depends on FailType. Reaching JOINED sets isCancel, so earlier retries
 * and timeouts do nothing, then calls onJoinedRoom.
 */
using UnityEngine;
using System;
using Data;

public class TeamJoinHandler:PhotonBase
{
	public enum FailType{
		FULL,
		NOT_EXISTS,
		NETWORK_ERROR
	}

	bool isCancel;

	bool isLeavingForJoin;

	Action onJoinedRoom;


	Action onJoinFail;

	int retryCount;

	bool shouldRetry;


	string roomName;

	public TeamJoinHandler (GameInvitation invitation, Action onJoinedRoom, Action onJoinFail, bool shouldRetry = false){
		this.onJoinedRoom = onJoinedRoom;
		this.onJoinFail = onJoinFail;
		this.shouldRetry = shouldRetry;


		// An invalid invitation fails at once with NOT_EXISTS, before any network call.
		if (invitation.isValid) {
			roomName = invitation.owner.roomInfo.name;
			JoinRoom ();
		} else {
			JoinCancelAndQuit (FailType.NOT_EXISTS);
		}


	}

	public TeamJoinHandler (string roomName, Action onJoinedRoom, Action onJoinFail, bool shouldRetry = false){
		this.onJoinedRoom = onJoinedRoom;
		this.onJoinFail = onJoinFail;
		this.shouldRetry = shouldRetry;


		this.roomName = roomName;
		JoinRoom ();
	}

	void JoinCancelAndQuit (FailType failType){
		// Guards against the several delayed timeouts and status callbacks that can each reach
		// this method.
		if (isCancel) {
			return;
		}
		this.Destroy ();
		isCancel = true;
		if (MultiplayController.isInRoom) {
			PhotonNetwork.LeaveRoom ();
		}

		DialogSetting dialog = new DialogSetting ();

		dialog.SetTitle ("@ui.teamMatch.joinRoom.fail.title");



		if (failType == FailType.FULL) {
			dialog.SetSubTitle ("@ui.teamMatch.joinRoom.fail.description.01");
		} else if (failType == FailType.NOT_EXISTS) {
			dialog.SetSubTitle ("@ui.teamMatch.joinRoom.fail.description.02");
		} else if (failType == FailType.NETWORK_ERROR) {
			dialog.SetSubTitle ("@ui.teamMatch.joinRoom.fail.description.03");
		}

		dialog.SetDialogIcon ("UI_Icon_PrivateRoom");

		dialog.AddButton ("@button.ok", onJoinFail, true);


		DialogController.Show (dialog);
	}

	/// <summary>
	/// 加入房间，直到成功为止
	/// </summary>
	void JoinRoom (){
		if (isCancel) {
			return;
		}

		retryCount ++;

		// The fourth call ends the join with NETWORK_ERROR; retries after JOIN_FAIL stop earlier.
		if (retryCount > 3) {
			JoinCancelAndQuit (FailType.NETWORK_ERROR);
			return;
		}

		if (PhotonNetwork.connectionState == ConnectionState.Connected) {
			if (MultiplayController.isPlayerNameReady) {
				if (MultiplayController.isInRoom) {
					//当处于房间里面的时候，先退出房间
					isLeavingForJoin = true;
					PhotonNetwork.LeaveRoom ();
					Common.RunDelayAction (() => {
						JoinRoom ();
					}, 2f);
				} else {
					PhotonNetwork.JoinRoom(roomName);
				}
			} else {
				Common.RunDelayAction (() => {
					JoinRoom ();
				}, 2f);
			}
		} else {
			Common.RunDelayAction (() => {
				JoinRoom ();
			}, 2f);
		}

		// Each call schedules its own 10-second timeout. It fails the join with NETWORK_ERROR
		// unless JOINED or an earlier failure has already set isCancel.
		Common.RunDelayAction (() => {
			JoinCancelAndQuit (FailType.NETWORK_ERROR);
		}, 10f);
	}

	// implement photon base
	public override void OnRoomStatusChanged(RoomStatus roomStatus)
	{
		switch (roomStatus) {
		case RoomStatus.JOINED:


			// The handler stays registered after joining. Later statuses only reach JoinRoom or
			// JoinCancelAndQuit, which both stop on this flag.
			isCancel = true;
			//准备进入游戏(等待房主开始数据)
			onJoinedRoom();
			break;

		case RoomStatus.JOIN_FAIL:
			//加入失败时，按需重新试一下
			if (shouldRetry) {
				// With retries on: a third attempt that fails has retryCount 3 and gives up with
				// NOT_EXISTS. Without retries, the first failure is reported as FULL.
				if (retryCount > 2) {
					JoinCancelAndQuit (FailType.NOT_EXISTS);
				} else {
					Common.RunDelayAction (() => {
						JoinRoom ();
					}, 2f);
				}
				break;
			} else {
				JoinCancelAndQuit (FailType.FULL);
				return;
			}
				
		// Leaving a room, other than the one left inside JoinRoom, ends the join with a network
		// error.
		case RoomStatus.LEFT:
			if (isLeavingForJoin) {
				isLeavingForJoin = false;
				break;
			}
			//试图ROOM创建过程中途退出ROOM，此时要报错
			JoinCancelAndQuit (FailType.NETWORK_ERROR);
			break;
		}
	}

	// PhotonBase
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
