// Logging in with Facebook from the landing screen, and the tutorial (through its race, the feature views and the fairy draw).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameTests.Harness;

namespace GameTests
{
	public class LandingJobsTests
	{
		[Fact]
		public void TheFacebookButtonLogsInThePlayerLinkedToThatFacebookAccount()
		{
			string token = "fb-" + Guid.NewGuid().ToString("N"), name, uid;
			// The first harness makes a player and binds the token to it. The second then boots to
			// landing and logs in through the Facebook button with that same token.
			using (new Harness())
			{
				name = LogIn().name;
				uid = new Data.AccountData().uid;
				bool bound = false;
				Call(new API.Facebook.Bind(token, () => bound = true, null, null), () => bound, "facebook bind");
			}
			using var h = new Harness();
			FB.TestAccessToken = token;
			StartTests.Boot(null);
			StartTests.Play(() => StartTests.At(ViewIndex.HOME), "HOME through the Facebook button", () => StartTests.Landing()?.facebookButton);
			Assert.Equal(name, Game.runtimeData.user.name);
			// The Facebook login must bring back the bound player's uid, not make a new one.
			Assert.Equal(uid, new Data.AccountData().uid);
		}

		[Fact]
		public void AFacebookLoginThePlayerCancelsGivesTheFailedDialogAndTheLandingButtonsAgain()
		{
			using var h = new Harness();
			StartTests.Boot(null);
			// No test access token is set here, so the Facebook login ends as cancelled.
			StartTests.Play(() => Dialog()?.dialogSetting.title == "@error.facebooklogin.title", "the Facebook login failed dialog", () => StartTests.Landing()?.facebookButton);
			PressDialog("@button.ok");
			RunUntil(() => Get<Landing_FlowController>(StartTests.Landing(), "flowController").canInteraction, "the landing buttons again");
			Assert.True(StartTests.Landing().facebookButton.gameObject.activeInHierarchy);
			// The cancelled login must leave no login data saved.
			Assert.False(new Data.AccountData().haveLoginData);
		}

		/// <summary>Runs frames; every 20 taps the tutorial guide where it asks: its highlighted button on a button step, else anywhere.</summary>
		static void Guide(Func<bool> done, string what)
		{
			int frame = 0;
			RunUntil(() =>
			{
				if (done()) return true;
				var guide = StartTests.All<GroundyTemplate>().FirstOrDefault();
				// The pointer can lie outside the script list between steps, and then nothing is
				// pressed.
				if (++frame % 20 == 0 && guide != null && guide.currentPointer >= 0 && guide.currentPointer < guide.groundySetting.scripts.Count)
					StartTests.Press(guide.groundySetting.scripts[guide.currentPointer].isButton ? guide.targetButton : guide.touchDetection);
				return false;
			}, what, 6000);
		}

		[Fact]
		public void ANewPlayersTutorialGoesFromRegisterThroughTheSlidesItsRaceAndTheFeatureViewsToTheFairyDraw()
		{
			using var h = new Harness();
			StartTests.Boot(null);
			StartTests.Register("Learner", () => StartTests.At(ViewIndex.HOME));
			HomeJobsTests.TakeLoginBonus();
			// After registering and taking the login bonus, the tutorial stands at SET_NAME.
			Assert.Equal(TutorialCheckPoint.SET_NAME, TutorialControl.GetTutorialCheckPoint());
			Guide(() => StartTests.At(ViewIndex.GAMEPLAY_TUTORIAL), "HOME's explanation to the gameplay slides");
			Assert.Equal(TutorialCheckPoint.HOME_EXPLAIN, TutorialControl.GetTutorialCheckPoint());
			var slides = new List<string>();
			Guide(() =>
			{
				// Each slide is recorded once, in the order it first appears, so the check below
				// fixes both the set of slides and their order.
				if (ViewController.currentView is Gameplay_Tutorial_View v && !slides.Contains(v.screenSprite.spriteName)) slides.Add(v.screenSprite.spriteName);
				return StartTests.At(ViewIndex.LOBBY);
			}, "the slides to the lobby");
			Assert.Equal(new[] { "GameTutor_00", "GameTutor_01", "GameTutor_02", "GameTutor_03" }, slides);
			Guide(() => TutorialControl.GetTutorialCheckPoint() == TutorialCheckPoint.GAMEPLAY_LOBBY, "the lobby's explanation");
			// Its last step, the match button, starts the tutorial race: an online match, raced to the results.
			Guide(() => StartTests.At(ViewIndex.GAMEPLAY), "the tutorial race");
			var overview = Get<ResultOverViewPanel>(OnlineJobsTests.RaceToResult(), "resultOverviewPanel");
			RunUntil(() => Get<GrowButton>(overview, "okButton").isEnable, "the results' OK button");
			Tap(Get<GrowButton>(overview, "okButton"));
			Guide(() => StartTests.At(ViewIndex.HOME), "the results' explanation to HOME");
			Assert.Equal(TutorialCheckPoint.GAMEPLAY_END, TutorialControl.GetTutorialCheckPoint());
			// The tutorial race must leave the online room once it is over.
			Assert.False(PhotonNetwork.inRoom);
			Guide(() => StartTests.At(ViewIndex.CHARACTER), "HOME's guide on to the character view");
			// The character, outlook and item views explain themselves and go back to HOME, whose guide leads on.
			Guide(() => StartTests.At(ViewIndex.FAIRY), "the feature views' guides to the fairy view");
			Guide(() => Dialog()?.dialogSetting.title == "@Tutorial.finish.present.title", "the fairy view's guides to the present");
			PressDialog("@button.ok");
			// The tutorial's present is exactly one quality egg.
			Assert.Equal(1, Game.runtimeData.user.qualityEggs);
			// The next guide draws the present's quality egg.
			var view = View<Fairy_View>();
			Func<Fairy_DrawResultPanel> drawn = () => Get<Fairy_DrawResultPanel>(view, "drawResultPanel");
			// The tap waits for the result panel to be active and the view no longer busy.
			Guide(() => drawn()?.gameObject.activeInHierarchy == true && !view.isBusy, "the egg's guide to the drawn fairy");
			Tap(drawn());
			// Single requires the drawn fairy to be the only one the user has.
			string fairy = new Data.Fairy(Game.runtimeData.user.fairyDict.Keys.Single()).name;
			RunUntil(() => StartTests.All<GroundyTemplate>().FirstOrDefault()?.groundySetting.scripts[0].script == Translate.T("Tutorial.54", "@fairyname", fairy), "the drawn fairy's guide");
			Guide(() => StartTests.At(ViewIndex.HOME), "the fairy's guides to HOME");
			// After the draw, the egg has been spent and the checkpoint is FAITY_EGG_DRAW.
			Assert.Equal((TutorialCheckPoint.FAITY_EGG_DRAW, 0), (TutorialControl.GetTutorialCheckPoint(), Game.runtimeData.user.qualityEggs));
			Guide(() => TutorialControl.GetTutorialCheckPoint() == TutorialCheckPoint.FINAL, "HOME's last guide");
		}

		[Fact]
		public void APlayerSkippingTheTutorialAtHomeHasItDoneOnTheServerWithoutItsPresent()
		{
			using var h = new Harness();
			StartToHome(tutorialDone: false);
			Assert.True(TutorialControl.isTutorialMode);
			PressDialog("@Tutorial.skip.action.skip");
			RunUntil(() => !TutorialControl.isTutorialMode, "out of the tutorial");
			var user = As(new Data.AccountData());
			// A skipped tutorial is marked done on the server, and no egg is given.
			Assert.Equal((false, 0), (user.isTutorial, user.qualityEggs));  // skipped: no present
		}

		[Fact]
		public void APlayerStartingTheTutorialAtHomeGetsHomesExplanation()
		{
			using var h = new Harness();
			StartToHome(tutorialDone: false);
			PressDialog("@Tutorial.skip.action.start");
			// HOME's first guide text is Tutorial.22, with @username replaced by the player's
			// name.
			RunUntil(() => StartTests.All<GroundyTemplate>().FirstOrDefault()?.groundySetting.scripts[0].script == Translate.T("Tutorial.22", "@username", Game.runtimeData.user.name), "HOME's explanation");
			Assert.Equal(TutorialCheckPoint.SET_NAME, TutorialControl.GetTutorialCheckPoint());
		}
	}
}
