// The start: the guest button, the register screens (first character, name, empty invitation code) and the
// login to HOME, driven as a player taps and types; another player's UID as invitation code; a refused name; a second
// start with the same prefs file, which also connects to Photon; a data reply the start can't read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameTests.Harness;

namespace GameTests
{
	public class StartTests
	{
		/// <summary>Active T on t and below (GetComponentInChildren finds without adding to a placeholder).</summary>
		static IEnumerable<T> All<T>(Transform t) where T : Component
		{
			if (!t.gameObject.activeInHierarchy) yield break;
			T c = t.gameObject.GetComponentInChildren<T>();
			if (c != null && c.transform == t) yield return c;
			foreach (Transform child in t)
				foreach (T x in All<T>(child)) yield return x;
		}

		internal static IEnumerable<T> All<T>() where T : Component { return All<T>(Game.GetActivity().transform.root); }

		/// <summary>The button under root showing the translated key.</summary>
		static Button Labelled(Transform root, string key)
		{
			string text = Translate.T(key.Substring(1));
			return All<Button>(root).FirstOrDefault(b => All<Label>(b.transform).Any(l => l.text == text));
		}

		static Button DialogButton(string key) { return Labelled(Game.GetActivity().dialogCameraContainer_T, key); }

		/// <summary>A finger lifted on the button (Harness.Tap).</summary>
		internal static void Press(Button b) { Tap(b); }

		/// <summary>Runs frames; every 20 the player taps the tutorial guide if one is up, else the first visible button offered.</summary>
		internal static void Play(Func<bool> done, string what, params Func<Button>[] next)
		{
			int frame = 0;
			RunUntil(() =>
			{
				if (done()) return true;
				if (++frame % 20 == 0)
				{
					var guide = All<GroundyTemplate>().FirstOrDefault();
					var b = guide != null ? guide.touchDetection : next.Select(f => f()).FirstOrDefault(x => x != null && x.gameObject.activeInHierarchy);
					if (b != null) Press(b);
				}
				return false;
			}, what, 6000);
		}

		internal static bool At(ViewIndex view) { return ViewController.currentViewIndex == view; }

		internal static Landing_View Landing() { return ViewController.currentView as Landing_View; }

		static readonly List<string> exceptions = new List<string>();

		internal static void Boot(string prefs)
		{
			Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception) exceptions.Add(text); };
			Host.PlayerPrefsPath = prefs;
			typed = false;
			Host.RegisterScene(1, () => new GameObject("BootLoader").AddComponent<BootLoader>());
			Application.LoadLevel(1);
		}

		static bool typed;

		/// <summary>Types the name on the open keyboard, then presses Done; without a keyboard, the input area to open one.</summary>
		static Button Type(string name, Button input)
		{
			if (!Host.Type(name, typed)) return input;
			typed = !typed;
			return null;
		}

		/// <summary>
		/// From the landing screen: guest, its confirmation, a character, the name, the invitation code (none unless given),
		/// and the day's announcement closed; until HOME or the refusal.
		/// </summary>
		internal static void Register(string name, Func<bool> done, string code = null)
		{
			Play(() => At(ViewIndex.REGISTER_SELECTCHARACTER), "register: select character",
				() => DialogButton("@dialog.landing.guestlogin.confirm"), () => Landing()?.guestButton);
			Play(() => At(ViewIndex.REGISTER_SETNAME), "register: set name", () =>
			{
				var nav = All<Register_SelectCharacter_NavigationPanel>().FirstOrDefault();
				if (nav == null) return null;
				return All<Label>(nav.confirmation_Joint_T).Any(l => l.text != "") ? nav.confirmation_confirmButton : All<CharacterPlatform>().FirstOrDefault();
			});
			Play(done, "register: " + name, () => DialogButton("@button.ok"), () => Harness.Dialog()?.cancelButton,
				// The code panel's button sends the registration: not again while its loading dialog covers the screen.
				() => All<DialogTemplate>().Any() ? null : All<Register_InvitationCode_Panel>().Select(p => code == null ? Labelled(p.transform, "@ui.register.invitation.ignore") : Type(code, p.inputArea_Button)).FirstOrDefault(),
				() => All<Register_SetNamePanel>().Select(p => Type(name, p.inputArea_Button)).FirstOrDefault());
		}

		[Fact]
		public void AGuestRegistersToHomeAndTheNextStartLogsInWithoutInput()
		{
			exceptions.Clear();
			string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
			try
			{
				using (new Harness())
				{
					Boot(prefs);
					RunUntil(() => Landing()?.guestButton.gameObject.activeInHierarchy == true && Landing().facebookButton.gameObject.activeInHierarchy, "landing with the guest and Facebook buttons");
					Register("Runner", () => At(ViewIndex.HOME));
					Assert.Equal("Runner", Game.runtimeData.user.name);
				}
				using (new Harness())
				{
					Boot(prefs);
					RunUntil(() => At(ViewIndex.HOME), "HOME on the second start", 6000);
					Assert.Equal("Runner", Game.runtimeData.user.name);
					RunUntil(() => PhotonNetwork.connectedAndReady, "the Photon connection of a logged-in player");
					Frames(300);
				}
				Assert.Empty(exceptions);
			}
			finally { File.Delete(prefs); }
		}

		[Fact]
		public void RegisteringWithAnotherPlayersUidAsInvitationCodeGivesBothTheirRewardsAsGifts()
		{
			Data.AccountData inviter;
			int key;
			using (new Harness())
			{
				key = LogIn().searchKey;
				inviter = new Data.AccountData();
			}
			using var h = new Harness();
			Boot(null);
			Register("Invited", () => Harness.Dialog()?.dialogSetting.title == Translate.T("ui.reward.claim.title"), key.ToString());
			Assert.Equal(Game.runtimeData.config.inviteeReward, Game.runtimeData.user.diamonds);
			Assert.Equal(Game.runtimeData.config.inviterReward, As(inviter).diamonds);
			Assert.Contains(Game.runtimeData.rewardController.unclaimedRewards.Values, r => r.rewardType == RewardType.GEMS && r.rewardValue1 == Game.runtimeData.config.inviterReward);
		}

		[Fact]
		public void ANameTakenByAnotherPlayerGivesTheInvalidNameDialog()
		{
			using (new Harness()) LogIn("Taken");
			using var h = new Harness();
			Boot(null);
			Register("Taken", () => Harness.Dialog()?.dialogSetting.title == "@error.register.invalidName.title");
			Play(() => At(ViewIndex.REGISTER_SETNAME), "back to the name", () => DialogButton("@button.ok"));
		}

		[Fact]
		public void AStartWhoseDataReplyCannotBeReadGivesTheJsonErrorDialog()
		{
			using var h = new Harness();
			var bonuses = Server.db["all"]["loginBonus"];
			Server.db["all"]["loginBonus"] = new System.Text.Json.Nodes.JsonObject();  // an object where a list belongs
			try
			{
				Boot(null);
				RunUntil(() => Harness.Dialog()?.dialogSetting.title == "@error.json.title", "the JSON error dialog at the start");
			}
			finally { Server.db["all"]["loginBonus"] = bonuses; }
		}
	}
}
