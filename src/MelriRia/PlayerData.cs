/*
 * Persists player state through PlayerPreferencesWriter. FacebookData holds the Facebook id and
 * connection flag under prefixed keys and writes each change immediately. GameData holds balance,
 * score, level, jackpot, bet index, collect date, device id, version and flags. Its load reads
 * only keys that exist, and its save writes most fields together. Player owns one of each and
 * loads both on construction. Its mutators save right after each change, and onBalanceChanged is
 * raised after balance updates.
 */
using System;

namespace MelriRia {
	/// <summary>
	/// Represents the fb data of the player
	/// </summary>
	public class FacebookData {

		/// <summary>
		/// Default id, kept until a setter or Load replaces it.
		/// </summary>
		public static readonly string NOT_CONNECTED_STRING = "not_connected";

		/// <summary>
		/// Combined with a tag by getEntryKey, giving keys such as fb_data_fbid and
		/// fb_data_did_connect.
		/// </summary>
		public static readonly string FACEBOOK_DATA_PREFIX = @"fb_data_";
		public const string FACEBOOK_ID_ENTRY_TAG = "fbid";
		public const string FACEBOOK_DID_CONNECT_ENTRY_TAG = "did_connect";

		private string _fbid;
		private bool _didConnect;

		public FacebookData()
		{
			// Defaults for a first run. Load overwrites only values whose keys are already stored.
			_fbid = NOT_CONNECTED_STRING;
			_didConnect = false;
		} 

		public string fbid {
			get {
				return _fbid;
			}
			// Writes and saves on every assignment, even when the value is unchanged.
			set {
				this._fbid = value;
				PlayerPreferencesWriter.SetString(getEntryKey(FacebookData.FACEBOOK_ID_ENTRY_TAG), this._fbid);
				PlayerPreferencesWriter.Save();
			}
		}

		public bool didConnectToFB {
			get {
				return this._didConnect;
			}
			set {
				this._didConnect = value;
				// Stored as 1 or 0. Load treats any non-zero int as true.
				PlayerPreferencesWriter.SetInt(getEntryKey(FacebookData.FACEBOOK_DID_CONNECT_ENTRY_TAG), this._didConnect? 1 : 0);
				PlayerPreferencesWriter.Save();
			}
		}

		/// <summary>
		/// Missing keys leave the current field values in place, so the constructor defaults
		/// survive a first run.
		/// </summary>
		public void Load() {
			if(PlayerPreferencesWriter.HasKey(getEntryKey(FacebookData.FACEBOOK_ID_ENTRY_TAG))) {
				this._fbid = PlayerPreferencesWriter.GetString(getEntryKey(FacebookData.FACEBOOK_ID_ENTRY_TAG));
			}
			if(PlayerPreferencesWriter.HasKey(getEntryKey(FacebookData.FACEBOOK_DID_CONNECT_ENTRY_TAG))) {
				this._didConnect = PlayerPreferencesWriter.GetInt(getEntryKey(FacebookData.FACEBOOK_DID_CONNECT_ENTRY_TAG)) != 0;
			}
		}

		private string getEntryKey(string key) {
			return string.Format("{0}{1}", FACEBOOK_DATA_PREFIX, key);
		}
	}

	/// <summary>
	/// Plain field holder for game progress. Player mutates the fields, then calls save. load pulls
	/// stored values back in and fills in some missing keys.
	/// </summary>
	public class GameData {

		public const long INITIAL_DEFAULT_JACKPOT = 1000000;

		public static readonly int INITIAL_LEVEL = 1;

		/// <summary>
		/// Has no initialiser, so it is 0.
		/// </summary>
		public static readonly int INITIAL_SCORE;
		
		public static readonly string BALANCE_ENTRY_TAG = "Balance";
		public static readonly string SCORE_ENTRY_TAG = "Score";
		public static readonly string LEVEL_ENTRY_TAG = "Level";
		public static readonly string LAST_BET_ENTRY_TAG = "Last_Bet";
		/// <summary>
		/// load reads this key and Player.hasJackpotSet checks it, but save does not write it. None
		/// of the three tier tags below are read or written in this file.
		/// </summary>
		public static readonly string JACKPOT_ENTRY_TAG = "Jackpot";
		public static readonly string BRONZE_JACKPOT_ENTRY_TAG = "BronzeJackpot";
		public static readonly string SILVER_JACKPOT_ENTRY_TAG = "SilverJackpot";
		public static readonly string GOLD_JACKPOT_ENTRY_TAG = "GoldJackpot";

		public static readonly string NEXT_COLLECT_ENTRY_TAG = "NextCollect";
		public static readonly string DEVICE_ID_ENTRY_TAG = "DeviceId";
		public static readonly string SEEN_BONUS_ENTRY_TAG = "hasSeenBonus";
		public static readonly string EVENT_COUNTER_ENTRY_TAG = "eventCounter";
		public static readonly string LAST_PLAYED_APP_VERSION = "lastPlayedAppVersion";
		public static readonly string LAST_NOTIFICATION_STATE_TAG = "lastNotificationState";

		/// <summary>
		/// Private so every write passes through the clamping setter. The other fields are written
		/// directly.
		/// </summary>
		private long _balance;
		public long score;
		public int level = INITIAL_LEVEL;
		public long jackpot = INITIAL_DEFAULT_JACKPOT;
		public int lastBet;
		/// <summary>
		/// Until load finds a stored date, this is the moment the object was created.
		/// </summary>
		public DateTime nextCollectDate = DateTime.Now;
		public string deviceId;
		public bool hasSeenBonus;
		public long eventsCounter;
		/// <summary>
		/// Holds the literal tag text only until load, which always assigns it, either from storage
		/// or from the current APP_VERSION.
		/// </summary>
		public string lastPlayedAppVersion = "LAST_PLAYED_APP_VERSION";
		public bool isNotificationOn = true;

		public GameData () {
			// Load replaces this starting balance when a stored balance exists.
			this._balance = GameConfig.data.STARTING_BALANCE;
		}

		public long balance {
			get {
				return this._balance;
			}
			set 
			{
				this._balance = value;

				// Negative results clamp to 0. A balance of 30 plus a change of -50 stores 0.
				if (this._balance < 0)
					this._balance = 0;
			}
		}

		/// <summary>
		/// Writes every field except jackpot, then flushes with one Save. The version key receives
		/// GameConfig's current APP_VERSION rather than lastPlayedAppVersion. Any save therefore
		/// records the running version in storage, while the in-memory field keeps its old value
		/// until the next load.
		/// </summary>
		public void save () {
			PlayerPreferencesWriter.SetLong(GameData.BALANCE_ENTRY_TAG, this.balance);
			PlayerPreferencesWriter.SetLong(GameData.SCORE_ENTRY_TAG, this.score);
			PlayerPreferencesWriter.SetInt(GameData.LEVEL_ENTRY_TAG, this.level);
			// Stored as the decimal string of DateTime.ToBinary, which keeps the DateTime kind.
			// load reverses it with Convert.ToInt64 and FromBinary.
			PlayerPreferencesWriter.SetString(GameData.NEXT_COLLECT_ENTRY_TAG, this.nextCollectDate.ToBinary().ToString());
			PlayerPreferencesWriter.SetString(GameData.DEVICE_ID_ENTRY_TAG, this.deviceId);
			PlayerPreferencesWriter.SetInt(GameData.SEEN_BONUS_ENTRY_TAG, this.hasSeenBonus ? 1 : 0);
			PlayerPreferencesWriter.SetInt(GameData.LAST_BET_ENTRY_TAG, this.lastBet);
			PlayerPreferencesWriter.SetLong(GameData.EVENT_COUNTER_ENTRY_TAG, this.eventsCounter);
			PlayerPreferencesWriter.SetString(GameData.LAST_PLAYED_APP_VERSION, GameConfig.data.APP_VERSION);
			PlayerPreferencesWriter.SetBool(GameData.LAST_NOTIFICATION_STATE_TAG, this.isNotificationOn);
			PlayerPreferencesWriter.Save();
		}

		public bool hasKey(string key) {
			return PlayerPreferencesWriter.HasKey(key);
		}

		/// <summary>
		/// Reads only keys that are present. For event counter, device id, last version and
		/// notification state, a missing key is written with the current value, so later loads find
		/// it.
		/// </summary>
		public void load () {
			if(PlayerPreferencesWriter.HasKey(GameData.BALANCE_ENTRY_TAG)) {
				// Assigned through balance, so a stored negative value is clamped to 0.
				this.balance = PlayerPreferencesWriter.GetLong(GameData.BALANCE_ENTRY_TAG);
			}

			if(PlayerPreferencesWriter.HasKey(GameData.JACKPOT_ENTRY_TAG)) {
				this.jackpot = PlayerPreferencesWriter.GetLong(GameData.JACKPOT_ENTRY_TAG);
			}

			if(PlayerPreferencesWriter.HasKey(GameData.SCORE_ENTRY_TAG)) {
				this.score = PlayerPreferencesWriter.GetLong(GameData.SCORE_ENTRY_TAG);
			}

			if(PlayerPreferencesWriter.HasKey(GameData.LEVEL_ENTRY_TAG)) {
				this.level = PlayerPreferencesWriter.GetInt(GameData.LEVEL_ENTRY_TAG);
			}

			if(PlayerPreferencesWriter.HasKey(GameData.LAST_BET_ENTRY_TAG)) {
				this.lastBet = PlayerPreferencesWriter.GetInt(GameData.LAST_BET_ENTRY_TAG);
			}

			if(PlayerPreferencesWriter.HasKey(GameData.NEXT_COLLECT_ENTRY_TAG)) {
				// Convert.ToInt64 throws FormatException if the stored string is not a whole
				// number.
				long nextCollectBinary = Convert.ToInt64(PlayerPreferencesWriter.GetString(GameData.NEXT_COLLECT_ENTRY_TAG));
				this.nextCollectDate = DateTime.FromBinary(nextCollectBinary);
			}

			if(PlayerPreferencesWriter.HasKey(GameData.SEEN_BONUS_ENTRY_TAG)) {
				hasSeenBonus = PlayerPreferencesWriter.GetInt(GameData.SEEN_BONUS_ENTRY_TAG) != 0;
			}

			if(PlayerPreferencesWriter.HasKey(GameData.EVENT_COUNTER_ENTRY_TAG)) {
				this.eventsCounter = PlayerPreferencesWriter.GetLong(GameData.EVENT_COUNTER_ENTRY_TAG);
			} else {
				// The default is set here but not flushed. The next Save from any caller persists
				// it.
				PlayerPreferencesWriter.SetLong(GameData.EVENT_COUNTER_ENTRY_TAG, this.eventsCounter);
			}

			if(PlayerPreferencesWriter.HasKey(GameData.DEVICE_ID_ENTRY_TAG)) {
				this.deviceId = PlayerPreferencesWriter.GetString(GameData.DEVICE_ID_ENTRY_TAG);
			} else {
				// The first load creates a random GUID and saves it at once, so the id stays the
				// same in later sessions.
				this.deviceId = Guid.NewGuid().ToString();
				PlayerPreferencesWriter.SetString(GameData.DEVICE_ID_ENTRY_TAG, deviceId);
				PlayerPreferencesWriter.Save();
			}

			if (PlayerPreferencesWriter.HasKey(GameData.LAST_PLAYED_APP_VERSION)){
				this.lastPlayedAppVersion = PlayerPreferencesWriter.GetString(GameData.LAST_PLAYED_APP_VERSION);
			} else {
				// On a first run, the running version is recorded as last played.
				// getLastPlayedVersion then equals APP_VERSION.
				PlayerPreferencesWriter.SetString(GameData.LAST_PLAYED_APP_VERSION,  GameConfig.data.APP_VERSION);
				this.lastPlayedAppVersion = PlayerPreferencesWriter.GetString(GameData.LAST_PLAYED_APP_VERSION);
				PlayerPreferencesWriter.Save();
			}

			if(PlayerPreferencesWriter.HasKey(GameData.LAST_NOTIFICATION_STATE_TAG)){
				this.isNotificationOn = PlayerPreferencesWriter.GetBool(GameData.LAST_NOTIFICATION_STATE_TAG);
			} else {
				PlayerPreferencesWriter.SetBool(GameData.LAST_NOTIFICATION_STATE_TAG, this.isNotificationOn);
				PlayerPreferencesWriter.Save();				
			}

			// Runs after the device id has been loaded or created, so the value logged is never
			// null here.
			LogManager.sharedManager.Log("PLAYER DEVICE ID " + deviceId + ")");
		}

		private void LoadFreeRounds() 
		{

		}

		private void SaveFreeRounds()
		{

		}
	}

	/// <summary>
	/// Facade over one GameData and one FacebookData. Every mutator saves immediately, so callers
	/// never call save themselves.
	/// </summary>
	public class Player : IFacebookData, IPlayer {

		private GameData gameData;
		private FacebookData facebookData;
		public event Action onBalanceChanged;

		/// <summary>
		/// Both stores are loaded here, so getters return stored values as soon as a Player exists.
		/// </summary>
		public Player () {
			this.gameData = new GameData();
			this.gameData.load();
			this.facebookData = new FacebookData();
			this.facebookData.Load();
		}

		/// <summary>
		/// The change may be negative. The GameData setter clamps the sum at 0, then all fields are
		/// saved. onBalanceChanged fires even when clamping leaves the balance unchanged.
		/// </summary>
		public void addBalance(long change) {
			this.gameData.balance += change;
			this.gameData.save();

			if (this.onBalanceChanged != null)
				this.onBalanceChanged();
		}

		public void addScore(long change) {
			this.gameData.score += change;
			this.gameData.save();
		}

		/// <summary>
		/// A bet equal to the whole balance is allowed.
		/// </summary>
		public bool canBet(int bet) {
			return bet <= this.gameData.balance;
		}

		public DateTime getNextCollectDate() {
			return gameData.nextCollectDate;
		}

		/// <summary>
		/// True only if the key exists in storage. GameData.save never creates it.
		/// </summary>
		public bool hasJackpotSet() {
			return gameData.hasKey(GameData.JACKPOT_ENTRY_TAG) ;
		}

		public void setNextCollectDate(DateTime nextCollectDate) {
			gameData.nextCollectDate = nextCollectDate;
			gameData.save();
		}

		/// <summary>
		/// Gets the balance.
		/// </summary>
		/// <returns>The balance.</returns>
		public long getBalance() {
			return gameData.balance;
		}

		/// <summary>
		/// Gets the player level.
		/// </summary>
		/// <returns>The level.</returns>
		public int getLevel() {
			return gameData.level;
		}

		/// <summary>
		/// Adds to player level.
		/// </summary>
		/// <param name="levels">Level difference.</param>
		public void addLevel(int levels) {
			gameData.level += levels;
			gameData.save();
		}

		/// <summary>
		/// Gets the last index of the bet.
		/// </summary>
		/// <returns>The last bet index.</returns>
		public int getLastBetIndex() {
			return gameData.lastBet;
		}

		/// <summary>
		/// Sets the last bet index.
		/// </summary>
		/// <param name="lastBetIndex">Last bet index.</param>
		public void setLastBetIndex(int lastBetIndex) {
			gameData.lastBet = lastBetIndex;
			gameData.save();
		}

		/// <summary>
		/// Gets the score.
		/// </summary>
		/// <returns>The score.</returns>
		public long getScore() {
			return gameData.score;
		}

		/// <summary>
		/// Gets the jackpot.
		/// </summary>
		/// <value>The jackpot.</value>
		public long Jackpot {
			get {
				return gameData.jackpot;
			}
		}

		public bool hasSeenBonus() {
			return gameData.hasSeenBonus;
		}

		public void setHasSeenBonus(bool hasSeenBonus) {
			this.gameData.hasSeenBonus = hasSeenBonus;
			this.gameData.save();
		}

		/// <summary>
		/// Levels up.
		/// </summary>
		public void levelUp() {
			// Raises at most one level per call and keeps the surplus score. With 1000 needed and
			// a score of 1250, the level rises by one and the score becomes 250. A score of 900
			// changes nothing.
			double neededScore = LevelComponent.getLevelUpNeededScore(this.getLevel());
			if( neededScore <= getScore()) {
				// The cast truncates any fraction, so needing 999.5 from 1250 leaves 250. The new
				// score is persisted by addLevel's save.
				this.gameData.score = (long)Math.Max(0d, this.getScore() - neededScore);
				this.addLevel(1);
			}
		}

		/// <summary>
		/// Gets the device identifier.
		/// </summary>
		/// <returns>The device identifier.</returns>
		public string getDeviceId() {
			return this.gameData.deviceId;
		}

		/// <summary>
		/// Sets the facebook identifier.
		/// </summary>
		/// <param name="fbid">Facebook identifier.</param>
		public void setFacebookID(string fbid) {
			this.facebookData.fbid = fbid;
		}

		/// <summary>
		/// Gets the facebook identifier.
		/// </summary>
		/// <returns>The facebook identifier.</returns>
		public string getFacebookID() {
			return this.facebookData.fbid;
		}

		/// <summary>
		/// Dids the connect to F.
		/// </summary>
		/// <returns><c>true</c>, if connect to F was dided, <c>false</c> otherwise.</returns>
		public bool didConnectToFB() {
			return this.facebookData.didConnectToFB;
		}

		/// <summary>
		/// Sets the did connect to F.
		/// </summary>
		/// <param name="didConnectToFB">If set to <c>true</c> did connect to F.</param>
		public void setDidConnectToFB(bool didConnectToFB) {
			this.facebookData.didConnectToFB = didConnectToFB;
		}

		/// <summary>
		/// Reloads the data.
		/// </summary>
		public void load() {
			// Reloads from storage. Only keys that are present overwrite the in-memory values.
			this.gameData.load();
			this.facebookData.Load();
		}

		/// <summary>
		/// Increases the event counter.
		/// </summary>
		public void increaseEventCounter() {
			this.gameData.eventsCounter++;
			this.gameData.save();
		}

		public long getEventCounter() {
			return this.gameData.eventsCounter;
		}

		public string getLastPlayedVersion() {
			return this.gameData.lastPlayedAppVersion;
		}

		public void hasSeenWhatsNew() {
			// The in-memory field now matches APP_VERSION, and save writes that same version.
			this.gameData.lastPlayedAppVersion = GameConfig.data.APP_VERSION; 
			this.gameData.save();
		}
		/// Sets the state of the player's notifications.
		public void setNotificationState(bool notificationState) {
			this.gameData.isNotificationOn = notificationState;
			this.gameData.save();
		}

		/// Gets the state of the player's notifications.
		public bool getNotificationState() {
			return this.gameData.isNotificationOn;
		}

	}

}
