/*
 * Implements every ISideExperience member as an empty default, so a subclass overrides only the
 * steps it takes part in.
 */
using System.Collections.Generic;

namespace MelriRia {
	/// <summary>A side experience that does nothing at each step: one overrides only what it does.</summary>
	public abstract class AbstractSideExperience : ISideExperience {
		public virtual void SetOddsData(List<OddsData> oddsData) {
		}

		public virtual void ModifyResultSetBeforeCalculation(ResultSet resultSet, long spinCount, bool stickyWilds, bool inFreeSpins) {
		}

		public virtual void ModifyResultSetAfterCalculation(ResultSet resultSet, long totalBet, bool stickyWilds, long winAmount) {
		}

		public virtual void ModifyResultSetAfterCascade(ResultSet resultSet, List<ResultSymbolData> cascadedSymbols) {
		}

		/// <summary>
		/// An experience that doesn't override these two is never complete and its reward is 0.
		/// </summary>
		public virtual bool canCompleteExperience() {
			return false;
		}

		public virtual long getReward() {
			return 0;
		}

		public virtual void Reset() {
		}

		public virtual void addSideExperienceInitialData(ResultSet resultSet) {
		}

		/// <summary>
		/// Null by default, meaning no odds parser of its own.
		/// </summary>
		public virtual ISideExperienceOdds getSideExperinceOddsParser() {
			return null;
		}

		public virtual void OnAddedFreeSpins(int freeSpins) {
		}
	}
}
