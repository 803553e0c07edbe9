using System.Collections.Generic;

namespace MelriRia {
	/// <summary>
	/// A feature that rides along each spin: it may change the board before it is paid, record what it did on the
	/// ResultSet for its displayer, and pay a reward once complete (the service adds getReward() and calls Reset()).
	/// </summary>
	public interface ISideExperience {
		void SetOddsData(List<OddsData> oddsData);
		void ModifyResultSetBeforeCalculation(ResultSet resultSet, long spinCount, bool stickyWilds, bool inFreeSpins);
		void ModifyResultSetAfterCalculation(ResultSet resultSet, long totalBet, bool stickyWilds, long winAmount);
		void ModifyResultSetAfterCascade(ResultSet resultSet, List<ResultSymbolData> cascadedSymbols);
		bool canCompleteExperience();
		long getReward();
		void Reset();
		void addSideExperienceInitialData(ResultSet resultSet);
		/// <summary>Null when the experience takes no odds from the server.</summary>
		ISideExperienceOdds getSideExperinceOddsParser();
		void OnAddedFreeSpins(int freeSpins);
	}
}
