/*
 * Widens the base rule's removed cells by each one's on-board up, down, left and right neighbours,
 * and keeps the base cells in mainExplosions for the bursting data that addDataToResultSet
 * reports.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Bursting cascade: each winning cell explodes and takes its four neighbours with it.</summary>
public class BurstingLogic : CascadingLogic {
	List<Vector2> mainExplosions = new List<Vector2>();

	protected override List<Vector2> cellsToRemove(MelriRia.ResultSymbolData[][] board, List<LineWinData> lastWins) {
		mainExplosions = base.cellsToRemove(board, lastWins);
		List<Vector2> cells = new List<Vector2>(mainExplosions);
		foreach (Vector2 centre in mainExplosions) {
			foreach (Vector2 step in new[] { Vector2.up, Vector2.down, Vector2.left, Vector2.right }) {
				Vector2 cell = centre + step;
				// Drops neighbours that are off the board, checking the row against that reel's
				// own length; a centre at reel 0 gets no neighbour at reel -1.
				bool onBoard = cell.x >= 0 && cell.x < board.Length && cell.y >= 0 && cell.y < board[(int)cell.x].Length;
				if (onBoard && !cells.Contains(cell)) {
					cells.Add(cell);
				}
			}
		}
		return cells;
	}

	public override void addDataToResultSet(MelriRia.ResultSet resultSet) {
		if (symbolsToCascade.Count > 0) {
			resultSet.AddSideExperienceResultData(new BurstingResultData(symbolsToCascade, mainExplosions));
		}
	}
}
