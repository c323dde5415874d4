// Rules every API call rests on: the request signature the server checks, a refused session, and a price the
// server can't take.
using UnityEngine;
using Xunit;
using static GameTests.Harness;

namespace GameTests
{
	public class ApiRulesTests
	{
		[Fact]
		public void SignatureHoldsForValuesWithSpacesSymbolsAndNonAsciiLetters()
		{
			using var h = new Harness();
			StartToHome();
			Fund();
			// A space, '+', '&', '=' and a non-ASCII letter all change under form escaping (a
			// space goes out as '+'). Three characters of a new Guid make the name differ from run
			// to run.
			string name = "Zoë Q+&=名" + System.Guid.NewGuid().ToString("N").Substring(0, 3);
			bool renamed = false;
			Call(new API.User.Rename(name, () => renamed = true, null, null), () => renamed, "rename");
			Assert.Equal(name, Game.runtimeData.user.name);
		}

		[Fact]
		public void RefusedSessionClearsItAndOffersARestartThatLogsInAgain()
		{
			using var h = new Harness();
			var user = StartToHome();
			int level = user.characters[CharacterId.PAGO].currentLevel;
			// An account holding only a session the server doesn't know replaces the saved one, so
			// the next call is refused.
			var acc = new Data.AccountData { session = "stale" };
			acc.SaveToPPs();
			new API.User.CharacterUpgrade(CharacterId.PAGO, () => { }).Request(false);
			RunUntil(() => Dialog()?.dialogSetting.title == "@error.session.title", "the session error dialog");
			Assert.Equal("", new Data.AccountData().session);
			// The refused upgrade must leave the level as it was.
			Assert.Equal(level, Game.runtimeData.user.characters[CharacterId.PAGO].currentLevel);
			PressDialog("@button.restart");
			// The restart must log in again and save a new, non-empty session. It gets 6000
			// frames.
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.HOME && new Data.AccountData().session != "", "HOME after the restart", 6000);
		}

		[Fact]
		public void APurchaseTheServerCannotCoverGivesTheNotSyncDialogAndChangesNothing()
		{
			using var h = new Harness();
			int coins = StartToHome().coins;
			// The precondition is that the new player's coins fall short of KAPU's price.
			Assert.True(coins < Game.runtimeData.user.characters[CharacterId.KAPU].price);
			new API.User.CharacterUnlock(CharacterId.KAPU, () => { }).Request(false);
			RunUntil(() => Dialog()?.dialogSetting.title == "@error.notsync.title", "the not-sync dialog");
			var user = As(new Data.AccountData());
			Assert.False(user.characters[CharacterId.KAPU].isUnlocked);
			Assert.Equal(coins, user.coins);
		}
	}
}
