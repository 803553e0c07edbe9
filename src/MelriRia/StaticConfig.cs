/*
 * String constants naming shared prefabs and sounds. The sound names are resource paths under
 * "Sounds/".
 */
namespace MelriRia {
	/// <summary>Names of the game's shared resources: prefabs and sounds, looked up through ResourceManager.</summary>
	public static class StaticConfig {
		/// <summary>
		/// These are consts, so a changed value reaches other assemblies only after they are
		/// recompiled.
		/// </summary>
		public const string BONUS_PREFAB_NAME = "Bonus";
		public const string STAGE_UNLOCK_PREFAB_NAME = "StageUnlockPopup";
		public const string INTERSTITIAL_PREFAB_NAME = "Interstitial";
		public const string SPECIAL_GIFT_PREFAB_NAME = "SpecialGift";
		public const string PAY_TABLE_PREFAB = "PayTable";
		public const string MORE_GAMES_WALL_PREFAB_NAME = "MoreGamesWall";
		public const string FLYING_SACK_PREFAB_NAME = "FlyingSack";
		public const string BIG_FLYING_SACK_PREFAB_NAME = "BigFlyingSack";

		public const string BG_MUSIC = "Sounds/BackgroundMusic";
		public const string SCATTER_BG_MUSIC = "Sounds/FreeSpinsMusic";
		/// <summary>
		/// SoundManager.LoadSpinSound loads this path with a stage tag for the reels' spin loop.
		/// </summary>
		public const string SPIN_SOUND = "Sounds/ReelsSpinning";
		/// <summary>
		/// SoundManager.playLevelUpSound loads this path and plays it as a one-shot effect.
		/// </summary>
		public const string LEVEL_UP_SOUND = "Sounds/LevelUp";
		public const string WIN_SMALL_SOUND = "Sounds/WinSmall";
		public const string WIN_MEDIUM_SOUND = "Sounds/WinMedium";
		public const string WIN_LARGE_SOUND = "Sounds/WinLarge";
		public const string COIN_COLLECTED_SOUND = "Sounds/CoinsCollected";
		public const string AUTO_SPIN_SOUND = "Sounds/AutoSpin";
		public const string SPIN_START_SOUND = "Sounds/SpinStart";
		public const string WORD_EXPANDING = "Sounds/WildExpanding";
	}
}
