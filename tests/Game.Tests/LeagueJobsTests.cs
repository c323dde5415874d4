// The league ladder; a row opens the player's profile.
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static GameTests.Harness;

namespace GameTests
{
	public class LeagueJobsTests
	{
		/// <summary>
		/// Taps the league panel's detail button only after HOME stops being busy, and returns once
		/// LEAGUE is the current view.
		/// </summary>
		static void OpenLeagueFromHome()
		{
			var home = View<Home_View>();
			RunUntil(() => !Get<bool>(home, "isBusy"), "home ready");
			Tap(Get<Button>(Get<Home_LeaguePanel>(home, "leaguePanel"), "detailButton"));
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.LEAGUE, "LEAGUE view");
		}

		/// <summary>
		/// Search keys of the loaded ladder's top players, read fresh on each call.
		/// </summary>
		static int[] TopPlayers() { return Game.runtimeData.leagueData.topPlayers.Select(u => u.searchKeyObject.key).ToArray(); }

		[Fact]
		public void LeagueDetailLoadsTheLadderWhoseRowsOpenProfiles()
		{
			using var h = new Harness();
			int me = StartToHome().searchKey;
			// Created before the league is first opened, so the loaded ladder must already include
			// this player.
			var other = Other();
			OpenLeagueFromHome();
			Assert.Contains(me, TopPlayers());
			Assert.Contains(other.key, TopPlayers());
			Assert.Contains(Game.runtimeData.leagueData.groupPlayers, u => u.isMe);

			// The top players' button, then a double tap on a player's row opens that player's profile.
			RunUntil(() => !Get<bool>(View<League_View>(), "isBusy"), "the league view idle");
			Tap(Get<NavigationButton[]>(Get<NavigationPanel>(View<League_View>(), "navigationPanel"), "navButtons")[1]);
			var list = Get<League_TopPlayerListPanel>(Get<League_Panel>(View<League_View>(), "mainPanel"), "topPlayerListPanel");
			var row = Get<List<League_TopPlayerListData>>(list, "listDatas").First(r => r.leagueUser.searchKeyObject.key == other.key).listObject;
			Tap(row);
			Tap(row);
			var dialogs = Game.GetActivity().dialogCameraContainer_T.gameObject.GetComponentInChildren<DialogController>();
			RunUntil(() => Get<UserDetailDialog>(dialogs, "currentUserDetailDialog") != null, "the player's profile");
			Assert.Equal(other.key, Get<Data.BaseUser>(Get<UserDetailDialog>(dialogs, "currentUserDetailDialog"), "baseUser").searchKey);
		}

		[Fact]
		public void TheLadderIsReloadedOnlyWhenAMatchAskedForIt()
		{
			using var h = new Harness();
			StartToHome();
			OpenLeagueFromHome();
			// Created after the first load, so this player can only appear once the ladder is
			// fetched again.
			int newcomer = Other().key;
			Open(ViewIndex.HOME);
			OpenLeagueFromHome();
			Assert.DoesNotContain(newcomer, TopPlayers());
			// Stands for a match asking for a reload. The next opening must fetch the ladder and
			// clear the flag again.
			Game.runtimeData.leagueData.isForceUpdateNeed = true;
			Open(ViewIndex.HOME);
			OpenLeagueFromHome();
			Assert.Contains(newcomer, TopPlayers());
			Assert.False(Game.runtimeData.leagueData.isForceUpdateNeed);
		}
	}
}
