using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// A winning spin with wilds on the board is multiplied by one more than the number of wilds, at most
	/// MAX_MULTIPLIER; the reward is the win added by the multiplier. Cascade steps are not multiplied.
	/// </summary>
	public class WildMultiplierSideExperience : AbstractSideExperience {
		public const int MAX_MULTIPLIER = 5;

		long reward;

		public override void ModifyResultSetAfterCalculation(ResultSet resultSet, long totalBet, bool stickyWilds, long winAmount) {
			List<Vector2> wilds = SideExperienceBoard.visibleCells(resultSet).FindAll(cell => SideExperienceBoard.isSymbol(resultSet, cell, OddsData.SYMBOLS.WILD));
			if (winAmount <= 0 || wilds.Count == 0) {
				return;
			}
			int multiplier = Mathf.Min(wilds.Count + 1, MAX_MULTIPLIER);
			reward = winAmount * (multiplier - 1);
			resultSet.AddSideExperienceResultData(new SideExperienceResultData(SideExperienceDataType.WILD_MULTIPLIER) {
				cells = wilds, multiplier = multiplier, reward = reward
			});
		}

		public override bool canCompleteExperience() {
			return reward > 0;
		}

		public override long getReward() {
			return reward;
		}

		public override void Reset() {
			reward = 0;
		}
	}
}
