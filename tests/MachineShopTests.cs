/*
 * Drives a machine from the lobby through Host taps and waits, then checks shown texts, the
 * isMuted setting, the analytics reports and the playing audio sources. Sell swaps the catalogue's
 * items for the given product ids and keeps the first list it saw in shipped. Dispose puts that
 * list back before the base cleanup runs. The first test calls Sell before Play, then again with
 * two packs.
 */
namespace Tests {

	/// <summary>The machine's shop jobs as a player meets them from the start: no coins left, the settings and the pay table.</summary>
	public class MachineShopTests : GameTest {
		/// <summary>
		/// Null until the first Sell; while it stays null, Dispose leaves the catalogue as it is.
		/// </summary>
		List<PurchasableItem> shipped;

		/// <summary>Only these products on sale; the billing stand-in's shipped list is put back after the test.</summary>
		void Sell(params string[] ids) {
			BillingManager.sharedManager(); // its start loads the shipped list
			// The ?? keeps only the first snapshot, so a second Sell in the same test does not
			// save the test's own products over the original list.
			shipped = shipped ?? new List<PurchasableItem>(Unibiller.catalogue);
			Unibiller.catalogue.Clear();
			foreach (string id in ids) Unibiller.catalogue.Add(new PurchasableItem(id, id));
		}

		public override void Dispose() {
			if (shipped != null) {
				// Clearing first means no test product stays beside the restored items.
				Unibiller.catalogue.Clear();
				Unibiller.catalogue.AddRange(shipped);
			}
			base.Dispose();
		}

		[Fact]
		public void WithNoCoinsAnAlertSaysSoWhenNothingIsOnSaleAndElseTheCoinStoreOpens() {
			// With an empty catalogue, a spin with no coins shows the alert and not the coin
			// store.
			Sell();
			Play("FruitLines");
			SpinWithNoCoins();
			Assert.Equal("Purchase", Host.Text("Dialog(Clone)/Title"));
			Assert.Equal(Machine.NO_MORE_COINS_TEXT, Host.Text("Dialog(Clone)/Message"));
			Assert.False(Shown("CoinStore"));
			Host.Tap("Dialog(Clone)/Button1");
			Host.Wait(0.1f);
			Assert.False(Shown("Dialog"));
			Assert.Equal(0, Balance());
			// Two packs go on sale mid-test, so the store shows two packs and its third slot has
			// no price label.
			Sell("coins_pack_1", "coins_pack_3");
			Host.Tap("SpinButton");
			Assert.Equal("20,000", Host.Text("Packs/Pack1/CoinsLabel"));
			Assert.Equal("$9.99", Host.Text("Packs/Pack2/PriceLabel"));
			Assert.Null(Host.Text("Packs/Pack3/PriceLabel"));
			Assert.False(Shown("Dialog"));
		}

		[Fact]
		public void TheSettingsShowTheDeviceAndMuteTheGameAndThePayTableOpensAndCloses() {
			Play("FruitLines");
			Host.Tap("SettingsButton");
			Assert.Equal(AppEnvironment.instance.player.getDeviceId(), Host.Text("Settings(Clone)/DeviceId"));
			Assert.False(SettingsData.isMuted);
			Host.Tap("SoundToggle");
			Assert.True(SettingsData.isMuted);
			Host.Tap("Settings(Clone)/CloseButton");
			Host.Wait(0.1f);
			Assert.False(Shown("SoundToggle"));
			Assert.Contains(Reported(), e => e.Key == AnalyticsManager.SETTINGS_OPENED);
			Host.Tap("PayTableButton");
			Assert.True(Shown("PayTable(Clone)/CloseButton"));
			Host.Tap("PayTable(Clone)/CloseButton");
			Host.Wait(0.1f);
			Assert.False(Shown("PayTable(Clone)"));
			Host.Tap("SpinButton");
			// The spin sound still plays on its source, only muted, because the toggle set isMuted
			// earlier.
			Assert.Contains(SoundManager.sharedManager().GetComponents<AudioSource>(), s => s.isPlaying && s.mute && s.clip.name == "ReelsSpinning");
		}
	}
}
