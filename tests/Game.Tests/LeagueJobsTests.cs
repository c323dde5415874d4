// J27 (the league ladder).
using System.Linq;
using Xunit;
using static GameTests.Harness;

namespace GameTests
{
	public class LeagueJobsTests
	{
		static void OpenLeagueFromHome()
		{
			var home = View<Home_View>();
			RunUntil(() => !Get<bool>(home, "isBusy"), "home ready");
			Tap(Get<Button>(Get<Home_LeaguePanel>(home, "leaguePanel"), "detailButton"));
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.LEAGUE, "LEAGUE view");
		}

		static int[] TopPlayers() { return Game.runtimeData.leagueData.topPlayers.Select(u => u.searchKeyObject.key).ToArray(); }

		[Fact]
		public void LeagueDetailLoadsTheLadder()
		{
			using var h = new Harness();
			int me = StartToHome().searchKey;
			var other = Other();
			OpenLeagueFromHome();
			Assert.Contains(me, TopPlayers());
			Assert.Contains(other.key, TopPlayers());
			Assert.Contains(Game.runtimeData.leagueData.groupPlayers, u => u.isMe);
		}

		[Fact]
		public void TheLadderIsReloadedOnlyWhenAMatchAskedForIt()
		{
			using var h = new Harness();
			StartToHome();
			OpenLeagueFromHome();
			int newcomer = Other().key;
			Open(ViewIndex.HOME);
			OpenLeagueFromHome();
			Assert.DoesNotContain(newcomer, TopPlayers());
			Game.runtimeData.leagueData.isForceUpdateNeed = true;
			Open(ViewIndex.HOME);
			OpenLeagueFromHome();
			Assert.Contains(newcomer, TopPlayers());
			Assert.False(Game.runtimeData.leagueData.isForceUpdateNeed);
		}
	}
}
