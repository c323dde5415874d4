// Shared test harness: the API server stand-in in process, a fresh engine per test, frames until a condition,
// and a logged-in user made through the game's own API classes.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine and the game keep static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
	public sealed class Harness : IDisposable
	{
		public static readonly string Repo = FindRepo();
		static StandIn.ApiServer server;
		public static int Port { get; private set; }
		/// <summary>The API server stand-in, whose clock and season end a test may move.</summary>
		public static StandIn.ApiServer Server { get { return server; } }
		static int users;
		/// <summary>The real milliseconds RunUntil waits after each frame: more makes a slower device.</summary>
		public static int FrameMs = 1;

		/// <summary>The folder with Game.csproj above the test binaries, or (built elsewhere) above this source file.</summary>
		static string FindRepo([CallerFilePath] string source = "")
		{
			foreach (string start in new[] { AppContext.BaseDirectory, source })
				for (string dir = start; !string.IsNullOrEmpty(dir); dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar)))
					if (File.Exists(Path.Combine(dir, "Game.csproj"))) return dir;
			throw new DirectoryNotFoundException("Game.csproj");
		}

		/// <summary>A fresh engine and game state, pointed at the API server stand-in (started once, on a free port).</summary>
		public Harness()
		{
			if (server == null)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				Port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				server = new StandIn.ApiServer(Port, Path.Combine(Repo, "Resources"));
			}
			Host.Reset();
			FrameMs = 1;
			Host.ResourcesRoot = Path.Combine(Repo, "Resources");
			Host.PlayerPrefsPath = null;
			foreach (string name in new[] { "_userData", "_baseData", "_completedTransactions" })
				typeof(PPs).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			RSProductionData._pData = null;
			RSProductionData.Get().apiServerAddress = MatchServer.ApiServerAddress = "http://127.0.0.1:" + Port;
		}

		/// <summary>Resets the engine and signs out of the Facebook and billing stand-ins that a test may have signed in.</summary>
		public void Dispose()
		{
			FB.TestAccessToken = null;
			FB.TestFriends.Clear();
			GoogleIAB.TestPurchaseToken = null;
			FacebookController.Clear();
			Host.Reset();
		}

		/// <summary>Runs frames until the condition holds; fails naming what was awaited after maxFrames.</summary>
		public static void RunUntil(Func<bool> done, string what, int maxFrames = 3000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done()) return;
				Host.RunFrame();
				Thread.Sleep(FrameMs);  // lets the stand-in's HTTP replies arrive within few frames
			}
			if (!done()) Assert.Fail("Not reached after " + maxFrames + " frames: " + what);
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) Host.RunFrame();
		}

		/// <summary>Runs an API call's Request and frames until its success callback has set the flag.</summary>
		public static void Call(API.APIBase api, Func<bool> done, string what)
		{
			api.Request(false);
			RunUntil(done, what);
		}

		/// <summary>
		/// A registered, logged-in user as the start makes one: NewAccount (saved to PPs), Login (not set up yet:
		/// only the session), Setup with the given name, first character and invitation code (another player's UID, or 0),
		/// then Login, which fills Game.runtimeData.
		/// </summary>
		public static Data.User LogIn(string name = null, CharacterId first = CharacterId.PAGO, int invitation = 0)
		{
			name = name ?? "Tester" + ++users;
			bool created = false, session = false, setUp = false, loggedIn = false;
			Call(new API.User.NewAccount(a => { a.SaveToPPs(); created = true; }, null, null, null, null), () => created, "new account");
			Call(Login(ok => session = !ok), () => session, "first login (not set up)");
			var reg = new Data.RegisterData { userName = name, selectedCharacter = first, searchKey = new GameSearchKey(invitation) };
			Call(new API.User.Setup(reg, () => setUp = true, null, null, null), () => setUp, "setup");
			Call(Login(ok => loggedIn = ok), () => loggedIn, "login");
			return Game.runtimeData.user;
		}

		/// <summary>
		/// A registered user, then the game's own start (scene 1 with BootLoader: data, translations, login) up to HOME;
		/// unless told otherwise, as a player past the tutorial (its checkpoint at FINISH_ALL).
		/// </summary>
		public static Data.User StartToHome(string name = null, CharacterId first = CharacterId.PAGO, bool tutorialDone = true)
		{
			LogIn(name, first);
			if (tutorialDone) TutorialControl.SaveTutorialCheckPoint(TutorialCheckPoint.FINISH_ALL);
			Host.RegisterScene(1, () => new GameObject("BootLoader").AddComponent<BootLoader>());
			Application.LoadLevel(1);
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.HOME, "HOME view after the start", 6000);
			return Game.runtimeData.user;
		}

		/// <summary>Diamonds and coins for purchases, bought as the shop does: a paid diamond pack, then a coin pack with some of them.</summary>
		public static Data.User Fund()
		{
			int diamonds = 0, coins = 0;
			Call(new API.Purchase.DiamondAndroid("diamonds_7", "token-" + Guid.NewGuid(), n => diamonds = n, null, null), () => diamonds > 0, "a diamond pack");
			Call(new API.Purchase.Coin(Game.runtimeData.productCoins[0], n => coins = n), () => coins > 0, "a coin pack");
			return Game.runtimeData.user;
		}

		/// <summary>The coins and diamonds in HOME's header, and on the server (the user a fresh login gives).</summary>
		public static void AssertAssets(int coins, int diamonds)
		{
			Open(ViewIndex.HOME);
			var header = Get<Home_HeaderPanel>(View<Home_View>(), "headerPanel");
			Assert.Equal(new GameCoin(coins).coinString, Get<Label>(header, "coin_Label").text);
			Assert.Equal(new GameDiamond(diamonds).diamondString, Get<Label>(header, "diamond_Label").text);
			var user = As(new Data.AccountData());
			Assert.Equal((coins, diamonds), (user.coins, user.diamonds));
		}

		/// <summary>Switches views as the game does, runs frames until the view has walked in, then a few for its delayed setup.</summary>
		public static void Open(ViewIndex view)
		{
			ViewController.SwitchView(view);
			RunUntil(() => ViewController.currentViewIndex == view, view + " view");
			Frames(10);
		}

		/// <summary>A field of a game object by name (the views keep their buttons and panels private).</summary>
		public static T Get<T>(object owner, string field)
		{
			for (Type t = owner.GetType(); t != null; t = t.BaseType)
			{
				var f = t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (f != null) return (T)f.GetValue(owner);
			}
			throw new MissingFieldException(owner.GetType().Name, field);
		}

		public static T View<T>() where T : View { return Assert.IsAssignableFrom<T>(ViewController.currentView); }

		/// <summary>
		/// A finger put down and lifted on the button, a touch as the touch handler makes one reporting it to the views,
		/// dialogs and shop (DOWN, UP, ENABLE, TAP); the touch ends itself in the next frame. As the engine's ray, it
		/// misses a disabled button (its collider is off) and one not active in the scene.
		/// </summary>
		public static void Tap(Button button)
		{
			if (!Hit(button)) return;
			var manager = Get<TouchManager>(Game.GetActivity(), "_touchManager");
			var touch = TouchEvent.Create(manager, manager.transform);
			foreach (var e in new[] { ButtonEventId.DOWN, ButtonEventId.UP, ButtonEventId.ENABLE, ButtonEventId.TAP })
				Game.GetActivity().OnButtonEventListener(e, touch, button);
		}

		static bool Hit(Button button)
		{
			Assert.NotNull(button);
			return button.isEnable && button.gameObject.activeInHierarchy;
		}

		/// <summary>The dialog on screen, or null.</summary>
		public static DialogTemplate Dialog()
		{
			var controller = Game.GetActivity().dialogCameraContainer_T.gameObject.GetComponentInChildren<DialogController>();
			var d = controller == null ? null : Get<DialogTemplate>(controller, "currentDialogTemplate");
			return d == null ? null : d;  // a destroyed dialog counts as none (the engine's ==), also for ?.
		}

		/// <summary>Waits for a dialog with a button of that title and taps the button.</summary>
		public static void PressDialog(string title)
		{
			Func<GrowButton> find = () =>
			{
				var d = Dialog();
				if (d == null || Get<bool>(d, "isBusy")) return null;
				int i = d.dialogSetting.buttonSettings.FindIndex(b => b.title == title);
				var buttons = Get<System.Collections.Generic.Dictionary<GrowButton, Action>>(d, "buttonDict");
				return i < 0 || i >= buttons.Count ? null : System.Linq.Enumerable.ElementAt(buttons.Keys, i);
			};
			RunUntil(() => find() != null, "a dialog with the button " + title);
			Tap(find());
		}

		/// <summary>Logs in again as a stored account (new Data.AccountData() taken after its LogIn): Game.runtimeData becomes that user.</summary>
		public static Data.User As(Data.AccountData account)
		{
			account.SaveToPPs();
			bool loggedIn = false;
			Call(Login(ok => loggedIn = ok), () => loggedIn, "login as " + account.uid);
			return Game.runtimeData.user;
		}

		/// <summary>Another registered account on the API server (its stored sign-in and UID); the game stays the account it was.</summary>
		public static (Data.AccountData account, int key) Other(string name = null)
		{
			var me = new Data.AccountData();
			int key = LogIn(name).searchKey;
			var other = new Data.AccountData();
			As(me);
			return (other, key);
		}

		/// <summary>Waits for a dialog with a cancel button and taps it.</summary>
		public static void PressDialogCancel()
		{
			RunUntil(() => Dialog() is DialogTemplate d && d.dialogSetting.cancelAction != null && !Get<bool>(d, "isBusy"), "a dialog with a cancel button");
			Tap(Dialog().cancelButton);
		}

		public static API.User.Login Login(Action<bool> onSuccess)
		{
			var acc = new Data.AccountData();
			return new API.User.Login(acc.uid, acc.secret, acc.accName, acc.accPwd, onSuccess, null, null, null, null, null);
		}
	}
}
