using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// About once every odds.count spins a dragon flies over the board before it is paid and leaves a trail of
	/// TRAIL_LENGTH wilds on cells that hold no special symbol and no wild yet. It pays nothing itself.
	/// </summary>
	public class WildDragonSideExperience : AbstractSideExperience {
		public const int TRAIL_LENGTH = 3;

		SideExperienceOdds odds = new SideExperienceOdds(SideExperienceDataType.WILD_DRAGON, 25, 0f);

		public override void ModifyResultSetBeforeCalculation(ResultSet resultSet, long spinCount, bool stickyWilds, bool inFreeSpins) {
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

		public override ISideExperienceOdds getSideExperinceOddsParser() {
			return odds;
		}
	}
}
