using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// A paid spin wins a puzzle piece about once every odds.count spins; each piece is worth its spin's total bet
	/// times odds.totalBetModifier, and the sum is paid when the last piece is in. Progress is not kept between visits.
	/// </summary>
	public class PuzzleSideExperience : AbstractSideExperience {
		public const int PIECES = 9;

		SideExperienceOdds odds = new SideExperienceOdds(SideExperienceDataType.PUZZLE, 20, 2f);
		int pieces;
		long reward;

		public override void ModifyResultSetAfterCalculation(ResultSet resultSet, long totalBet, bool stickyWilds, long winAmount) {
			// Free spins (total bet 0) win no pieces.
			if (totalBet <= 0 || Random.Range(0, odds.count) != 0) {
				return;
			}
			pieces++;
			reward += (long)(totalBet * odds.totalBetModifier);
			resultSet.AddSideExperienceResultData(progress());
		}

		public override bool canCompleteExperience() {
			return pieces >= PIECES;
		}

		public override long getReward() {
			return reward;
		}

		public override void Reset() {
			pieces = 0;
			reward = 0;
		}

		public override void addSideExperienceInitialData(ResultSet resultSet) {
			resultSet.AddSideExperienceResultData(progress());
		}

		SideExperienceResultData progress() {
			return new SideExperienceResultData(SideExperienceDataType.PUZZLE) {
				progress = pieces, target = PIECES, reward = canCompleteExperience() ? reward : 0
			};
		}

		public override ISideExperienceOdds getSideExperinceOddsParser() {
			return odds;
		}
	}
}
