// The daily home flow and the settings.
using UnityEngine;
using Xunit;
using static GameTests.Harness;

namespace GameTests
{
	public class HomeJobsTests
	{
		/// <summary>The login bonus panel on HOME: its dialog's OK, then the panel's next button once enabled.</summary>
		internal static void TakeLoginBonus()
		{
			// The dialog is matched by part of its title, since its title key holds "loginBouns".
			RunUntil(() => Dialog()?.dialogSetting.title.Contains("loginBouns") == true, "the login bonus dialog");
			PressDialog("@button.ok");
			var next = Get<GrowButton>(Get<Login_BounsPanel>(View<Home_View>(), "loginBounsPanel"), "nextButton");
			RunUntil(() => next.isEnable, "the login bonus panel's next button");
			Tap(next);
			RunUntil(() => Get<Login_BounsPanel>(View<Home_View>(), "loginBounsPanel") == null, "the login bonus panel closed");
		}

		[Fact]
		public void TheDaysFirstLoginShowsTheAnnouncementGiftSeasonResultAndLoginBonusOnce()
		{
			using var h = new Harness();
			var me = StartToHome();
			int coins = me.coins, diamonds = me.diamonds, season = Game.runtimeData.leagueData.currentSeason;
			// This keeps my account, which LogIn as a new player replaces in the saved data.
			// SaveToPPs puts my account back before the restart.
			var mine = new Data.AccountData();
			LogIn(invitation: me.searchKey);  // a new player names my UID: my inviter's reward waits as a gift
			mine.SaveToPPs();
			Server.clockOffset += 86400;  // the next day, and the season ended before it
			// The season's end is set to the real present, which lies behind the server clock
			// moved a day ahead, so the season has ended by the next login.
			Server.db["leagueSetting"]["seasonEndTime"] = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			Game.Restart();

			// The dialogs come one after another in this order: the announcement, the gift, the
			// season's result, and the login bonus.
			RunUntil(() => Dialog()?.dialogSetting.title == (string)Server.db["announcements"][0]["title"], "the announcement", 6000);
			PressDialogCancel();
			RunUntil(() => Dialog()?.dialogSetting.title == Translate.T("ui.reward.claim.title"), "the gift");
			PressDialog("@button.ok");
			RunUntil(() => Dialog()?.dialogSetting.title == "@dialog.league.newSeason.title", "the season's result");
			PressDialog("@button.ok");
			TakeLoginBonus();
			var data = Game.runtimeData;
			// This is the second day's bonus. Its coins are loginBounses[1], the array being
			// indexed from the first day at 0.
			Assert.Equal(2, data.currentLoginBonus);
			Assert.Equal(coins + Game.database.loginBounses[1].bounsValue, data.user.coins);
			// The gift is the inviter's reward, paid in diamonds.
			Assert.Equal(diamonds + data.config.inviterReward, data.user.diamonds);
			Assert.Equal(season + 1, data.leagueData.currentSeason);

			// Started again the same day: nothing shows again.
			Game.Restart();
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.HOME && Get<Login_BounsPanel>(View<Home_View>(), "loginBounsPanel") == null, "HOME without dialogs", 6000);
			// The 60 frames give any late dialog time to show before the check.
			Frames(60);
			Assert.Null(Dialog()?.dialogSetting.title);
		}

		[Fact]
		public void ANewsPageThatFailsToLoadLeavesTheMusicOn()
		{
			using var h = new Harness();
			// Names under .example are reserved and never resolve, so the news page fails to load.
			Server.db["all"]["config"]["newsUrl"] = "https://news.example/";
			StartToHome();
			Server.db["all"]["config"]["newsUrl"] = "";
			var home = View<Home_View>();
			RunUntil(() => !Get<bool>(home, "isBusy"), "HOME ready");
			Tap(Get<GrowButton>(Get<Home_AnnouncementPanel>(home, "announcementPanel"), "moreButton"));
			Assert.NotNull(Game.GetActivity().uniWebView);  // the page opened
			Frames(2);
			Assert.All(Get<AudioSource[]>(AudioManager.bgm, "audioSources"), source => Assert.False(source.mute));
		}

		[Fact]
		public void SettingsTogglesAreSavedAndALanguageChangeRestartsTheGameInThatLanguage()
		{
			using var h = new Harness();
			StartToHome();
			Open(ViewIndex.SETTING);
			var panel = Get<Setting_Panel>(View<Setting_View>(), "mainPanel");
			bool music = PPs.baseData.playerSetting_IsMusicOn;
			var language = PPs.baseData.playerSetting_Language;
			Tap(panel.musicButton);
			// One tap on the language button must give a language other than the current one. That
			// change is what makes back restart the game.
			Tap(panel.languageButton);
			Assert.Equal(!music, PPs.baseData.playerSetting_IsMusicOn);
			Assert.NotEqual(language, PPs.baseData.playerSetting_Language);
			var changed = PPs.baseData.playerSetting_Language;

			Tap(Get<Setting_NavigationPanel>(View<Setting_View>(), "navigationPanel").backButton);
			// The restart may be seen at LANDING or at NONE, depending on the frame checked.
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.LANDING || ViewController.currentViewIndex == ViewIndex.NONE, "the restart");
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.HOME, "HOME after the restart", 6000);
			Assert.Equal(changed, PPs.baseData.playerSetting_Language);
			Assert.Equal(!music, PPs.baseData.playerSetting_IsMusicOn);
		}
	}
}
