using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>Board helpers the side experiences share.</summary>
	public static class SideExperienceBoard {
		/// <summary>The cells (reel, row) the player sees, reel by reel.</summary>
		public static List<Vector2> visibleCells(ResultSet resultSet) {
			List<Vector2> cells = new List<Vector2>();
			ResultSymbolData[][] visible = resultSet.actualSymbolsArray.getResultSymbolsWithinDimensions();
			for (int reel = 0; reel < visible.Length; reel++) {
				for (int row = 0; visible[reel] != null && row < visible[reel].Length; row++) {
					cells.Add(new Vector2(reel, row));
				}
			}
			return cells;
		}

		public static ResultSymbolData at(ResultSet resultSet, Vector2 cell) {
			return resultSet.actualSymbols[(int)cell.x][(int)cell.y];
		}

		public static bool isSymbol(ResultSet resultSet, Vector2 cell, OddsData.SYMBOLS symbol) {
			return at(resultSet, cell).symbolIdentifier == (int)symbol;
		}

		public static bool isSpecial(ResultSet resultSet, Vector2 cell) {
			return ((OddsData.SYMBOLS)at(resultSet, cell).symbolIdentifier).isSpecial();
		}

		/// <summary>Turns the cells into the machine's wild item.</summary>
		public static void makeWild(ResultSet resultSet, List<Vector2> cells) {
			if (cells.Count == 0) {
				return;
			}
			// The machine's wild item id, read through the board's own symbol set.
			ResultSet probe = resultSet.Clone();
			probe.setActualAndVisualBySymbolTypes(new[] { new[] { (int)OddsData.SYMBOLS.WILD } });
			string wildItem = probe.actualSymbols[0][0].itemIdentifier;
			foreach (Vector2 cell in cells) {
				at(resultSet, cell).itemIdentifier = wildItem;
				at(resultSet, cell).symbolIdentifier = (int)OddsData.SYMBOLS.WILD;
			}
		}
	}
}
