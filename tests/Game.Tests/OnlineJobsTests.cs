// The public match (Photon connection, random join or a room of its own, the race to the results), the friend match
// (a private room with invitations that the invited friend sees and accepts, its race and the next room), the race
// and the results' buttons. One process has one Photon client: another player's client is an actor made on
// the in-process server, and what that client would publish or raise is done for it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;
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
		static PhotonPlayer AnotherClientIn(Room room, int key)
		{
			var actor = new PhotonPlayer { name = key.ToString() };
			Server("Join").Invoke(null, new object[] { room, actor });
			return actor;
		}

		/// <summary>The idle handler's next rounds: Photon's friend list asked again (its 8-second real-time wait skipped), then merged.</summary>
		static void RefreshOnlineFriends()
		{
			typeof(IdleHandler).GetField("lastUpdateFriendList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(IdleHandler.instance, null);
			Frames(2 * 5 * 60 + 2);
		}

		static object Property(string key) { return PhotonNetwork.room.customProperties[key]; }

		/// <summary>The exceptions the game logs from now on.</summary>
		static List<string> Exceptions()
		{
			var exceptions = new List<string>();
			Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception) exceptions.Add(text + " " + stack); };
			return exceptions;
		}

		/// <summary>Frames until the results screen is ready after the race, each frame's check run before it.</summary>
		internal static Result_View RaceToResult(Action eachFrame = null)
		{
			RunUntil(() =>
			{
				eachFrame?.Invoke();
				return ViewController.currentViewIndex == ViewIndex.RESULT;
			}, "RESULT after the race", 6000);
			var result = View<Result_View>();
			RunUntil(() => !Get<bool>(result, "isBusy"), "the results ready");
			return result;
		}

		/// <summary>A new player with that first character starts a public match from HOME's GO: frames to its race's start.</summary>
		static Data.Match PublicRace(CharacterId first = CharacterId.PAGO)
		{
			StartToHome(first: first);
			var home = View<Home_View>();
			RunUntil(() => !Get<bool>(home, "isBusy"), "HOME ready");
			Tap(Get<Button>(home, "goButton"));
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.LOBBY, "LOBBY");
			Match();
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.GAMEPLAY, "GAMEPLAY", 1200);
			var match = Data.Match.GetCurrentMatch();
			RunUntil(() => match.isRaceStarted, "the countdown's end", 3000);
			return match;
		}

		/// <summary>The race's game events raised from now on, as the game reads them.</summary>
		static List<EventPackage> Events()
		{
			var events = new List<EventPackage>();
			PhotonNetwork.OnEventCall += (code, content, sender) => { if (code == (byte)PhotonBase.PackageType.GAME_EVENT) events.Add(new EventPackage((string)content)); };
			return events;
		}

		[Fact]
		public void APublicMatchFromHomesGoRacesToTheResultsAndAgainSearchesForTheNext()
		{
			using var h = new Harness();
			var exceptions = Exceptions();
			var match = PublicRace();
			int coins = Game.runtimeData.user.coins;
			var account = new Data.AccountData();

			// The match server's MATCH_DATA: this player and AI racers in the other seats.
			Assert.Equal(PhotonNetwork.room.name, match.roomId);
			Assert.Equal(new[] { false, true, true, true }, match.players.OrderBy(p => p.order).Select(p => p.isAI));
			Assert.True(match.me.order == 0 && match.players.Select(p => p.searchKey).Distinct().Count() == 4);
			Assert.Equal(100, PhotonNetwork.player.customProperties[PlayerPropertyType.LOADING_PROGRESS.ToString()]);

			// The jump button jumps and lands; the item box's item fires from the item button.
			var ui = Get<Gameplay_Interface>(View<Gameplay_View>(), "gameInterface");
			var body = match.me.playerControl.physicsControl;
			Frames(30);
			Tap(ui.jumpButton);
			RunUntil(() => body.localY > 1f, "the jump");
			RunUntil(() => body.isGrouded && match.me.playerControl.currentActionManagerType == ActionManager.Type.RUNNING, "the landing");
			RunUntil(() => match.me.characterData.haveItem && match.me.characterData.canFireItem, "an item from the item box", 1200);
			var item = match.me.characterData.currentItem;
			Tap(ui.itemSkillPanel.itemButton);
			RunUntil(() => match.me.characterData.currentItem != item, "the item fired");

			// Every racer runs on the ground to the finish (beyond it the track's run-out ends), once.
			var finishes = new List<string>();
			PhotonNetwork.OnEventCall += (code, content, sender) => { if (code == (byte)PhotonBase.PackageType.RACE_COMPLETE) finishes.Add(((string)content).Split('|')[0]); };
			float lowest = 0f, deep = Game.GetActivity().playgroundControl.stage.deepPoint;
			var result = RaceToResult(() => lowest = match.players.Where(p => !p.playerControl.physicsControl.isFinished)
				.Aggregate(lowest, (low, p) => Math.Min(low, p.playerControl.physicsControl.localY)));
			Assert.True(lowest >= deep);
			Assert.Equal(match.players.Select(p => p.searchKey.ToString()).OrderBy(k => k), finishes.OrderBy(k => k));
			Assert.Empty(exceptions);

			// The places in finish order, this player's from the server; the coins it collected, also on the server.
			var byTime = match.players.OrderBy(p => p.goalResult.timeSpan).ToList();
			foreach (var row in Get<Result_Option[]>(Get<Result_RightPanel>(result, "rightPanel"), "resultOptions"))
				Assert.Equal(byTime.IndexOf(row.player), row.goalPosition);
			var overview = Get<ResultOverViewPanel.Setting>(Get<ResultOverViewPanel>(result, "resultOverviewPanel"), "setting");
			Assert.Equal(byTime.IndexOf(match.me) + 1, overview.place);
			int collected = match.me.characterData.collectedCoins;
			Assert.True(collected > 0);
			Assert.Equal(collected, overview.coinGain);
			Assert.Equal(coins + collected, Game.runtimeData.user.coins);

			// Again: LOBBY starts the next search itself, and the next match's data leads to its race.
			Tap(Get<Button>(Get<Result_NavigationPanel>(result, "navigationPanel"), "playAgainButton"));
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.LOBBY, "LOBBY to play again");
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.GAMEPLAY, "the next match's GAMEPLAY", 1200);
			Assert.Equal(PhotonNetwork.room.name, Data.Match.GetCurrentMatch().roomId);
			Assert.NotEqual(match.roomId, PhotonNetwork.room.name);
			Assert.Equal(coins + collected, As(account).coins);
		}

		[Fact]
		public void TheRaceViewsItemAndSkillButtonsFireAtTheOtherRacers()
		{
			using var h = new Harness();
			var match = PublicRace(CharacterId.KAPU);
			var me = match.me;
			var events = Events();
			var ui = Get<Gameplay_Interface>(View<Gameplay_View>(), "gameInterface");
			ActionManager.Type? hit = null;
			bool slowed = false;

			// The player fires each item the item boxes give and uses the skill when the MP is full. An item hits another
			// racer (the item controller launched it and its script hit), which its hit knocks down; Kapu's clouds slow
			// the racers running through them.
			RaceToResult(() =>
			{
				if (me.characterData.haveItem && me.characterData.canFireItem) Tap(ui.itemSkillPanel.itemButton);
				if (me.characterData.canUseSkill) Tap(ui.itemSkillPanel.skillButton);
				hit = hit ?? events.Find(e => e.eventType == EventPackageType.ONHIT_ITEM && e.playerItemData.owner == me)?.player.playerControl.currentActionManagerType;
				slowed |= match.players.Exists(p => p != me && p.characterData.kapuSpeedDown.isActivated);
			});
			Assert.Contains(hit, new ActionManager.Type?[] { ActionManager.Type.KNOCK_DOWN, ActionManager.Type.KNOCK_BACK });
			Assert.True(slowed);
		}

		[Fact]
		public void ComputerRacersTakeItemBoxesAndFireTheirItemsAtThePlayer()
		{
			using var h = new Harness();
			var match = PublicRace();
			var me = match.me;
			var events = Events();
			var ui = Get<Gameplay_Interface>(View<Gameplay_View>(), "gameInterface");
			bool knocked = false;
			var result = RaceToResult(() =>
			{
				if (me.characterData.haveItem && me.characterData.canFireItem) Tap(ui.itemSkillPanel.itemButton);
				knocked |= me.playerControl.currentActionManagerType == ActionManager.Type.KNOCK_DOWN;
			});
			foreach (var ai in match.players.Where(p => p.isAI))
			{
				Assert.Contains(events, e => e.eventType == EventPackageType.ITEM_GET && e.player == ai);
				Assert.Contains(events, e => e.eventType == EventPackageType.ITEM_FIRE && e.player == ai);
			}

			// The player is knocked down by their items too. The racers hit finish behind the places their seats alone would
			// give them, as RESULT shows.
			Assert.True(knocked);
			var byTime = match.players.OrderBy(p => p.goalResult.timeSpan).ToList();
			var behind = match.players.First(p => byTime.IndexOf(p) > p.order);
			var rows = Get<Result_Option[]>(Get<Result_RightPanel>(result, "rightPanel"), "resultOptions");
			Assert.Equal(byTime.IndexOf(behind), rows.Single(row => row.player == behind).goalPosition);
		}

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
		static (int host, (Data.AccountData account, int key) guest, string profile) HostFriendMatch()
		{
			int host = Game.runtimeData.user.searchKey;
			var guest = Other();
			var me = new Data.AccountData();
			string profile = As(guest.account).GetBaseUserJsonCache();
			As(me);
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
			Tap(row.listObject);
			Tap(Get<GrowButton>(selection, "nextButton"));
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.TEAMMATCH, "TEAMMATCH view");
			return (host, guest, profile);
		}

		/// <summary>Raises an event in the room as another player's client does (to all).</summary>
		static void RaiseAs(Room room, PhotonPlayer client, PhotonBase.PackageType code, string content)
		{
			Server("Raise").Invoke(null, new object[] { room, client, (byte)code, content, new RaiseEventOptions { Receivers = ReceiverGroup.All } });
		}

		/// <summary>A sync package of a racer past the finish, as that racer's client sends it.</summary>
		static string PastTheFinish(Data.Player racer)
		{
			return string.Join("|", racer.searchKey, PhotonNetwork.time, Game.GetActivity().playgroundControl.stage.trackTotalLength + 1, 0,
				racer.characterData.GetPackage(), (int)ActionManager.Type.RUNNING, 0);
		}

		/// <summary>
		/// The invited friend (this client) sees the host's invitation, accepts it in the lobby and joins the host's room;
		/// the host's client starts the search and runs the race as master (its AI racers' finishes and its own it
		/// reports), this client races as the guest; on RESULT, once the host's client has made the next room, the
		/// guest's again button re-joins it.
		/// </summary>
		[Fact]
		public void TheInvitedFriendAcceptsRacesAsTheGuestAndRejoinsTheHostsNextRoom()
		{
			using var h = new Harness();
			StartToHome();
			var (host, guest, _) = HostFriendMatch();
			var room = PhotonNetwork.room;
			Assert.Equal(0, room.customProperties["publicGame"]);
			Assert.Equal(host, room.customProperties["masterId"]);
			string hostProfile = Game.runtimeData.user.GetBaseUserJsonCache(), next = (string)Property("nextRoomName");

			// The host's own client stays in its room while this process's one client becomes the guest's.
			var hostClient = AnotherClientIn(room, host);
			hostClient.SetCustomProperties(new Hashtable { { "userJson", hostProfile } });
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

			// The host's client opens the room to the search, loads and, after the start, reports the finishes.
			room.SetCustomProperties(new Hashtable { { "publicGame", 1 }, { "C0", 1 }, { "C4", 0 } });
			RaiseAs(room, hostClient, PhotonBase.PackageType.INIT, string.Empty);
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.GAMEPLAY, "GAMEPLAY as the guest", 1200);
			var match = Data.Match.GetCurrentMatch();
			hostClient.SetCustomProperties(new Hashtable { { PlayerPropertyType.LOADING_PROGRESS.ToString(), 100 } });
			RunUntil(() => match.isRaceStarted, "the countdown's end", 3000);
			foreach (var ai in match.players.Where(p => p.isAI))
				RaiseAs(room, hostClient, PhotonBase.PackageType.RACE_COMPLETE, ai.searchKey + "|" + 60000);
			RaiseAs(room, hostClient, PhotonBase.PackageType.GAME_SYNC, PastTheFinish(match.GetPlayerBySearchKey(host)));
			var nav = Get<Result_NavigationPanel>(RaceToResult(), "navigationPanel");

			// The host's client re-creates its room under the next name; the guest's again button then re-joins it.
			Assert.Null(nav.againButtonAction);
			room.SetCustomProperties(new Hashtable { { "nextRoomCreated", true } });
			Server("Leave").Invoke(null, new object[] { room, hostClient });
			var nextRoom = (Room)Server("Create").Invoke(null, new object[] { next, new RoomOptions { maxPlayers = 4, customRoomProperties = new Hashtable { { "masterId", host } } }, MultiplayController.sqlLobby });
			Server("Join").Invoke(null, new object[] { nextRoom, hostClient });
			RunUntil(() => nav.againButtonAction != null, "the again button for the next room");
			Tap(Get<Button>(nav, "playAgainButton"));
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.TEAMMATCH && PhotonNetwork.room == nextRoom, "TEAMMATCH in the host's next room");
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

		/// <summary>
		/// The host's start search (TEAMMATCH's status button) with the friend in the room opens the room to the search
		/// (public, C0/C4, its invitations kept) and leads to the race of the two and AI racers, up to its start; the
		/// friend's client publishes its profile and loads, after that many frames of a slow device when given.
		/// </summary>
		static (Data.Match match, Room room, PhotonPlayer friend, int guest) FriendRace(int slowLoadingFrames = 0)
		{
			StartToHome();
			var (host, guest, profile) = HostFriendMatch();
			string invitation = (string)Property("invitation");
			var friend = AnotherClientIn(PhotonNetwork.room, guest.key);
			friend.SetCustomProperties(new Hashtable { { "userJson", profile } });
			var view = View<TeamMatch_View>();
			RunUntil(() => !Get<bool>(view, "isBusy"), "team match view ready");
			Tap(Get<GrowButton>(Get<TeamMatch_NavigationPanel>(view, "navigationPanel"), "statusButton"));
			RunUntil(() => Get<TeamMatchingHandler>(view, "matchingHandler").mode == TeamMatchingHandler.Mode.WAIT_MATCH_RESPONSE, "waiting for the match data");
			Assert.Equal(1, Property("publicGame"));
			Assert.Equal(1, Property("C0"));
			Assert.Equal(0, Property("C4"));
			Assert.Equal(invitation, Property("invitation"));
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.GAMEPLAY, "GAMEPLAY", 1200);
			var match = Data.Match.GetCurrentMatch();
			Assert.Equal(new[] { host, guest.key }, match.players.Where(p => !p.isAI).Select(p => p.searchKey));
			Assert.Equal(4, match.players.Count);
			if (slowLoadingFrames > 0)
			{
				FrameMs = 40;  // the race's loading timeout counts real time
				int frames = 0;
				RunUntil(() => ++frames > slowLoadingFrames, "the friend's slow loading");
			}
			friend.SetCustomProperties(new Hashtable { { PlayerPropertyType.LOADING_PROGRESS.ToString(), 100 } });
			RunUntil(() => match.isRaceStarted, "the countdown's end", 3000);
			return (match, PhotonNetwork.room, friend, guest.key);
		}

		/// <summary>A slow device's loading and countdown end over 30 seconds after the race view came: the race starts in the room.</summary>
		[Fact]
		public void AFriendRaceThatLoadsSlowlyStartsAfterItsCountdown()
		{
			using var h = new Harness();
			var (match, room, _, _) = FriendRace(slowLoadingFrames: 300);
			Assert.True(match.isRaceStarted && PhotonNetwork.inRoom);
		}

		/// <summary>The friend's client runs past the finish as it reports it; RESULT's again button re-creates the room under its next name, inviting the friend again.</summary>
		[Fact]
		public void TheHostsStartRacesTheFriendRoomAndItsAgainButtonOpensTheNextRoomForBoth()
		{
			using var h = new Harness();
			var (match, room, friend, guest) = FriendRace();
			string next = (string)Property("nextRoomName");
			RaiseAs(room, friend, PhotonBase.PackageType.GAME_SYNC, PastTheFinish(match.GetPlayerBySearchKey(guest)));
			var result = RaceToResult();
			Assert.True(match.logHandler.battleResult.isPrivateRoom);

			Tap(Get<Button>(Get<Result_NavigationPanel>(result, "navigationPanel"), "playAgainButton"));
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.TEAMMATCH && PhotonNetwork.room?.name == next, "TEAMMATCH in the next room");
			Assert.Equal(true, room.customProperties["nextRoomCreated"]);
			Assert.Equal(new[] { guest }, MultiplayController.GetRoomInvitations().Select(i => i.targetSearchKey));
		}

		/// <summary>A friend whose client leaves mid-race is run to the finish by the host as master; RESULT's lobby button leaves the room for LOBBY, starting no search.</summary>
		[Fact]
		public void AFriendWhoLeavesMidRaceIsFinishedByTheHostAndTheLobbyButtonLeavesTheRoom()
		{
			using var h = new Harness();
			var (match, room, friend, guest) = FriendRace();
			Frames(60);
			Server("Leave").Invoke(null, new object[] { room, friend });
			var result = RaceToResult();
			Assert.True(match.GetPlayerBySearchKey(guest).isAI);
			Assert.NotNull(match.GetPlayerBySearchKey(guest).goalResult);

			Tap(Get<Button>(Get<Result_NavigationPanel>(result, "navigationPanel"), "lobbyButton"));
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.LOBBY, "LOBBY");
			// Only to LOBBY: its buttons wait, no search starts.
			RunUntil(() => !Get<bool>(View<Lobby_View>(), "isBusy"), "the lobby's buttons");
			Frames(60);
			Assert.False(PhotonNetwork.inRoom || Get<bool>(View<Lobby_View>(), "isBusy"));
		}
	}
}
