/*
 * Turns friend-request events into pop-up letters shown one at a time. While enabled, it listens
 * to IdleHandler for received and accepted requests and resolves the sender from the current
 * room's roommates. It records each new sender in Game.runtimeData and queues an Invitation.
 * FixedUpdate shows the head of the queue whenever no letter is on screen. Button taps are passed
 * to the letter currently shown.
 */
using System.Collections.Generic;
using System.Linq;
using Data;
using UnityEngine;

public class Lobby_InvitationController : UIComponent {
	public GameObject invitationLetter_Prefab;
	private Lobby_InvitationLetter currentInvitationLetter;

	private Color mainColor = UIConfig.titleTextColor;
	private Color subColor = Common.HexToColor("#837058");

	public List<Invitation> invitations = new List<Invitation>();

	public void Setup () {

	}

	void OnFriendRequestAccepted (int playerId) {
		var friend = GetBaseUser(playerId);
		if (friend != null) {
			// A friend is added and announced only when not already in ownedFriends, so a repeated
			// event makes no second letter.
			if (!Game.runtimeData.ownedFriends.ContainsKey(friend.searchKey)) {
				Game.runtimeData.ownedFriends.Add(friend.searchKey, friend);
				AddInvitation(new Invitation(Lobby_InvitationLetter.Mode.ACCEPTED, friend));
			}
		}
	}

	void OnFriendRequestReceived (int playerId) {
		var requester = GetBaseUser(playerId);
		if (requester != null) {
			if (!Game.runtimeData.friendRequests.ContainsKey(requester.searchKey)) {
				Game.runtimeData.friendRequests.Add(requester.searchKey, requester);
				AddInvitation(new Invitation(Lobby_InvitationLetter.Mode.INVITATION, requester));
			}
		}
	}

	public void AddInvitation (Invitation invitation) {
		// Skips an entry with the same mode and searchKey that is already waiting. A letter that
		// is already shown has left the queue, so it no longer blocks a match.
		if (!invitations.Exists((x) => x.mode == invitation.mode && x.target.searchKey == invitation.target.searchKey)) {
			invitations.Add(invitation);
		}
	}

	void FixedUpdate () {
		// A new letter appears only when this field reads null. For a Unity object, that also
		// happens once the shown letter has been destroyed.
		if (currentInvitationLetter == null && invitations.Count > 0) {
			currentInvitationLetter = InstantiateAt<Lobby_InvitationLetter>(invitationLetter_Prefab, transform);
			currentInvitationLetter.SetupAndShow(invitations[0].mode, invitations[0].target);
			currentInvitationLetter.localY = 250f;
			invitations.RemoveAt(0);
		}
	}

	Data.Friend GetBaseUser (int photonId) {
		// Returns null outside a room, or when no roommate with this ID has a userJson property.
		// Otherwise the user is parsed from that JSON string.
		if (!MultiplayController.isInRoom) return null;
		if (MultiplayController.roommates.Length > 0) {
			foreach (var roommate in MultiplayController.roommates.ToList()) {
				object userJson;
				if (roommate.ID == photonId && roommate.customProperties.TryGetValue("userJson", out userJson)) {
					return new Data.Friend(new ApiJson.GameApi.BaseUser((string)userJson));
				}
			}
		}

		return null;
	}

	public override void OnButtonTap (Button button) {
		if (currentInvitationLetter != null) currentInvitationLetter.OnButtonTap(button);

		base.OnButtonTap(button);
	}

	void OnEnable () {
		IdleHandler.instance.onFriendRequestReceived += OnFriendRequestReceived;
		IdleHandler.instance.onFriendRequestAccepted += OnFriendRequestAccepted;
	}

	void OnDisable () {
		IdleHandler.instance.onFriendRequestReceived -= OnFriendRequestReceived;
		IdleHandler.instance.onFriendRequestAccepted -= OnFriendRequestAccepted;
	}

	public class Invitation {
		public Lobby_InvitationLetter.Mode mode;
		public Data.BaseUser target;
		public Invitation(Lobby_InvitationLetter.Mode mode, Data.BaseUser target) {
			this.mode = mode;
			this.target = target;
		}
	}
}
