using System;
using System.Collections.Generic;

namespace MelriRia {
	/// <summary>
	/// The level and bet tables: the score each level needs, the coins a level-up gives, and the bet ladder with the
	/// level each bet unlocks at.
	/// </summary>
	public static class LevelComponent {
		static readonly int[] BETS = {1, 2, 3, 5, 10, 15, 20, 25, 50, 75, 100, 150, 200, 250, 500, 1000};
		static readonly int[] BET_UNLOCK_LEVELS = {1, 1, 1, 2, 3, 5, 7, 10, 15, 20, 25, 30, 40, 50, 75, 100};

		/// <summary>The score needed to go from this level to the next: 500 at level 1, growing as level^1.5.</summary>
		public static double getLevelUpNeededScore(int level) {
			return Math.Round(500 * Math.Pow(Math.Max(1, level), 1.5));
		}

		public static bool shouldLevelUp(IPlayer player) {
			return player.getScore() >= getLevelUpNeededScore(player.getLevel());
		}

		/// <summary>The coins given when leaving this level.</summary>
		public static int getLevelUpBonus(int level) {
			return 500 + 100 * level;
		}

		/// <summary>The ladder's bets unlocked at this level; bets up to the machine's minimum bet are always open.</summary>
		public static List<int> getBetsUnlockedForLevel(int level, int minimumBet) {
			List<int> bets = new List<int>();
			for (int i = 0; i < BETS.Length; i++) {
				if (BET_UNLOCK_LEVELS[i] <= level || BETS[i] <= minimumBet) {
					bets.Add(BETS[i]);
				}
			}
			return bets;
		}

		/// <summary>The index of the smallest ladder bet of at least amount (the top bet when none is).</summary>
		public static int getMinimumIndexbyAmount(int amount) {
			int index = Array.FindIndex(BETS, bet => bet >= amount);
			return index < 0 ? BETS.Length - 1 : index;
		}

		/// <summary>The index of the highest ladder bet unlocked at this level.</summary>
		public static int getMaxBetIndexForLevel(int level) {
			return Array.FindLastIndex(BET_UNLOCK_LEVELS, unlockLevel => unlockLevel <= level);
		}

		/// <summary>Whether reaching this level unlocks a bet.</summary>
		public static bool hasBetUnlock(int level) {
			return Array.IndexOf(BET_UNLOCK_LEVELS, level) >= 0;
		}
	}
}
