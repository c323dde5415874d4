// The minor jobs of HOME's header and back key, and the debugger console.
using UnityEngine;
using Xunit;
using static GameTests.Harness;

namespace GameTests
{
	public class MinorJobsTests
	{
		/// <summary>
		/// Boots to HOME and waits for the walk-in to finish: the header exists, the go button is
		/// back at localY 0 and HOME is no longer busy.
		/// </summary>
		static Home_HeaderPanel Header()
		{
			StartToHome();
			var home = View<Home_View>();
			RunUntil(() => Get<Home_HeaderPanel>(home, "headerPanel") != null && home.goButton.localY == 0f && !Get<bool>(home, "isBusy"), "HOME walked in");
			return Get<Home_HeaderPanel>(home, "headerPanel");
		}

		[Fact]
		public void TheHeadersAvatarOpensTheOwnProfile()
		{
			using var h = new Harness();
			Tap(Header().userAvatar);
			var dialogs = Game.GetActivity().dialogCameraContainer_T.gameObject.GetComponentInChildren<DialogController>();
			RunUntil(() => Get<UserDetailDialog>(dialogs, "currentUserDetailDialog") != null, "the profile dialog");
			Assert.Same(Game.runtimeData.user, Get<Data.BaseUser>(Get<UserDetailDialog>(dialogs, "currentUserDetailDialog"), "baseUser"));
		}

		[Fact]
		public void TheNameSwitchShowsTheUidAndThenTheNameAgain()
		{
			using var h = new Harness();
			var header = Header();
			var label = Get<Label>(header, "usernameLabel");
			Assert.Equal(Game.runtimeData.user.name, label.text);
			Tap(header.nameSwitchButton);
			// The switch shows the search key's display name in place of the player's name, and a
			// second tap switches back.
			Assert.Equal(Game.runtimeData.user.searchKeyObject.displayName, label.text);
			Tap(header.nameSwitchButton);
			Assert.Equal(Game.runtimeData.user.name, label.text);
		}

		[Fact]
		public void TheBackKeyOnHomeQuitsThroughTheQuitDialog()
		{
			using var h = new Harness();
			Header();
			Host.PressKey(KeyCode.Escape);
			PressDialog("@dialog.home.quit.action");
			RunUntil(() => Host.QuitRequested, "Application.Quit");
		}

		/// <summary>
		/// The same acceleration is handed to the host in both debugger tests to open the console.
		/// </summary>
		static readonly Vector3 shake = new Vector3(3f, 0f, 0f);

		[Fact]
		public void AShakeOpensTheDebuggerConsoleAndItsCloseButtonClosesIt()
		{
			using var h = new Harness();
			// Booted without an account, so the console is opened over the landing screen.
			StartTests.Boot(null);
			RunUntil(() => StartTests.Landing() != null, "the landing screen");
			Host.Shake(shake);
			// One frame lets the shake be read before the console is checked.
			Frames(1);
			Assert.True(Debugger.isUsing);
			Assert.NotNull(Debugger._instance.gameObject.GetComponentInChildren<DebuggerHome>());
			Host.PressGUIButton("headerCloseButton");
			Frames(1);
			Assert.False(Debugger.isUsing);
		}

		[Fact]
		public void TheDebuggersDeletePpAndRestartCommandsStartAgainWithoutAnAccount()
		{
			using var h = new Harness();
			StartToHome();
			Open(ViewIndex.SETTING);
			// Toggles music so the final assertion can show that the stored settings were wiped
			// along with the login data.
			Tap(Get<Setting_Panel>(View<Setting_View>(), "mainPanel").musicButton);
			Host.Shake(shake);
			// The commands menu is opened again before each command, in this order: delete the
			// stored data, then restart.
			foreach (string button in new[] { "headerCommandsButton", "Delete PP", "headerCommandsButton", "Restart Game" })
			{
				// A frame passes before each press, so each button is pressed on a freshly drawn
				// GUI.
				Frames(1);
				Host.PressGUIButton(button);
			}
			RunUntil(() => StartTests.Landing()?.guestButton.gameObject.activeInHierarchy == true, "the landing's guest button");
			Assert.False(new Data.AccountData().haveLoginData);
			Assert.True(PPs.baseData.playerSetting_IsMusicOn);  // the settings went too
		}
	}
}
