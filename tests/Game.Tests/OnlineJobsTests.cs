// J30 (public match: Photon connection, random join or a room of its own), J31 (friend match: a private room with
// invitations that the invited friend reads).
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using Xunit;
using static GameTests.Harness;

namespace GameTests
{
	public class OnlineJobsTests
	{
		/// <summary>
		/// LOBBY, as HOME's GO leads there, and its navigation panel's match button tapped. (Through the view, the tap
		/// also reaches the character panel, whose GetComponent check the engine stand-in answers with an added component.)
		/// </summary>
		static Matching_NavigationPanel Match()
		{
			if (ViewController.currentViewIndex != ViewIndex.LOBBY) Open(ViewIndex.LOBBY);
			var lobby = View<Lobby_View>();
			RunUntil(() => !Get<bool>(lobby, "isBusy"), "lobby ready");
			var navigation = Get<Lobby_NavigationPanel>(lobby, "navigationPanel");
			navigation.OnButtonTap(Get<GrowButton>(navigation, "matchButton"));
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
			typeof(PhotonNetwork).Assembly.GetType("PhotonServer").GetMethod("Join", BindingFlags.NonPublic | BindingFlags.Static)
				.Invoke(null, new object[] { room, new PhotonPlayer { name = "100000000" } });
			RunUntil(() => Get<MatchingHandler>(panel, "matchHandler") != null, "the matching handler");
			Tap(panel.cancelButton);
			RunUntil(() => !PhotonNetwork.inRoom && PhotonNetwork.GetRoomList().Length > 0 && !Get<bool>(View<Lobby_View>(), "isBusy"), "back in the lobby");
			return room;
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
	}
}
