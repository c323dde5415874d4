// Buying and wearing an outlook, upgrading or reforging an item, drawing a fairy, buying eggs, the companion fairy,
// buying coins with diamonds.
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static GameTests.Harness;

namespace GameTests
{
	public class ShopJobsTests
	{
		/// <summary>HOME's outlook button, then the preview's button of that position: the preview's selection panel.</summary>
		static Outlook_Preview_SelectionPanel Outlooks(OutlookPosition position)
		{
			RunUntil(() => !Get<bool>(View<Home_View>(), "isBusy"), "home ready");
			Tap(Get<List<Home_FeatureButton_ListData>>(Get<Home_NavigationPanel>(View<Home_View>(), "navigationPanel"), "itemListDatas")
				.Single(d => d.type == Home_FeatureButton_ListData.Type.OUTLOOK).listObject);
			RunUntil(() => ViewController.currentViewIndex == ViewIndex.OUTLOOK_PREVIEW, "outlook preview");
			Frames(10);
			Tap(Position(position));
			Frames(30);
			return Get<Outlook_Preview_SelectionPanel>(View<Outlook_Preview_View>(), "outlookSelectionPanel");
		}

		static OutlookTypeIcon Position(OutlookPosition position)
		{
			// The indexer throws if the position panel has no icon for that position.
			return Get<Dictionary<OutlookPosition, OutlookTypeIcon>>(Get<Outlook_Preview_PositionPanel>(View<Outlook_Preview_View>(), "outlookPositionPanel"), "typeButtons")[position];
		}

		[Fact]
		public void OutlookBoughtInThePreviewForItsPriceIsOwnedWornAndSentWithTheNextLogin()
		{
			using var h = new Harness();
			// The outlook ids used below are looked up in the grid shown for this character.
			StartToHome(first: CharacterId.PAGO);
			var user = Fund();
			int coins = user.coins, diamonds = user.diamonds;
			var selection = Outlooks(OutlookPosition.UPPER);
			var icon = Get<Dictionary<int, OutlookIcon>>(Get<Outlook_Preview_OutlookGird>(selection, "currentOutlookGrid"), "outlookIconDict")[403];
			// The outlook must not be owned yet, so that the purchase path is the one exercised.
			Assert.False(user.HaveOutlooks(403));
			Tap(icon);
			Frames(30);
			Tap(Get<GrowButton>(Get<Outlook_Preview_OutlookDetail>(selection, "currentOutlookDetail"), "_actionButton"));
			PressDialog("@dialog.outlook.unlock.action");
			RunUntil(() => Game.runtimeData.user.HaveOutlooks(403) && Game.runtimeData.user.currentCharacter.IsUsingOutlook(403), "outlook 403 owned and worn");

			// Leaving the upper position queues the worn outlook id as a string. The login
			// afterwards must keep it worn and mark the outlooks synced with the server.
			Tap(Position(OutlookPosition.NONE));
			Assert.Contains("403", PPs.baseData.pendingUpdate_Outlooks);
			bool loggedIn = false;
			Call(Login(ok => loggedIn = ok), () => loggedIn, "login");
			Assert.True(Game.runtimeData.user.currentCharacter.IsUsingOutlook(403));
			Assert.True(Game.runtimeData.user.isOutlookSyncWithServer);
			// Charged its final cost in coins, with the diamonds unchanged.
			AssertAssets(coins - Game.runtimeData.outlookDb[403].finalCost, diamonds);
		}

		[Fact]
		public void AHatPreviewedSitsOnTheCharacter()
		{
			using var h = new Harness();
			StartToHome(first: CharacterId.PAGO);
			Tap(Get<Dictionary<int, OutlookIcon>>(Get<Outlook_Preview_OutlookGird>(Outlooks(OutlookPosition.ACCESSORIE), "currentOutlookGrid"), "outlookIconDict")[901]);
			Frames(30);
			// Any character object in the scene wearing accessory 901 passes.
			Assert.Contains(StartTests.All<CharacterObject>(), c => c.accessoriesDict.ContainsKey(901));
		}

		static Item_InfoPanel ItemInfo() { return Get<Item_InfoPanel>(View<Item_View>(), "infoPanel"); }

		[Fact]
		public void PowerUpInTheItemViewRaisesTheItemLevelForTheLevelsPrice()
		{
			using var h = new Harness();
			StartToHome();
			var user = Fund();
			Open(ViewIndex.ITEM);
			// Level and price are read before the tap. The upgrade price is paid in diamonds.
			int id = RSProductionData.Get().itemPresets[0].id, before = user.itemDataDict[id].level, price = user.itemDataDict[id].upgradePrice;
			int coins = user.coins, diamonds = user.diamonds;
			Tap(Get<GrowButton>(ItemInfo().mainPanel.upgradePanel, "powerUpButton"));
			PressDialog("@button.ok");
			Assert.Equal(before + 1, Game.runtimeData.user.itemDataDict[id].level);
			AssertAssets(coins, diamonds - price);
		}

		[Fact]
		public void ReforgeUnlockedInTheItemViewForItsPriceIsWornAndSwitchingBackIsKeptPendingOnLeaving()
		{
			using var h = new Harness();
			StartToHome();
			var user = Fund();
			int coins = user.coins, diamonds = user.diamonds;
			Open(ViewIndex.ITEM);
			int id = RSProductionData.Get().itemPresets[0].id;
			// Reads the panel's button list again on every call, finding the button for that
			// reforge id.
			System.Func<int, Item_InfoPanel_Reforge_Button> button = r => Get<List<Item_InfoPanel_Reforge_Button>>(ItemInfo().reforgePanel, "buttons").First(b => b.reforgeId == r);
			Tap(button(1));
			Tap(Get<GrowButton>(ItemInfo().reforgePanel.unlockPanel, "reforgeButton"));
			PressDialog("@dialog.item.reforge.unlock.action");
			PressDialog("@button.ok");
			Assert.True(Game.runtimeData.user.itemDataDict[id].IsReforgeUnlocked(1));
			Assert.Equal(1, Game.runtimeData.user.itemDataDict[id].reforge);

			// Switching back changes the item right away, but leaving through the back button
			// keeps the change pending as "id:reforge", e.g. item 12 gives "12:0".
			Tap(button(0));
			Assert.Equal(0, Game.runtimeData.user.itemDataDict[id].reforge);
			Tap(Get<Item_NavigationPanel>(View<Item_View>(), "navigationPanel").backButton);
			Assert.True(PPs.baseData.isPendingUpdate_ReforgesVal);
			Assert.Contains(id + ":0", PPs.baseData.pendingUpdate_Reforges);
			// The unlock is charged in coins only.
			AssertAssets(coins - RSProductionData.Get().itemPresets[0].reforgeSettings[0].price, diamonds);
		}

		static void FairyReady() { RunUntil(() => !View<Fairy_View>().isBusy, "the fairy view idle"); }

		[Fact]
		public void EggBoughtInTheFairyShopForItsPriceIsAddedToTheUser()
		{
			using var h = new Harness();
			StartToHome();
			var user = Fund();
			int coins = user.coins, diamonds = user.diamonds;
			Open(ViewIndex.FAIRY);
			FairyReady();
			Tap(Get<NavigationButton>(Get<Fairy_NavigationPanel>(View<Fairy_View>(), "navigationPanel"), "buyEggButton"));
			FairyReady();
			var shop = Get<Fairy_BuyEggPanel>(View<Fairy_View>(), "buyEggPanel");
			Tap(Get<Fairy_BuyEggPanelOption[]>(shop, "buyOptions")[0]);
			PressDialog("@dialog.fairy.buyEgg.action");
			PressDialog("@button.ok");
			// A fresh account has no eggs, so one purchase leaves exactly one.
			Assert.Equal(1, Game.runtimeData.user.fairyEggs);
			AssertAssets(coins - shop.presetDict[0].price, diamonds);
		}

		[Fact]
		public void TappingTheEggPlatformDrawsAFairyIntoTheUsersCollection()
		{
			using var h = new Harness();
			StartToHome();
			Fund();
			bool bought = false;
			// The egg is bought through the API so the platform has an egg to draw.
			Call(new API.User.FairyPurchase(0, false, () => bought = true), () => bought, "egg purchase");
			Open(ViewIndex.FAIRY);
			FairyReady();
			Tap(View<Fairy_View>().platformsController.presetDict[0].fairyPlatform);
			RunUntil(() => Get<Fairy_DrawResultPanel>(View<Fairy_View>(), "drawResultPanel") != null, "the draw result");
			int fairyId = RSProductionData.Get().fairyPresets[0].fairyId;
			Assert.Equal(0, Game.runtimeData.user.fairyEggs);
			// The draw spends the only egg and adds one of the first preset's fairy.
			Assert.Equal(1, Game.runtimeData.user.fairyDict[fairyId]);
		}

		[Fact]
		public void FairyPickedInTheLobbyIsTheCompanion()
		{
			using var h = new Harness();
			StartToHome();
			Fund();
			bool bought = false, drawn = false;
			Call(new API.User.FairyPurchase(0, false, () => bought = true), () => bought, "egg purchase");
			// Egg and draw go through the API, so the lobby's list must already offer the fairy.
			Call(new API.User.FairyDraw(0, (id, n) => drawn = true), () => drawn, "draw");
			int fairyId = RSProductionData.Get().fairyPresets[0].fairyId;
			Open(ViewIndex.LOBBY);
			var fairies = Get<Lobby_FairyrSelectionPanel>(Get<Lobby_RightPanel>(View<Lobby_View>(), "rightPanel"), "fairySelection");
			var row = Get<List<Lobby_FairyOption_ListData>>(fairies, "listDatas").First(d => d.fairyId == fairyId);
			// The row is read first, but it is only tapped once the lobby is idle.
			RunUntil(() => !Get<bool>(View<Lobby_View>(), "isBusy"), "lobby ready");
			Tap(row.listObject);
			Assert.Equal(fairyId, Game.runtimeData.user.currentFairyId);
		}

		static BuyAssetController BuyAsset()
		{
			// Reads the private static instance by reflection. It is null until the coin shop has
			// been opened.
			return (BuyAssetController)typeof(BuyAssetController).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		}

		/// <summary>HOME's coin button, then the first coin pack's tile.</summary>
		static Data.CoinProduct TapFirstCoinPack()
		{
			var home = View<Home_View>();
			RunUntil(() => !Get<bool>(home, "isBusy"), "home ready");
			Tap(Get<Home_HeaderPanel>(home, "headerPanel").buyCoinButton);
			// Waits for the controller, its shop panel and an idle state, each of which may still
			// be missing.
			RunUntil(() => BuyAsset() != null && Get<ShopPanel>(BuyAsset(), "shopPanel") != null && !Get<bool>(BuyAsset(), "isBusy"), "the coin shop");
			var panel = Get<ShopPanel>(BuyAsset(), "shopPanel");
			System.Func<List<ShopProductItem_ListData>> tiles = () => Get<List<ShopProductItem_ListData>>(panel, "listDatas");
			// A null list makes the comparison false, so the wait goes on until a tile exists.
			RunUntil(() => tiles()?.Count > 0, "the coin packs listed");
			Tap(tiles()[0].listObject);
			// Returns the product of the tile that was tapped, for the price checks.
			return tiles()[0].coinProduct;
		}

		[Fact]
		public void CoinPackBoughtWithDiamondsMovesDiamondsToCoins()
		{
			using var h = new Harness();
			StartToHome();
			int gained = 0;
			// A fresh token each run buys the diamonds. The wait ends once a positive amount is
			// credited.
			Call(new API.Purchase.DiamondAndroid("diamonds_7", "token-" + System.Guid.NewGuid(), n => gained = n, null, null), () => gained > 0, "diamonds for the test");
			int coins = Game.runtimeData.user.coins, diamonds = Game.runtimeData.user.diamonds;
			var pack = TapFirstCoinPack();
			PressDialog("@shop.dialog.buy.action");
			PressDialog("@button.ok");
			Assert.Equal(coins + pack.coins, Game.runtimeData.user.coins);
			Assert.Equal(diamonds - pack.diamondPrice.diamond, Game.runtimeData.user.diamonds);
		}

		[Fact]
		public void CoinPackWithTooFewDiamondsOffersTheDiamondShop()
		{
			using var h = new Harness();
			var user = StartToHome();
			int coins = user.coins;
			// A fresh account has no diamonds, so no coin pack can be paid for.
			Assert.Equal(0, user.diamonds);
			var pack = TapFirstCoinPack();
			RunUntil(() => Dialog() != null, "a dialog");
			Assert.Equal("@error.diamond.insufficient.title", Dialog().dialogSetting.title);
			// The message key carries the missing amount as "#@diamondNeed#value#", e.g.
			// "…message#@diamondNeed#30#".
			Assert.Equal("@error.diamond.insufficient.message#@diamondNeed#" + pack.diamondPrice.diamondString + "#", Dialog().dialogSetting.subTitle);
			// Gives a refused purchase time to show up before checking that the coins stay
			// unchanged.
			Frames(30);
			Assert.Equal(coins, Game.runtimeData.user.coins);
		}
	}
}
