// Buying diamonds through Google Play billing; an unconsumed purchase is claimed when the shop opens.
using System.Linq;
using System.Reflection;
using Xunit;
using static GameTests.Harness;

namespace GameTests
{
	public class BillingJobsTests
	{
		static BuyAssetController Shop()
		{
			// The shop's instance sits in a private static field and is read by reflection. It is
			// null until HOME's button builds the shop, hence the null checks around it.
			return (BuyAssetController)typeof(BuyAssetController).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		}

		/// <summary>HOME's diamond button, the shop built, and the first diamond tile tapped.</summary>
		static Data.DiamondProduct BuyFirstDiamondPack()
		{
			var home = View<Home_View>();
			RunUntil(() => !Get<bool>(home, "isBusy"), "home ready");
			Tap(Get<Button>(Get<Home_HeaderPanel>(home, "headerPanel"), "buyDiamondButton"));
			RunUntil(() => Shop() != null && Get<ShopPanel>(Shop(), "shopPanel") != null && !Get<bool>(Shop(), "isBusy"), "the diamond shop");
			var panel = Get<ShopPanel>(Shop(), "shopPanel");
			System.Func<System.Collections.Generic.List<ShopProductItem_ListData>> tiles = () => Get<System.Collections.Generic.List<ShopProductItem_ListData>>(panel, "listDatas");
			RunUntil(() => tiles()?.Count > 0, "the diamond packs listed");
			var pack = tiles()[0];
			Tap(pack.listObject);
			return pack.diamondProduct;
		}

		[Fact]
		public void UnpaidPurchaseShowsThePurchaseFailedDialog()
		{
			using var h = new Harness();
			// No purchase token is given in this test, so the purchase counts as unpaid and the
			// diamonds must stay as they were.
			int before = StartToHome().diamonds;
			BuyFirstDiamondPack();
			RunUntil(() => Dialog()?.dialogSetting.subTitle == "@shop.dialog.purchase.diamond.fail.description", "the purchase failed dialog");
			Assert.Equal(before, Game.runtimeData.user.diamonds);
		}

		[Fact]
		public void PaidPurchaseGivesTheDiamondsOfThePack()
		{
			using var h = new Harness();
			int before = StartToHome().diamonds;
			// The Guid makes each purchase token unique.
			GoogleIAB.TestPurchaseToken = "paid-" + System.Guid.NewGuid();
			var pack = BuyFirstDiamondPack();
			RunUntil(() => Game.runtimeData.user.diamonds == before + pack.diamonds, "the pack's diamonds");
			RunUntil(() => Dialog()?.dialogSetting.title == "@shop.dialog.purchase.diamond.complete.title", "the purchase complete dialog");
		}

		[Fact]
		public void AnUnconsumedPurchaseIsClaimedWhenTheShopOpens()
		{
			using var h = new Harness();
			int before = StartToHome().diamonds;
			// The purchase is made straight through GoogleIAB, outside the shop, so it is still
			// unconsumed when the shop opens.
			GoogleIAB.TestPurchaseToken = "pending-" + System.Guid.NewGuid();
			GoogleIAB.purchaseProduct("diamonds_7");
			var home = View<Home_View>();
			RunUntil(() => !Get<bool>(home, "isBusy"), "home ready");
			Tap(Get<Button>(Get<Home_HeaderPanel>(home, "headerPanel"), "buyDiamondButton"));
			// The restore shows this dialog before the shop is built.
			PressDialog("@button.ok");
			RunUntil(() => Shop() != null && Get<ShopPanel>(Shop(), "shopPanel") != null, "the diamond shop after the restore");
			// The expected gain is read from the "diamonds_7" product in the runtime data rather
			// than fixed here.
			Assert.Equal(before + Game.runtimeData.productDiamonds.Single(d => d.thirdPartyProductId == "diamonds_7").diamonds, Game.runtimeData.user.diamonds);
		}
	}
}
