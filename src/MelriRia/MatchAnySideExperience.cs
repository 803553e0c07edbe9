using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// Each spin one of the machine's regular symbols, drawn at random, may match any: before the board is paid its
	/// cells become wilds, if the calculator finds that the board then pays more (per unit of bet, on one line; on
	/// match-any and ways machines the line count does not matter). The added win is paid with the spin.
	/// </summary>
	public class MatchAnySideExperience : AbstractSideExperience {
		SpinResultsCalcualtor calculator;
		List<SymbolDimensions> regularSymbols;

		public MatchAnySideExperience(SpinResultsCalcualtor calculator, List<SymbolDimensions> regularSymbols) {
			this.calculator = calculator;
			this.regularSymbols = regularSymbols;
		}

		public override void ModifyResultSetBeforeCalculation(ResultSet resultSet, long spinCount, bool stickyWilds, bool inFreeSpins) {
			if (regularSymbols.Count == 0) {
				return;
			}
			OddsData.SYMBOLS symbol = regularSymbols[Random.Range(0, regularSymbols.Count)].symbolIdentifier;
			List<Vector2> cells = SideExperienceBoard.visibleCells(resultSet).FindAll(cell => SideExperienceBoard.isSymbol(resultSet, cell, symbol));
			if (cells.Count == 0) {
				return;
			}
			ResultSet trial = resultSet.Clone();
			SideExperienceBoard.makeWild(trial, cells);
			if (unitWin(trial) <= unitWin(resultSet)) {
				return;
			}
			SideExperienceBoard.makeWild(resultSet, cells);
			resultSet.AddSideExperienceResultData(new SideExperienceResultData(SideExperienceDataType.MATCH_ANY) { cells = cells, symbol = symbol });
		}

		long unitWin(ResultSet resultSet) {
			return calculator.calculate(resultSet, 1, 1, null, null, false).winAmount;
		}
	}
}
