/*
 * collapseResultSet stores the last wins' cells in symbolsToCascade and returns a board copy with
 * those cells nulled. addDataToResultSet later reports the same stored list, so it always reflects
 * the most recent collapse until reset empties it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Cascade: the cells of every win are removed, the rest fall and new symbols fill the gaps.</summary>
public class CascadingLogic : ICascadeLogic {
	protected List<Vector2> symbolsToCascade = new List<Vector2>();

	public void reset() {
		symbolsToCascade = new List<Vector2>();
	}

	public MelriRia.ResultSymbolData[][] collapseResultSet(MelriRia.ResultSymbolData[][] board, List<LineWinData> lastWins) {
		symbolsToCascade = cellsToRemove(board, lastWins);
		MelriRia.ResultSymbolData[][] collapsed = new MelriRia.ResultSymbolData[board.Length][];
		for (int i = 0; i < board.Length; i++) {
			// Each column array is cloned, which is a shallow copy, so nulling cells leaves the
			// caller's board untouched while the symbol objects stay shared.
			collapsed[i] = (MelriRia.ResultSymbolData[])board[i].Clone();
		}
		foreach (Vector2 cell in symbolsToCascade) {
			collapsed[(int)cell.x][(int)cell.y] = null;
		}
		return collapsed;
	}

	/// <summary>Every winning cell once, in the order the wins list them.</summary>
	protected virtual List<Vector2> cellsToRemove(MelriRia.ResultSymbolData[][] board, List<LineWinData> lastWins) {
		List<Vector2> cells = new List<Vector2>();
		foreach (LineWinData win in lastWins) {
			foreach (Vector2 cell in win.winningSymbols) {
				if (!cells.Contains(cell)) {
					cells.Add(cell);
				}
			}
		}
		return cells;
	}

	public virtual void addDataToResultSet(MelriRia.ResultSet resultSet) {
		// After reset the list is empty and nothing is added, which is the start-of-sequence case.
		if (symbolsToCascade.Count > 0) {
			resultSet.AddSideExperienceResultData(new CascadeSideExperienceData(symbolsToCascade));
		}
	}

	public bool shouldCollapse(ISpinResult spinResult) {
		return spinResult.lineWinsList.Count > 0;
	}
}
