// Renaming, redeeming a code and its history, claiming an achievement.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameTests.Harness;

namespace GameTests
{
	public class ProfileJobsTests
	{
		/// <summary>
		/// Presses the navigation button at that index, waiting for the view to be idle before and
		/// after.
		/// </summary>
		static void Nav(View view, int index)
		{
			RunUntil(() => !Get<bool>(view, "isBusy"), view.GetType().Name + " idle");
			Tap(Get<NavigationButton[]>(Get<NavigationPanel>(view, "navigationPanel"), "navButtons")[index]);
			RunUntil(() => !Get<bool>(view, "isBusy"), view.GetType().Name + " switched");
		}

		/// <summary>Taps an input area, and the person types the text and confirms on the on-screen keyboard.</summary>
		static void Type(Button inputArea, string text)
		{
			// Two frames pass before each entry. The text is sent unconfirmed, then confirmed, and
			// both entries must be accepted.
			Tap(inputArea);
			Frames(2);
			Assert.True(Host.Type(text, false));
			Frames(2);
			Assert.True(Host.Type(text, true));
		}

		[Fact]
		public void RenameInTheSocialViewChangesTheNameForTheRenamePrice()
		{
			using var h = new Harness();
			StartToHome();
			var user = Fund();
			int coins = user.coins, diamonds = user.diamonds;
			Open(ViewIndex.SOCIAL);
			var view = View<Social_View>();
			Nav(view, 3);
			// A four-character suffix from a fresh GUID gives each run a different name, e.g.
			// "Renamed3fa1".
			string name = "Renamed" + System.Guid.NewGuid().ToString("N").Substring(0, 4);
			Type(Get<Social_RenamePanel>(view, "renamePanel").renameController.inputArea_Button, name);
			PressDialog("@button.ok");
			PressDialog("@button.ok");
			Assert.Equal(name, Game.runtimeData.user.name);
			// Renaming is charged in diamonds only, and the coins stay as they were.
			AssertAssets(coins, diamonds - Game.runtimeData.config.renameGems);
		}

		[Fact]
		public void RedeemedCodeGivesItsRewardAndJoinsTheHistory()
		{
			using var h = new Harness();
			int coins = StartToHome().coins;
			Open(ViewIndex.SOCIAL);
			var view = View<Social_View>();
			Nav(view, 4);
			// Typed with dashes. The history stores the code without them, as 24 characters.
			Type(Get<Reward_RedeemPanel>(view, "redeemPanel").inputControl.inputArea_Button, "12345678-ABCDEFGH-1234-5678");
			PressDialog("@button.ok");
			PressDialog("@button.ok");
			Assert.Equal(coins + 5000, Game.runtimeData.user.coins);
			Assert.Contains(Game.runtimeData.redeemCodes.Keys, k => k.code == "12345678ABCDEFGH12345678");
		}

		[Fact]
		public void CodeTheServerRefusesShowsTheInvalidCodeDialog()
		{
			using var h = new Harness();
			int coins = StartToHome().coins;
			Open(ViewIndex.SOCIAL);
			var view = View<Social_View>();
			Nav(view, 4);
			// Same shape as a valid code but refused by the server, so no reward is paid.
			Type(Get<Reward_RedeemPanel>(view, "redeemPanel").inputControl.inputArea_Button, "87654321ZZZZZZZZ99999999");
			PressDialog("@button.ok");
			RunUntil(() => Dialog()?.dialogSetting.subTitle == "@ui.reward.redeem.fail.description", "the refused code dialog");
			Assert.Equal(coins, Game.runtimeData.user.coins);
		}

		[Fact]
		public void ClaimTappedOnTheCompletedAchievementPaysItsReward()
		{
			using var h = new Harness();
			int coins = StartToHome().coins;
			Open(ViewIndex.ACHIEVEMENT);
			var view = View<Achievement_View>();
			Nav(view, 1);
			// Single throws unless exactly one achievement can be claimed on a fresh account.
			var achievement = Game.runtimeData.user.achievementDict.Values.Single(a => a.canClaim);
			var row = StartTests.All<Achievement_BasicAchv_ListObject>().Single(o => ((Achievement_BasicAchv_ListData)o.listData).achievementId == achievement.achievementId);
			var claim = Get<GrowButton>(row, "claimButton");
			Assert.True(claim.isEnable);
			Tap(claim);
			RunUntil(() => Game.runtimeData.user.achievementDict[achievement.achievementId].isClaimed, "the achievement claimed");
			// Checks that the reward is paid in coins, so the coin comparison below measures the
			// claim.
			Assert.Equal(RewardType.COINS, achievement.reward.rewardType);
			Assert.Equal(coins + achievement.reward.rewardValue1, Game.runtimeData.user.coins);
		}

		[Fact]
		public void RedeemHistoryIsLoadedFromTheServerAfterARestart()
		{
			using var h = new Harness();
			StartToHome();
			bool claimed = false;
			// Redeemed through the API, so after the restart the code exists only on the server.
			Call(new API.Reward.RedeemClaim(new GameRedeemCode("12345678ABCDEFGH12345678"), r => claimed = true, null), () => claimed, "redeem");
			Game.Restart();
			// After the restart only the record count is loaded. The codes themselves arrive only
			// once the redeem tab is opened.
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.HOME && Game.runtimeData.redeemRecordCount == 1, "HOME after the restart", 6000);
			Assert.Empty(Game.runtimeData.redeemCodes);
			Open(ViewIndex.SOCIAL);
			Nav(View<Social_View>(), 4);
			RunUntil(() => Game.runtimeData.redeemCodes.Count == 1, "the redeem history");
		}
	}
}
