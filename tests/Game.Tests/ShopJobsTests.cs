// J9 (buy and wear an outlook), J11 (upgrade an item / reforge), J12 (draw a fairy), J13 (buy eggs),
// J14 (companion fairy), J16 (buy coins with diamonds).
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static GameTests.Harness;

namespace GameTests
{
	public class ShopJobsTests
	{
		[Fact]
		public void OutlookBoughtInThePreviewIsOwnedWornAndSentWithTheNextLogin()
		{
			using var h = new Harness();
			var user = StartToHome(first: CharacterId.PAGO);
			user.coins = 1000000;
			ViewController.SwitchView(ViewIndex.OUTLOOK_PREVIEW, Outlook_Preview_View.DATA_KEY, new Outlook_Preview_View.InitData { outlookPosition = OutlookPosition.UPPER });
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.OUTLOOK_PREVIEW, "outlook preview");
			Frames(10);
			var selection = Get<Outlook_Preview_SelectionPanel>(View<Outlook_Preview_View>(), "outlookSelectionPanel");
			var icon = Get<Dictionary<int, OutlookIcon>>(Get<Outlook_Preview_OutlookGird>(selection, "currentOutlookGrid"), "outlookIconDict")[403];
			Assert.False(user.HaveOutlooks(403));
			Tap(icon);
			Frames(30);
			var detail = Get<Outlook_Preview_OutlookDetail>(selection, "currentOutlookDetail");
			detail.OnButtonTap(Get<GrowButton>(detail, "_actionButton"));
			PressDialog("@dialog.outlook.unlock.action");
			RunUntil(() => Game.runtimeData.user.HaveOutlooks(403) && Game.runtimeData.user.currentCharacter.IsUsingOutlook(403), "outlook 403 owned and worn");

			Get<System.Action<OutlookPosition>>(Get<Outlook_Preview_PositionPanel>(View<Outlook_Preview_View>(), "outlookPositionPanel"), "onPositionChanged")(OutlookPosition.NONE);
			Assert.Contains("403", PPs.baseData.pendingUpdate_Outlooks);
			bool loggedIn = false;
			Call(Login(ok => loggedIn = ok), () => loggedIn, "login");
			Assert.True(Game.runtimeData.user.currentCharacter.IsUsingOutlook(403));
			Assert.True(Game.runtimeData.user.isOutlookSyncWithServer);
		}
	}
}
