// J6 (the daily home flow) and J29 (settings).
using UnityEngine;
using Xunit;
using static GameTests.Harness;

namespace GameTests
{
	public class HomeJobsTests
	{
		[Fact]
		public void HomeShowsTheDaysAnnouncementGiftAndLoginBonusOnceEach()
		{
			using var h = new Harness();
			StartToHome();
			// What a day's first login leaves in the runtime data (the API stand-in sends none of it).
			var data = Game.runtimeData;
			data.announcements.Add(new Data.Announcement(new ApiJson.GameApi.Announcement("{\"title\":\"News\",\"content\":\"Hello\"}")));
			data.rewardController.UpdateUnclaimedRewards(new[] { new ApiJson.GameApi.Reward("{\"rewardId\":7,\"rewardType\":1,\"rewardValue\":100}") });
			data.currentLoginBonus = 1;
			data.isClaimLoginBouns = true;

			ViewController.SwitchView(ViewIndex.HOME);
			PressDialogCancel();
			PressDialog("@button.ok");
			RunUntil(() => Dialog()?.dialogSetting.title.Contains("loginBouns") == true, "the login bonus dialog");
			PressDialog("@button.ok");
			var panel = Get<Login_BounsPanel>(View<Home_View>(), "loginBounsPanel");
			var next = Get<GrowButton>(panel, "nextButton");
			RunUntil(() => next.isEnable, "the login bonus panel's next button");
			Tap(next);
			RunUntil(() => Get<Login_BounsPanel>(View<Home_View>(), "loginBounsPanel") == null, "the login bonus panel closed");
			Assert.True(data.announcements[0].isRead);
			Assert.False(data.rewardController.haveUnclaimedReward);
			Assert.False(data.isClaimLoginBouns);

			// Back at HOME the same day: nothing shows again.
			ViewController.SwitchView(ViewIndex.HOME);
			Frames(60);
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.HOME && Get<Login_BounsPanel>(View<Home_View>(), "loginBounsPanel") == null, "HOME without dialogs");
			Assert.Null(Dialog()?.dialogSetting.title);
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
			Tap(panel.languageButton);
			Assert.Equal(!music, PPs.baseData.playerSetting_IsMusicOn);
			Assert.NotEqual(language, PPs.baseData.playerSetting_Language);
			var changed = PPs.baseData.playerSetting_Language;

			Get<System.Action>(Get<Setting_NavigationPanel>(View<Setting_View>(), "navigationPanel"), "onBack")();
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.LANDING || ViewController.currentViewIndex == ViewIndex.NONE, "the restart");
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.HOME, "HOME after the restart", 6000);
			Assert.Equal(changed, PPs.baseData.playerSetting_Language);
			Assert.Equal(!music, PPs.baseData.playerSetting_IsMusicOn);
		}
	}
}
