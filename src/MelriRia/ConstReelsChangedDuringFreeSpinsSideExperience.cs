using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// On a constant-reel machine, free spins run on the feature reels (another strip set, by its tag). The first free
	/// spin switches the generator to them and redraws its board from them, keeping its wilds, and lists the cells whose
	/// item changed (SCATTER_CHANGE_REEL_EXPERIENCE result data); the first paid spin after switches back and redraws
	/// quietly. Other generators are left alone.
	/// </summary>
	public class ConstReelsChangedDuringFreeSpinsSideExperience : ISideExperience {
		SymbolsGeneratorConstReel generator;
		string regularReels;
		string featureReels;

		public ConstReelsChangedDuringFreeSpinsSideExperience(ISymbolsGenerator symbolsGenerator, string featureReels) {
			generator = symbolsGenerator as SymbolsGeneratorConstReel;
			regularReels = generator == null ? null : generator.ReelsTag;
			this.featureReels = featureReels;
		}

		public void SetOddsData(List<OddsData> oddsData) {
		}

		public void ModifyResultSetBeforeCalculation(ResultSet resultSet, long spinCount, bool stickyWilds, bool inFreeSpins) {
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
			List<Vector2> changed = SideExperienceBoard.visibleCells(resultSet).FindAll(cell =>
				SideExperienceBoard.at(resultSet, cell).itemIdentifier != board[(int)cell.x][(int)cell.y].itemIdentifier);
			if (inFreeSpins && changed.Count > 0) {
				resultSet.AddSideExperienceResultData(new SideExperienceResultData(SideExperienceDataType.SCATTER_CHANGE_REEL_EXPERIENCE) { cells = changed });
			}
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
			return null;
		}

		public void OnAddedFreeSpins(int freeSpins) {
		}
	}
}
