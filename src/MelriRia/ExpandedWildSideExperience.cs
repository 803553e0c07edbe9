using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// Before a board is paid, every wild expands over its reel: the reel's other visible cells become wilds, except
	/// special symbols. It pays nothing itself; the wins of the wider wilds are paid with the spin.
	/// </summary>
	public class ExpandedWildSideExperience : AbstractSideExperience {
		/// <summary>The generator is not needed: wilds expand over whatever was drawn.</summary>
		public ExpandedWildSideExperience(ISymbolsGenerator symbolsGenerator) {
		}

		public override void ModifyResultSetBeforeCalculation(ResultSet resultSet, long spinCount, bool stickyWilds, bool inFreeSpins) {
			List<Vector2> cells = SideExperienceBoard.visibleCells(resultSet);
			List<Vector2> expanded = cells.FindAll(cell =>
				cells.Exists(wild => wild.x == cell.x && SideExperienceBoard.isSymbol(resultSet, wild, OddsData.SYMBOLS.WILD))
				&& !SideExperienceBoard.isSymbol(resultSet, cell, OddsData.SYMBOLS.WILD) && !SideExperienceBoard.isSpecial(resultSet, cell));
			if (expanded.Count > 0) {
				SideExperienceBoard.makeWild(resultSet, expanded);
				resultSet.AddSideExperienceResultData(new SideExperienceResultData(SideExperienceDataType.EXPANDED_WILD) { cells = expanded });
			}
		}
	}
}
