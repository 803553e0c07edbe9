using System.Collections.Generic;

/// <summary>
/// The rule of a cascade machine: which cells a winning step removes, and what the view is told about it.
/// </summary>
public interface ICascadeLogic {
	/// <summary>Forgets the previous sequence.</summary>
	void reset();
	/// <summary>A copy of the board with the removed cells set to null.</summary>
	MelriRia.ResultSymbolData[][] collapseResultSet(MelriRia.ResultSymbolData[][] board, List<LineWinData> lastWins);
	/// <summary>Tells the view which cells the last collapse removed (nothing at the start of a sequence).</summary>
	void addDataToResultSet(MelriRia.ResultSet resultSet);
	/// <summary>True when the step has wins whose cells must go.</summary>
	bool shouldCollapse(ISpinResult spinResult);
}
