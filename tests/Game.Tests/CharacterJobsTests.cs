// Upgrading or unlocking a character, switching the active character, spending talent points.
using System.Linq;
using Xunit;
using static GameTests.Harness;

namespace GameTests
{
	public class CharacterJobsTests
	{
		static Character_InfoPanel Info() { return Get<Character_InfoPanel>(View<Character_View>(), "infoPanel"); }

		static void Select(CharacterId id)
		{
			// The tap is made only when the view isn't busy. The 20 frames after it let the info
			// panel follow the selection before the caller taps it.
			RunUntil(() => !Get<bool>(View<Character_View>(), "isBusy"), "the character view ready for a selection");
			var selection = Get<Character_NavigationPanel_Selection>(Get<Character_NavigationPanel>(View<Character_View>(), "navigationPanel"), "selectionPanel");
			Tap(Get<System.Collections.Generic.List<Character_NavigationPanel_SelectionCharacterButton>>(selection, "buttons")
				.First(b => b.characterData.characterId == id));
			Frames(20);
		}

		[Fact]
		public void PowerUpButtonRaisesTheCharacterLevelForTheLevelsPrice()
		{
			using var h = new Harness();
			StartToHome(first: CharacterId.PAGO);
			var user = Fund();
			// These are read before the tap. After it, the level must be one higher and the coins
			// lower by exactly this price, with the diamonds unchanged.
			int before = user.characters[CharacterId.PAGO].currentLevel, price = user.characters[CharacterId.PAGO].levelSetting.upgradePrice;
			int coins = user.coins, diamonds = user.diamonds;
			Open(ViewIndex.CHARACTER);
			Tap(Get<GrowButton>(Info().powerUpPanel, "powerUpButton"));
			PressDialog("@button.ok");
			Assert.Equal(before + 1, Game.runtimeData.user.characters[CharacterId.PAGO].currentLevel);
			AssertAssets(coins - price, diamonds);
		}

		[Fact]
		public void UnlockButtonUnlocksTheSelectedCharacterForItsPriceAfterTheConfirm()
		{
			using var h = new Harness();
			StartToHome(first: CharacterId.PAGO);
			var user = Fund();
			int coins = user.coins, diamonds = user.diamonds;
			Open(ViewIndex.CHARACTER);
			Select(CharacterId.KAPU);
			Assert.False(Game.runtimeData.user.characters[CharacterId.KAPU].isUnlocked);
			Tap(Get<GrowButton>(Info().unlockPanel, "unlockButton"));
			// There are two dialogs: the confirm dialog's unlock action, then OK on the dialog
			// that follows.
			PressDialog("@dialog.character.unlock.action");
			PressDialog("@button.ok");
			Assert.True(Game.runtimeData.user.characters[CharacterId.KAPU].isUnlocked);
			AssertAssets(coins - user.characters[CharacterId.KAPU].price, diamonds);
		}

		[Fact]
		public void UnlockWithTooFewCoinsOffersCoinsInsteadOfCallingTheServer()
		{
			using var h = new Harness();
			// Without Fund, the new player's coins are below KAPU's price, which must be above
			// zero for that to hold.
			var user = StartToHome(first: CharacterId.PAGO);
			Open(ViewIndex.CHARACTER);
			Select(CharacterId.KAPU);
			Assert.True(user.characters[CharacterId.KAPU].price > 0);
			Tap(Get<GrowButton>(Info().unlockPanel, "unlockButton"));
			RunUntil(() => Dialog() != null, "a dialog");
			Assert.Equal("@error.coins.insufficient.title", Dialog().dialogSetting.title);
			// The 30 frames give any server call time to land before the check that nothing was
			// unlocked.
			Frames(30);
			Assert.False(Game.runtimeData.user.characters[CharacterId.KAPU].isUnlocked);
		}

		[Fact]
		public void BackFromTheCharacterViewSwitchesCharacterAndTheNextLoginSendsIt()
		{
			using var h = new Harness();
			StartToHome(first: CharacterId.PAGO);
			Fund();
			bool unlocked = false;
			// KAPU is unlocked through the API first, so the character view lets the player switch
			// to it.
			Call(new API.User.CharacterUnlock(CharacterId.KAPU, () => unlocked = true), () => unlocked, "unlock");
			Open(ViewIndex.CHARACTER);
			Select(CharacterId.KAPU);
			Tap(Get<Character_NavigationPanel>(View<Character_View>(), "navigationPanel").backButton);
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.HOME, "HOME after back");
			Assert.Equal(CharacterId.KAPU, Game.runtimeData.user.currentCharacterId);
			// The switch waits in the pending update as the id Common converts it to, until a
			// login sends it.
			Assert.Equal(Common.CharacterEnum2CharacterId(CharacterId.KAPU), PPs.baseData.pendingUpdate_CurrentCharacter);

			bool loggedIn = false;
			Call(Login(ok => loggedIn = ok), () => loggedIn, "login");
			Assert.Equal(CharacterId.KAPU, Game.runtimeData.user.currentCharacterId);
			Assert.True(Game.runtimeData.user.isCurrentCharacterSyncWithServer);
			// Zero means no switch is left pending after the login.
			Assert.Equal(0, PPs.baseData.pendingUpdate_CurrentCharacter);
		}

		[Fact]
		public void TalentPointAddedInTheTalentViewIsSavedOnLeavingAndSentWithTheNextLogin()
		{
			using var h = new Harness();
			StartToHome();
			Open(ViewIndex.TALENT);
			var view = View<Talent_View>();
			// The first talent needing no other talent can take a point from level 0.
			var icon = Get<System.Collections.Generic.Dictionary<Data.Talent, TalentIcon>>(Get<Talent_OverviewPanel>(view, "overviewPanelSta"), "talentIcons")
				.First(p => !p.Key.isRequireOtherTalent).Value;
			int id = icon.talent.id;
			Tap(icon);
			Tap(Get<GrowButton>(Get<Talent_DetailPanel>(view, "detailPanel"), "addButton"));
			Assert.Equal(1, Game.runtimeData.user.userTalentManager.GetCurrentLevel(id));
			Tap(view.backButton);
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.HOME, "HOME after back");
			// Leaving the view marks the talents as pending. The next login sends them and clears
			// the flag.
			Assert.True(PPs.baseData.isPendingUpdate_TalentsVal);

			bool loggedIn = false;
			Call(Login(ok => loggedIn = ok), () => loggedIn, "login");
			Assert.False(PPs.baseData.isPendingUpdate_TalentsVal);
			Assert.Equal(1, Game.runtimeData.user.userTalentManager.GetCurrentLevel(id));
		}

		[Fact]
		public void TalentPointsFollowTheLevelReachedByExperience()
		{
			using var h = new Harness();
			var user = StartToHome();
			// The points total is 5 + level / 2 in integer division. One exp short of
			// thresholds[6] gives level 5 and 5 + 2 = 7 points. Reaching thresholds[6] gives level
			// 6 and 5 + 3 = 8 points.
			int[] thresholds = Game.database.accumlateExp;
			user.exp = thresholds[6] - 1;
			Assert.Equal(5, user.gameLevel.level);
			Assert.Equal(5 + 5 / 2, user.userTalentManager.pointsTotal);
			user.exp = thresholds[6];
			Assert.Equal(6, user.gameLevel.level);
			Assert.Equal(5 + 6 / 2, user.userTalentManager.pointsTotal);
		}
	}
}
