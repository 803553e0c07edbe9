/*
 * Checks that a Player's saved fields come back in a new Player after EngineLoop.Reset, and that a
 * value stored under the bare key is moved under the key with the app ID appended.
 */
namespace Tests {

	public class PlayerTests : GameTest {
		[Fact]
		public void TheProfileIsSavedAndLoadedAgain() {
			var player = new Player();
			Assert.Equal(GameConfig.data.STARTING_BALANCE, player.getBalance());
			player.addBalance(-1500);
			player.addScore(320);
			player.setLastBetIndex(3);
			player.setFacebookID("fb-7");
			player.increaseEventCounter();
			string device = player.getDeviceId();
			EngineLoop.Reset();
			var loaded = new Player();
			// 48500 is the starting balance less the 1500 taken off, so the start is 50000.
			Assert.Equal(48500, loaded.getBalance());
			Assert.Equal(320, loaded.getScore());
			Assert.Equal(3, loaded.getLastBetIndex());
			Assert.Equal("fb-7", loaded.getFacebookID());
			Assert.Equal(1, loaded.getEventCounter());
			Assert.Equal(device, loaded.getDeviceId());
			// Taking off more than the balance leaves it at zero.
			loaded.addBalance(-100000);
			Assert.Equal(0, loaded.getBalance());
		}

		[Fact]
		public void ValuesStoredWithoutTheAppSuffixAreMovedUnderIt() {
			PlayerPrefs.SetString(GameData.BALANCE_ENTRY_TAG, "1234");
			Assert.Equal(1234, new Player().getBalance());
			Assert.False(PlayerPrefs.HasKey(GameData.BALANCE_ENTRY_TAG));
			Assert.True(PlayerPrefs.HasKey(GameData.BALANCE_ENTRY_TAG + GameConfig.data.APP_ID));
		}
	}
}
