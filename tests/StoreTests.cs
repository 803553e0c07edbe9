namespace Tests {

	/// <summary>
	/// The coin store, billing and offers from the start, with the game server stand-in. Billing answers unpaid: only a
	/// test's own Unibiller.CompletePendingPurchaseForTest call completes a purchase.
	/// </summary>
	public class StoreTests : GameTest {
		/// <summary>Boots the game with the server on its shipped data, its promotions.json replaced when given.</summary>
		void Open(string promotions = null) {
			string data = ServerData("promo.json", "files/no-coins-offer.png", "promotions.json");
			if (promotions != null) File.WriteAllText(Path.Combine(data, "promotions.json"), promotions);
			Serve(data);
			Play("FruitLines");
		}

		static string Offer(string type) {
			return "{\"promotions\": {\"enter_machine\": {\"type\": \"" + type + "\", \"image\": \"no-coins-offer.png\", " +
				"\"pack\": {\"id\": \"coins_pack_3\", \"usd\": 9.99, \"coins\": 150000, \"total_coins\": 30000}}}}";
		}

		/// <summary>The billing service's answer: unpaid, shown as the game's purchase alert, which the player closes.</summary>
		static void SeeThePurchaseFail() {
			Assert.Equal(LocalizationManager.sharedManager.GetTextValue("ERROR_MSG_2"), Host.Text("Dialog(Clone)/Message"));
			Host.Tap("Dialog(Clone)/Button1");
		}

		/// <summary>The last purchase reported, and the server's validation request for it.</summary>
		void AssertReported(string pack, string source, string receipt) {
			var report = Reported().Last(e => e.Key == Reporter.PURCHASE_EVENT).Value;
			Assert.Equal(new[] { pack, source }, new[] { report["pack"], report["source"] });
			var validation = server.requests.Last(r => r.endpoint == "validate-purchase");
			Assert.Equal(new[] { pack, receipt }, new[] { validation.Field("package"), validation.Field("receipt") });
		}

		/// <summary>Billing answers unpaid and the balance stays, until the test completes the purchase.</summary>
		[Fact]
		public void TheCoinStoreOpensFromTheMachineWithItsPacksAndAPackBoughtIsCreditedOnlyWhenPaid() {
			Open();
			long before = Balance();
			Host.Tap("StoreButton");
			Assert.Equal(new[] { "20,000", "66,000", "180,000", "500,000" }, new[] { 1, 2, 3, 4 }.Select(i => Host.Text("Packs/Pack" + i + "/CoinsLabel")));
			Assert.Equal("$4.99", Host.Text("Packs/Pack2/PriceLabel"));
			Host.Tap("Packs/Pack2/BuyButton");
			SeeThePurchaseFail();
			Host.Wait(1f);
			Assert.Equal(before, Balance());
			Assert.True(Shown("Packs/Pack2/BuyButton"));
			Assert.DoesNotContain(server.requests, r => r.endpoint == "validate-purchase");
			Unibiller.CompletePendingPurchaseForTest("receipt-7");
			Host.Wait(2f);
			Assert.Equal(before + 66000, Balance());
			Assert.Equal("116,000", Host.Text("BalanceLabel"));
			AssertReported("coins_pack_2", "COIN_STORE", "receipt-7");
			Host.Tap("CoinStore(Clone)/CloseButton");
			Host.Wait(0.1f);
			Assert.False(Shown("CoinStore"));
			Assert.False(CoinStoreManager.instance.isCoinStoreOpen);
		}

		[Fact]
		public void TheServersSlidingOfferShowsBesideTheReelsAndIsBoughtTheSameWay() {
			Open(Offer("sliding_offer"));
			Assert.Equal("180,000", Host.Text("Panel/CoinsLabel"));
			Host.Tap("Panel/BuyButton");
			SeeThePurchaseFail();
			Unibiller.CompletePendingPurchaseForTest("receipt-8");
			Host.Wait(0.1f);
			Assert.Equal(50000 + 180000, Balance());
			Assert.False(Shown("Panel/BuyButton"));
			AssertReported("coins_pack_3", CoinStoreManager.SLIDING_OFFER_SOURCE, "receipt-8");
		}

		[Fact]
		public void TheServersSinglePackOfferShowsAsAPopupThatCloses() {
			Open(Offer("single_pack"));
			Assert.Equal("$9.99", Host.Text("SinglePackDealPromotion(Clone)/Offer/PriceLabel"));
			Host.Tap("SinglePackDealPromotion(Clone)/CloseButton");
			Host.Wait(0.1f);
			Assert.False(Shown("SinglePackDealPromotion"));
		}

		[Fact]
		public void AnOfferOfAProductTheStoreDoesNotSellIsNotShown() {
			Open(Offer("sliding_offer").Replace("coins_pack_3", "coins_pack_9"));
			Assert.Null(Host.Text("Panel/CoinsLabel"));
			Assert.Contains(server.requests, r => r.endpoint == "get-promotion" && r.Field("placement") == AdManager.ENTER_MACHINE_SLIDER_PLACEMENT);
			// Nor is an offer read from an earlier reply kept for a reply without one; the caller hears each has none.
			var offer = new SlidingOfferDealData();
			int failures = 0;
			string reply = "{\"success\": true, \"promo_img\": \"" + server.url + "/files/no-coins-offer.png\", " +
				"\"data\": {\"id\": \"coins_pack_3\", \"usd\": 9.99, \"coins\": 150000, \"total_coins\": 30000}}";
			foreach (string next in new[] { reply, "{\"success\": true}", "{\"success\": false}" })
				offer.loadData(new JSONObject(next), AdManager.ENTER_MACHINE_SLIDER_PLACEMENT, null, () => failures++);
			Assert.False(offer.isReadyToDisplay);
			Assert.Equal(2, failures);
		}

		/// <summary>With no coins left, the server's offer comes first; it leads on to the store, and its packs are bought
		/// the same way.</summary>
		[Fact]
		public void TheNoCoinsOfferLeadsOnToTheStoreAndItsPackIsCreditedWhenTheTestCompletesIt() {
			Open();
			SpinWithNoCoins();
			Assert.Equal("30,000", Host.Text("Offers/Pack1/CoinsLabel"));
			Assert.Equal("$4.99", Host.Text("Offers/Pack2/PriceLabel"));
			Assert.Null(Host.Text("Packs/Pack1/CoinsLabel"));
			Host.Tap("DynamicNoMoreCoins(Clone)/StoreButton");
			Host.Wait(0.1f);
			Assert.Null(Host.Text("Offers/Pack1/CoinsLabel"));
			Assert.Equal("$9.99", Host.Text("Packs/Pack3/PriceLabel"));
			Host.Tap("CoinStore(Clone)/CloseButton");
			Host.Tap("SpinButton");
			Host.Tap("Offers/Pack2/BuyButton");
			SeeThePurchaseFail();
			Unibiller.CompletePendingPurchaseForTest("receipt-10");
			Host.Wait(0.1f);
			Assert.Equal(100000, Balance());
			Assert.False(Shown("DynamicNoMoreCoins"));
			AssertReported("coins_pack_2", CoinStoreManager.DYNAMIC_NO_MORE_COINS_SOURCE, "receipt-10");
		}

		/// <summary>The app's start wakes billing, so a restore from the lobby's settings reaches it.</summary>
		[Fact]
		public void ARestoreFromTheLobbysSettingsIsHeard() {
			Host.Boot("Boot");
			Host.Wait(0.5f);
			Host.Tap("SettingsButton");
			Host.Tap("RestoreButton");
			Assert.Contains("log: Transaction Restored", UnityEngine.Debug.log);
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
