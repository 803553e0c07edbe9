using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MelriRia;
using Start;
using UnityEngine;
using Xunit;

namespace Tests {

	/// <summary>
	/// The coin store, billing and offers from the start, with the game server stand-in. Billing answers unpaid: only a
	/// test's own Unibiller.CompletePendingPurchaseForTest call completes a purchase.
	/// </summary>
	public class StoreTests : GameTest {
		GameServer.Server server;

		public StoreTests() {
			foreach (string id in new[] { "coins_pack_1", "coins_pack_2", "coins_pack_3" }) Unibiller.catalogue.Add(new PurchasableItem(id, id));
		}

		public override void Dispose() {
			Unibiller.catalogue.Clear();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
			server.Stop();
			base.Dispose();
		}

		/// <summary>Boots the game with the server on its shipped data, its promotions.json replaced when given.</summary>
		void Open(string promotions = null) {
			string data = Path.Combine(prefsDir, "server");
			Directory.CreateDirectory(Path.Combine(data, "files"));
			string shipped = Path.Combine(AppContext.BaseDirectory, "Data");
			foreach (string file in new[] { "promo.json", "files/no-coins-offer.png" }) File.Copy(Path.Combine(shipped, file), Path.Combine(data, file));
			File.WriteAllText(Path.Combine(data, "promotions.json"), promotions ?? File.ReadAllText(Path.Combine(shipped, "promotions.json")));
			server = GameServer.Server.Start(0, data);
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.url);
			Host.Boot("Boot");
			LobbyTests.Enter("FruitLines");
		}

		static string Offer(string type) {
			return "{\"promotions\": {\"enter_machine\": {\"type\": \"" + type + "\", \"image\": \"no-coins-offer.png\", " +
				"\"pack\": {\"id\": \"coins_pack_3\", \"usd\": 9.99, \"coins\": 150000, \"total_coins\": 30000}}}}";
		}

		static long Balance { get { return AppEnvironment.instance.player.getBalance(); } }

		static bool Shown(string name) { return Host.Buttons().Any(b => b.Contains(name)); }

		/// <summary>The billing service's answer: unpaid, shown as the game's purchase alert, which the player closes.</summary>
		static void SeeThePurchaseFail() {
			Assert.Equal(LocalizationManager.sharedManager.GetTextValue("ERROR_MSG_2"), Host.Text("Dialog(Clone)/Message"));
			Host.Tap("Dialog(Clone)/Button1");
		}

		/// <summary>The last purchase reported, and the server's validation request for it.</summary>
		void AssertReported(string pack, string source, string receipt) {
			var report = AnalyticsManager.sharedManager().events.Last(e => e.Key == Reporter.PURCHASE_EVENT).Value;
			Assert.Equal(new[] { pack, source }, new[] { report["pack"], report["source"] });
			var validation = server.requests.Last(r => r.endpoint == "validate-purchase");
			Assert.Equal(new[] { pack, receipt }, new[] { validation.Field("package"), validation.Field("receipt") });
		}

		[Fact]
		public void TheCoinStoreOpensFromTheMachineWithThePacksOnSale() {
			Open();
			Host.Tap("StoreButton");
			Assert.Equal(new[] { "20,000", "66,000", "180,000" }, new[] { 1, 2, 3 }.Select(i => Host.Text("Packs/Pack" + i + "/CoinsLabel")));
			Assert.Equal("$4.99", Host.Text("Packs/Pack2/PriceLabel"));
			Assert.Null(Host.Text("Packs/Pack4/PriceLabel"));
			Host.Tap("CoinStore(Clone)/CloseButton");
			Host.Wait(0.1f);
			Assert.False(Shown("CoinStore"));
			Assert.False(CoinStoreManager.instance.isCoinStoreOpen);
		}

		[Fact]
		public void ABoughtPackIsUnpaidTheFailureShowsAndTheBalanceStays() {
			Open();
			long before = Balance;
			Host.Tap("StoreButton");
			Host.Tap("Packs/Pack2/BuyButton");
			SeeThePurchaseFail();
			Host.Wait(1f);
			Assert.Equal(before, Balance);
			Assert.True(Shown("Packs/Pack2/BuyButton"));
			Assert.DoesNotContain(server.requests, r => r.endpoint == "validate-purchase");
		}

		[Fact]
		public void APurchaseTheTestCompletesIsCreditedReportedAndValidated() {
			Open();
			long before = Balance;
			Host.Tap("StoreButton");
			Host.Tap("Packs/Pack2/BuyButton");
			SeeThePurchaseFail();
			Unibiller.CompletePendingPurchaseForTest("receipt-7");
			Host.Wait(2f);
			Assert.Equal(before + 66000, Balance);
			Assert.Equal("116,000", Host.Text("BalanceLabel"));
			AssertReported("coins_pack_2", "COIN_STORE", "receipt-7");
		}

		[Fact]
		public void TheServersSlidingOfferShowsBesideTheReelsAndIsBoughtTheSameWay() {
			Open(Offer("sliding_offer"));
			Assert.Equal("180,000", Host.Text("Panel/CoinsLabel"));
			Host.Tap("Panel/BuyButton");
			SeeThePurchaseFail();
			Unibiller.CompletePendingPurchaseForTest("receipt-8");
			Host.Wait(0.1f);
			Assert.Equal(50000 + 180000, Balance);
			Assert.False(Shown("Panel/BuyButton"));
			AssertReported("coins_pack_3", CoinStoreManager.SLIDING_OFFER_SOURCE, "receipt-8");
		}

		[Fact]
		public void TheServersSinglePackOfferShowsAsAPopupAndIsBoughtTheSameWay() {
			Open(Offer("single_pack"));
			Assert.Equal("$9.99", Host.Text("SinglePackDealPromotion(Clone)/Offer/PriceLabel"));
			Host.Tap("Offer/BuyButton");
			SeeThePurchaseFail();
			Unibiller.CompletePendingPurchaseForTest("receipt-9");
			Host.Wait(0.1f);
			Assert.Equal(50000 + 180000, Balance);
			Assert.False(Shown("SinglePackDealPromotion"));
			AssertReported("coins_pack_3", CoinStoreManager.SINGLE_PACK_SOURCE, "receipt-9");
		}

		[Fact]
		public void AnOfferOfAProductTheStoreDoesNotSellIsNotShown() {
			Open(Offer("sliding_offer").Replace("coins_pack_3", "coins_pack_4"));
			Assert.Null(Host.Text("Panel/CoinsLabel"));
			Assert.Contains(server.requests, r => r.endpoint == "get-promotion" && r.Field("placement") == AdManager.ENTER_MACHINE_SLIDER_PLACEMENT);
		}

		[Fact]
		public void ThePackOfTheNoCoinsOfferIsCreditedWhenTheTestCompletesIt() {
			Open();
			Player player = AppEnvironment.instance.player;
			player.addBalance(-player.getBalance());
			Host.Tap("SpinButton");
			Host.Tap("Offers/Pack2/BuyButton");
			SeeThePurchaseFail();
			Unibiller.CompletePendingPurchaseForTest("receipt-10");
			Host.Wait(0.1f);
			Assert.Equal(100000, Balance);
			Assert.False(Shown("DynamicNoMoreCoins"));
			AssertReported("coins_pack_2", CoinStoreManager.DYNAMIC_NO_MORE_COINS_SOURCE, "receipt-10");
		}

		[Fact]
		public void RestoringPurchasesFromTheSettingsGivesNothingBack() {
			Open();
			var restored = new List<bool>();
			Action<bool> onRestored = ok => restored.Add(ok);
			Unibiller.onTransactionsRestored += onRestored;
			try {
				Host.Tap("SettingsButton");
				Host.Tap("RestoreButton");
			} finally {
				Unibiller.onTransactionsRestored -= onRestored;
			}
			Assert.Equal(new[] { true }, restored);
			Assert.Equal(50000, Balance);
		}

		[Fact]
		public void TheInPlayAdOfThePromotionDataIsShownOnTheMoreGamesWall() {
			Open();
			GameConfig.data.HAS_LOBBY = false; // the machine's more-games button leads to the lobby when there is one
			Host.Tap("MoreGamesButton");
			Assert.Equal(new[] { "Game One", "Game Two", "In-Play Game" }, new[] { 1, 2, 3 }.Select(i => Host.Text("Games/Game" + i + "/NameLabel")));
			Assert.Contains("In-Play Game", AdNetworks.inPlayShown);
			Host.Tap("Games/Game3");
			Assert.Contains("In-Play Game", AdNetworks.inPlayClicked);
		}
	}
}
