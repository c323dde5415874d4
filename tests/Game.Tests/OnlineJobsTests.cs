// J30 (public match: Photon connection, random join or a room of its own), J31 (friend match: a private room with
// invitations that the invited friend sees and accepts). One process has one Photon client: another player's client is
// an actor made on the in-process server.
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using Xunit;
using static GameTests.Harness;

namespace GameTests
{
	public class OnlineJobsTests
	{
		/// <summary>LOBBY, as HOME's GO leads there, and its match button tapped.</summary>
		static Matching_NavigationPanel Match()
		{
			if (ViewController.currentViewIndex != ViewIndex.LOBBY) Open(ViewIndex.LOBBY);
			var lobby = View<Lobby_View>();
			RunUntil(() => !Get<bool>(lobby, "isBusy"), "lobby ready");
			Tap(Get<GrowButton>(Get<Lobby_NavigationPanel>(lobby, "navigationPanel"), "matchButton"));
			return Get<Matching_NavigationPanel>(lobby, "matchingPanel");
		}

		/// <summary>
		/// The room this client waits in becomes another player's waiting room: a second actor (made on the in-process
		/// server, as one process has one client) stays in it while this client cancels its search from the matching bar.
		/// </summary>
		static Room LeaveToAnotherPlayer(Matching_NavigationPanel panel)
		{
			RunUntil(() => PhotonNetwork.inRoom, "a room");
			var room = PhotonNetwork.room;
			AnotherClientIn(room, 100000000);
			RunUntil(() => Get<MatchingHandler>(panel, "matchHandler") != null, "the matching handler");
			Tap(panel.cancelButton);
			RunUntil(() => !PhotonNetwork.inRoom && PhotonNetwork.GetRoomList().Length > 0 && !Get<bool>(View<Lobby_View>(), "isBusy"), "back in the lobby");
			return room;
		}

		static MethodInfo Server(string name)
		{
			return typeof(PhotonNetwork).Assembly.GetType("PhotonServer").GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static);
		}

		/// <summary>Another client of that player, as the in-process server sees it: an actor in the room (one process has one client).</summary>
		static void AnotherClientIn(Room room, int key)
		{
			Server("Join").Invoke(null, new object[] { room, new PhotonPlayer { name = key.ToString() } });
		}

		/// <summary>The idle handler's next rounds: Photon's friend list asked again (its 8-second real-time wait skipped), then merged.</summary>
		static void RefreshOnlineFriends()
		{
			typeof(IdleHandler).GetField("lastUpdateFriendList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(IdleHandler.instance, null);
			Frames(2 * 5 * 60 + 2);
		}

		static object Property(string key) { return PhotonNetwork.room.customProperties[key]; }

		[Fact]
		public void MatchButtonConnectsAndWaitsInAPublicRoomOfItsOwn()
		{
			using var h = new Harness();
			var me = StartToHome();
			var panel = Match();
			RunUntil(() => PhotonNetwork.inRoom, "a room");
			RunUntil(() => Get<MatchingHandler>(panel, "matchHandler") != null, "the matching handler");
			var handler = Get<MatchingHandler>(panel, "matchHandler");
			Assert.Equal(me.searchKey.ToString(), PhotonNetwork.player.name);
			Assert.True(PhotonNetwork.isMasterClient);
			Assert.Equal(1, Property("publicGame"));
			Assert.Equal(1, Property("C0"));
			Assert.Equal(me.rank.currentPoint - Game.runtimeData.matchPref_leaguePointsAdjust, Property("C1"));
			Assert.Equal(me.rank.currentPoint + Game.runtimeData.matchPref_leaguePointsAdjust, Property("C2"));
			Assert.True(Game.runtimeData.leagueData.isForceUpdateNeed);
			RunUntil(() => Get<MatchingHandler.Mode>(handler, "mode") == MatchingHandler.Mode.WAIT_MATCH_RESPONSE, "waiting for the match data");
		}

		[Fact]
		public void ASearchJoinsAnotherPlayersWaitingRoomInItsPointWindow()
		{
			using var h = new Harness();
			StartToHome();
			var waiting = LeaveToAnotherPlayer(Match());
			Match();
			RunUntil(() => PhotonNetwork.inRoom, "a room");
			Assert.Same(waiting, PhotonNetwork.room);
			Assert.Single(PhotonNetwork.otherPlayers);
		}

		[Fact]
		public void ASearchPassesOverAWaitingRoomOutsideItsPointWindowAndOpensItsOwn()
		{
			using var h = new Harness();
			int points = StartToHome().rank.currentPoint;
			var panel = Match();
			RunUntil(() => PhotonNetwork.inRoom, "a room");
			PhotonNetwork.room.SetCustomProperties(new Hashtable { { "C1", points + 100 }, { "C2", points + 600 } });
			var waiting = LeaveToAnotherPlayer(panel);
			Match();
			RunUntil(() => PhotonNetwork.inRoom, "a room");
			Assert.NotSame(waiting, PhotonNetwork.room);
			Assert.Equal(1, Property("publicGame"));
		}

		[Fact]
		public void AWaitingRoomWidensItsPointWindowEveryInterval()
		{
			using var h = new Harness();
			int points = StartToHome().rank.currentPoint;
			Match();
			RunUntil(() => PhotonNetwork.inRoom, "a room");
			int step = Game.runtimeData.matchPref_leaguePointsAdjust;
			Frames((int)(Game.runtimeData.matchPref_leaguePointsAdjustInterval * 60) + 2);
			Assert.Equal(points - 2 * step, Property("C1"));
			Assert.Equal(points + 2 * step, Property("C2"));
		}

		/// <summary>
		/// The host (this player) with a friend playing elsewhere (online in the host's friend list): LOBBY's create room
		/// button, the friend picked in the friend selection, and its next button; up to TEAMMATCH in the new room.
		/// </summary>
		static (int host, (Data.AccountData account, int key) guest) HostFriendMatch()
		{
			int host = Game.runtimeData.user.searchKey;
			var guest = Other();
			SocialJobsTests.Befriend(guest.account, guest.key);
			var elsewhere = (Room)Server("Create").Invoke(null, new object[] { "elsewhere", new RoomOptions(), new TypedLobby("elsewhere", LobbyType.Default) });
			AnotherClientIn(elsewhere, guest.key);
			RefreshOnlineFriends();
			Assert.Contains(guest.key, Game.runtimeData.ownedOnlineFriends.Keys);

			Open(ViewIndex.LOBBY);
			var lobby = View<Lobby_View>();
			RunUntil(() => !Get<bool>(lobby, "isBusy"), "lobby ready");
			var teamPanel = Get<Lobby_LeftPanel>(lobby, "leftPanel").teamMatchPanel;
			RunUntil(() => Get<Lobby_TeamMatch_CreatePanel>(teamPanel, "createPanel") != null && !Get<bool>(teamPanel, "isBusy"), "the create room panel");
			Tap(Get<GrowButton>(Get<Lobby_TeamMatch_CreatePanel>(teamPanel, "createPanel"), "actionButton"));
			var selection = Get<Lobby_FriendSelection_Panel>(lobby, "friendSelection_Panel");
			RunUntil(() => !Get<bool>(selection, "isBusy"), "the friend selection");
			var row = Get<System.Collections.Generic.List<FriendSelection_ListData>>(selection, "friendListDatas").Single(r => r.friend.searchKey == guest.key);
			Get<ListArea.Setting>(Get<ListArea>(selection, "listArea"), "setting").onListItemTapped(row.index, row, null);
			Tap(Get<GrowButton>(selection, "nextButton"));
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.TEAMMATCH, "TEAMMATCH view");
			return (host, guest);
		}

		[Fact]
		public void AFriendMatchRoomCarriesTheInvitationThatTheFriendSeesAndAccepts()
		{
			using var h = new Harness();
			StartToHome();
			var (host, guest) = HostFriendMatch();
			var room = PhotonNetwork.room;
			Assert.Equal(0, room.customProperties["publicGame"]);
			Assert.Equal(host, room.customProperties["masterId"]);

			// The host's own client stays in its room while this process's one client becomes the guest's.
			AnotherClientIn(room, host);
			PhotonNetwork.LeaveRoom();
			RunUntil(() => !PhotonNetwork.inRoom, "out of the room");
			As(guest.account);
			RefreshOnlineFriends();
			var invitation = Game.runtimeData.ownedFriends[host].GetGameInvitation();
			Assert.NotNull(invitation);
			Assert.True(invitation.isValid);
			Assert.Contains(Game.runtimeData.gameInvitations, i => i.invitationHash == invitation.invitationHash);

			// The guest accepts in the lobby and joins the host's room.
			Open(ViewIndex.LOBBY);
			var teamPanel = Get<Lobby_LeftPanel>(View<Lobby_View>(), "leftPanel").teamMatchPanel;
			RunUntil(() => Get<Lobby_TeamMatch_JoinPanel>(teamPanel, "joinPanel") != null && !Get<bool>(teamPanel, "isBusy"), "the invitation panel");
			Tap(Get<GrowButton>(Get<Lobby_TeamMatch_JoinPanel>(teamPanel, "joinPanel"), "acceptButton"));
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.TEAMMATCH, "TEAMMATCH view as the guest");
			Assert.Same(room, PhotonNetwork.room);
			Assert.Equal(host.ToString(), PhotonNetwork.masterClient.name);
		}

		[Fact]
		public void ACancelledSearchNoLongerWidensTheWindowOfTheNextRoom()
		{
			using var h = new Harness();
			int points = StartToHome().rank.currentPoint;
			var panel = Match();
			RunUntil(() => PhotonNetwork.inRoom && Get<MatchingHandler>(panel, "matchHandler") != null, "a room");
			int frames = 0;
			Tap(panel.cancelButton);
			RunUntil(() => { frames++; return !PhotonNetwork.inRoom && !Get<bool>(View<Lobby_View>(), "isBusy"); }, "back in the lobby");
			Match();
			RunUntil(() => { frames++; return PhotonNetwork.inRoom; }, "the next room");
			Frames((int)(Game.runtimeData.matchPref_leaguePointsAdjustInterval * 60) + 5 - frames);
			Assert.Equal(points - Game.runtimeData.matchPref_leaguePointsAdjust, Property("C1"));
		}

		[Fact]
		public void TheHostsStartOpensTheFriendRoomToTheSearch()
		{
			using var h = new Harness();
			StartToHome();
			var (host, guest) = HostFriendMatch();
			AnotherClientIn(PhotonNetwork.room, guest.key);
			string invitation = (string)Property("invitation");
			var view = View<TeamMatch_View>();
			RunUntil(() => !Get<bool>(view, "isBusy"), "team match view ready");
			Tap(Get<GrowButton>(Get<TeamMatch_NavigationPanel>(view, "navigationPanel"), "statusButton"));
			var handler = Get<TeamMatchingHandler>(view, "matchingHandler");
			RunUntil(() => handler.mode == TeamMatchingHandler.Mode.WAIT_MATCH_RESPONSE, "waiting for the match data");
			Assert.Equal(1, Property("publicGame"));
			Assert.Equal(1, Property("C0"));
			Assert.Equal(0, Property("C4"));
			Assert.Equal(invitation, Property("invitation"));
		}
	}
}
