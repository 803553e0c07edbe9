using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// On a constant-reel machine, free spins run on the feature reels (another strip set, by its tag). The first free
	/// spin switches the generator to them and redraws its board from them, keeping its wilds; it tags each cell whose
	/// item changed (ConstReelsChangedDuringFreeSpinsSymbolData) and lists them (SCATTER_CHANGE_REEL_EXPERIENCE result
	/// data). The first paid spin after switches back and redraws quietly. Other generators are left alone.
	/// </summary>
	public class ConstReelsChangedDuringFreeSpinsSideExperience : AbstractSideExperience {
		SymbolsGeneratorConstReel generator;
		string regularReels;
		string featureReels;

		public ConstReelsChangedDuringFreeSpinsSideExperience(ISymbolsGenerator symbolsGenerator, string featureReels) {
			generator = symbolsGenerator as SymbolsGeneratorConstReel;
			regularReels = generator == null ? null : generator.ReelsTag;
			this.featureReels = featureReels;
		}

		public override void ModifyResultSetBeforeCalculation(ResultSet resultSet, long spinCount, bool stickyWilds, bool inFreeSpins) {
			string reels = inFreeSpins ? featureReels : regularReels;
			if (generator == null || string.IsNullOrEmpty(featureReels) || generator.ReelsTag == reels) {
				return;
			}
			generator.setReels(reels);
			ResultSymbolData[][] board = resultSet.actualSymbols;
			string[][] drawn = generator.generate(board.Length, board[0].Length, null);
			for (int reel = 0; reel < board.Length; reel++) {
				for (int row = 0; row < board[reel].Length; row++) {
					if (board[reel][row].symbolIdentifier == (int)OddsData.SYMBOLS.WILD) {
						drawn[reel][row] = board[reel][row].itemIdentifier;
					}
				}
			}
			resultSet.setActualSymbols(drawn);
			if (!inFreeSpins) {
				return;
			}
			List<Vector2> changed = SideExperienceBoard.visibleCells(resultSet).FindAll(cell =>
				SideExperienceBoard.at(resultSet, cell).itemIdentifier != board[(int)cell.x][(int)cell.y].itemIdentifier);
			if (changed.Count == 0) {
				return;
			}
			foreach (Vector2 cell in changed) {
				ResultSymbolData symbol = SideExperienceBoard.at(resultSet, cell);
				symbol.AddSideExperienceData(new ConstReelsChangedDuringFreeSpinsSymbolData(symbol));
			}
			resultSet.AddSideExperienceResultData(new SideExperienceResultData(SideExperienceDataType.SCATTER_CHANGE_REEL_EXPERIENCE) { cells = changed });
		}
	}
}
