using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// Collects every visible sideBarSymbolToCollect (and, on cascade machines, every new one that falls in) into a bar of
	/// odds.count places; each is worth the total bet of its spin times odds.totalBetModifier, and the sum is paid
	/// when the bar is full. The bar is kept per machine in the player's preferences.
	/// </summary>
	public class SymbolSideBarSideExperience : AbstractSideExperience {
		SideExperienceOdds odds = new SideExperienceOdds(SideExperienceDataType.SYMBOL_SIDE_BAR, 40, 0.25f);
		OddsData.SYMBOLS symbolToCollect;
		string progressKey;
		int collected;
		long reward;
		long totalBet;
		/// <summary>The symbols that were on the board in this cascade sequence, collected or not.</summary>
		HashSet<ResultSymbolData> seen = new HashSet<ResultSymbolData>();

		public SymbolSideBarSideExperience(string machineTag, OddsData.SYMBOLS sideBarSymbolToCollect) {
			symbolToCollect = sideBarSymbolToCollect;
			progressKey = "SideBar_" + machineTag;
			string[] saved = PlayerPreferencesWriter.GetString(progressKey).Split(':');
			if (saved.Length == 2) {
				int.TryParse(saved[0], out collected);
				long.TryParse(saved[1], out reward);
			}
		}

		public override void ModifyResultSetAfterCalculation(ResultSet resultSet, long totalBet, bool stickyWilds, long winAmount) {
			this.totalBet = totalBet;
			seen.Clear();
			collect(resultSet);
		}

		public override void ModifyResultSetAfterCascade(ResultSet resultSet, List<ResultSymbolData> cascadedSymbols) {
			collect(resultSet);
		}

		void collect(ResultSet resultSet) {
			List<Vector2> cells = SideExperienceBoard.visibleCells(resultSet).FindAll(cell =>
				!seen.Contains(SideExperienceBoard.at(resultSet, cell)) && SideExperienceBoard.isSymbol(resultSet, cell, symbolToCollect));
			seen.UnionWith(resultSet.actualSymbolsArray.getResultSymbolsList());
			if (cells.Count == 0 || canCompleteExperience()) {
				return;
			}
			collected += cells.Count;
			reward += (long)(cells.Count * totalBet * odds.totalBetModifier);
			save();
			resultSet.AddSideExperienceResultData(progress(cells));
		}

		public override bool canCompleteExperience() {
			return collected >= odds.count;
		}

		public override long getReward() {
			return reward;
		}

		public override void Reset() {
			collected = 0;
			reward = 0;
			save();
		}

		void save() {
			PlayerPreferencesWriter.SetString(progressKey, collected + ":" + reward);
		}

		public override void addSideExperienceInitialData(ResultSet resultSet) {
			resultSet.AddSideExperienceResultData(progress(new List<Vector2>()));
		}

		SideExperienceResultData progress(List<Vector2> cells) {
			return new SideExperienceResultData(SideExperienceDataType.SYMBOL_SIDE_BAR) {
				cells = cells, symbol = symbolToCollect, progress = Mathf.Min(collected, odds.count), target = odds.count,
				reward = canCompleteExperience() ? reward : 0
			};
		}

		public override ISideExperienceOdds getSideExperinceOddsParser() {
			return odds;
		}
	}
}
