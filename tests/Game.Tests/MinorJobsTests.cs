// The minor jobs of HOME's header and back key, and the debugger console.
using UnityEngine;
using Xunit;
using static GameTests.Harness;

namespace GameTests
{
	public class MinorJobsTests
	{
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
			Assert.Equal(Game.runtimeData.user.searchKeyObject.displayName, label.text);
			Tap(header.nameSwitchButton);
			Assert.Equal(Game.runtimeData.user.name, label.text);
		}

		[Fact]
		public void TheBackKeyOnHomeQuitsThroughTheQuitDialog()
		{
			using var h = new Harness();
			Header();
			View<Home_View>().OnNativeBack();  // as TouchManager.Update does on the back key
			PressDialog("@dialog.home.quit.action");
			RunUntil(() => Host.QuitRequested, "Application.Quit");
		}

		[Fact]
		public void TheDebuggerConsoleOpensAndClosesWithTheSameTrigger()
		{
			using var h = new Harness();
			var debugger = Debugger._instance;
			debugger.TriggerConsole(true);
			Assert.True(Debugger.isUsing);
			Assert.NotNull(debugger.gameObject.GetComponentInChildren<DebuggerHome>());
			debugger.TriggerConsole(true);
			Frames(1);
			Assert.False(Debugger.isUsing);
		}

		[Fact]
		public void TheDebuggersDeletePpAndRestartCommandsStartAgainWithoutAnAccount()
		{
			using var h = new Harness();
			StartToHome();
			// The commands screen's buttons (the engine stand-in's GUI presses none): each runs its action as a press does.
			var commands = DebuggerCommands.Create(Debugger._instance);
			var list = Get<DebuggerCommandList>(commands, "commandList").buttons;
			list.Find(b => b.name == "Delete PP").action();
			list.Find(b => b.name == "Restart Game").action();
			RunUntil(() => StartTests.Landing()?.guestButton.gameObject.activeInHierarchy == true, "the landing's guest button");
			Assert.False(new Data.AccountData().haveLoginData);
		}
	}
}
