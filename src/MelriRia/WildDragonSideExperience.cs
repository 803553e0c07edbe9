using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// About once every odds.count spins a dragon flies over the board before it is paid and leaves a trail of
	/// TRAIL_LENGTH wilds on cells that hold no special symbol and no wild yet. It pays nothing itself.
	/// </summary>
	public class WildDragonSideExperience : ISideExperience {
		public const int TRAIL_LENGTH = 3;

		SideExperienceOdds odds = new SideExperienceOdds(SideExperienceDataType.WILD_DRAGON, 25, 0f);

		public void SetOddsData(List<OddsData> oddsData) {
		}

		public void ModifyResultSetBeforeCalculation(ResultSet resultSet, long spinCount, bool stickyWilds, bool inFreeSpins) {
			if (Random.Range(0, odds.count) != 0) {
				return;
			}
			List<Vector2> free = SideExperienceBoard.visibleCells(resultSet).FindAll(cell =>
				!SideExperienceBoard.isSpecial(resultSet, cell) && !SideExperienceBoard.isSymbol(resultSet, cell, OddsData.SYMBOLS.WILD));
			List<Vector2> trail = new List<Vector2>();
			while (trail.Count < TRAIL_LENGTH && free.Count > 0) {
				int index = Random.Range(0, free.Count);
				trail.Add(free[index]);
				free.RemoveAt(index);
			}
			if (trail.Count == 0) {
				return;
			}
			SideExperienceBoard.makeWild(resultSet, trail);
			resultSet.AddSideExperienceResultData(new SideExperienceResultData(SideExperienceDataType.WILD_DRAGON) { cells = trail });
		}

		public void ModifyResultSetAfterCalculation(ResultSet resultSet, long totalBet, bool stickyWilds, long winAmount) {
		}

		public void ModifyResultSetAfterCascade(ResultSet resultSet, List<ResultSymbolData> cascadedSymbols) {
		}

		public bool canCompleteExperience() {
			return false;
		}

		public long getReward() {
			return 0;
		}

		public void Reset() {
		}

		public void addSideExperienceInitialData(ResultSet resultSet) {
		}

		public ISideExperienceOdds getSideExperinceOddsParser() {
			return odds;
		}

		public void OnAddedFreeSpins(int freeSpins) {
		}
	}
}
