using System;
using System.IO;
using System.Linq;
using MelriRia;
using Start;
using UnityEngine;
using Xunit;

namespace Tests {

	/// <summary>The machine's shop jobs as a player meets them from the start: no coins left, the settings and the pay table.</summary>
	public class MachineShopTests : GameTest {
		GameServer.Server server;

		/// <summary>The products of the billing stand-in, as the host lists them for the store (only these: earlier boots filled it).</summary>
		static void Sell(params string[] ids) {
			Unibiller.catalogue.Clear();
			foreach (string id in ids) Unibiller.catalogue.Add(new PurchasableItem(id, id));
		}

		/// <summary>Boots the game, with the game server stand-in on its shipped data or without a server.</summary>
		void Open(bool withServer) {
			if (withServer) {
				server = GameServer.Server.Start(0, Path.Combine(AppContext.BaseDirectory, "Data"));
				Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.url);
			}
			Host.Boot("Boot");
			LobbyTests.Enter("FruitLines");
		}

		public override void Dispose() {
			Unibiller.catalogue.Clear();
			if (server != null) {
				Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
				server.Stop();
			}
			base.Dispose();
		}

		static void SpinWithNoCoins() {
			Player player = AppEnvironment.instance.player;
			player.addBalance(-player.getBalance());
			Host.Tap("SpinButton");
		}

		static bool Shown(string name) { return Host.Buttons().Any(b => b.Contains(name)); }

		[Fact]
		public void WithNoCoinsAndNothingToSellAnAlertSaysSo() {
			Open(false);
			SpinWithNoCoins();
			Assert.Equal("Purchase", Host.Text("Dialog(Clone)/Title"));
			Assert.Equal(Machine.NO_MORE_COINS_TEXT, Host.Text("Dialog(Clone)/Message"));
			Assert.False(Shown("CoinStore"));
			Host.Tap("Dialog(Clone)/Button1");
			Host.Wait(0.1f);
			Assert.False(Shown("Dialog"));
			Assert.Equal(0, AppEnvironment.instance.player.getBalance());
		}

		[Fact]
		public void WithNoCoinsTheCoinStoreOpensWithItsPacks() {
			Sell("coins_pack_1", "coins_pack_3");
			Open(false);
			SpinWithNoCoins();
			Assert.Equal("20,000", Host.Text("Packs/Pack1/CoinsLabel"));
			Assert.Equal("$9.99", Host.Text("Packs/Pack2/PriceLabel"));
			Assert.Null(Host.Text("Packs/Pack3/PriceLabel"));
			Assert.False(Shown("Dialog"));
		}

		[Fact]
		public void WithNoCoinsTheServersOfferComesFirstAndLeadsOnToTheStore() {
			Sell("coins_pack_1", "coins_pack_2", "coins_pack_3");
			Open(true);
			SpinWithNoCoins();
			Assert.Equal("30,000", Host.Text("Offers/Pack1/CoinsLabel"));
			Assert.Equal("$4.99", Host.Text("Offers/Pack2/PriceLabel"));
			Assert.Null(Host.Text("Packs/Pack1/CoinsLabel"));
			Host.Tap("DynamicNoMoreCoins(Clone)/StoreButton");
			Host.Wait(0.1f);
			Assert.Null(Host.Text("Offers/Pack1/CoinsLabel"));
			Assert.Equal("$9.99", Host.Text("Packs/Pack3/PriceLabel"));
		}

		[Fact]
		public void TheSettingsShowTheDeviceAndTheSoundSwitchMutesTheGame() {
			Open(false);
			Host.Tap("SettingsButton");
			Assert.Equal(AppEnvironment.instance.player.getDeviceId(), Host.Text("Settings(Clone)/DeviceId"));
			Assert.False(SettingsData.isMuted);
			Host.Tap("SoundToggle");
			Assert.True(SettingsData.isMuted);
			Host.Tap("Settings(Clone)/CloseButton");
			Host.Wait(0.1f);
			Assert.False(Shown("SoundToggle"));
			Assert.Contains(AnalyticsManager.sharedManager().events, e => e.Key == AnalyticsManager.SETTINGS_OPENED);
			Host.Tap("SpinButton");
			AudioSource spinLoop = SoundManager.sharedManager().spinLoop;
			Assert.True(spinLoop.isPlaying && spinLoop.mute);
		}

		[Fact]
		public void ThePayTableOpensAndCloses() {
			Open(false);
			Host.Tap("PayTableButton");
			Assert.True(Shown("PayTable(Clone)/CloseButton"));
			Host.Tap("PayTable(Clone)/CloseButton");
			Host.Wait(0.1f);
			Assert.False(Shown("PayTable(Clone)"));
		}
	}
}
