using System.Collections.Generic;

namespace MelriRia {
	/// <summary>A refilled cascade board and the cells that fell or were newly drawn.</summary>
	public class CascadeGenerateResultContainer {
		public ResultSymbolData[][] resultSymbols;
		public List<ResultSymbolData> cascadedSymbols;

		public CascadeGenerateResultContainer(ResultSymbolData[][] resultSymbols, List<ResultSymbolData> cascadedSymbols) {
			this.resultSymbols = resultSymbols;
			this.cascadedSymbols = cascadedSymbols;
		}
	}
}
