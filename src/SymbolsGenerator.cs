using System;
using System.Collections.Generic;
using System.Linq;
using MelriRia;

/// <summary>
/// Draws boards from the odds: per reel, a symbol type by its weight on that reel, then one of the type's items by
/// its item weight. Tall items take as many cells down the reel (a stack may be cut by the reel's end, other tall
/// items must fit), items limited to some reels show only there, and the special symbols (scatter, bonus, jackpot)
/// keep to one per reel and to the machine's quantity per board when the settings say so.
/// </summary>
public class SymbolsGenerator : ISymbolsGenerator {
	MachineSettings settings;

	public SymbolsGenerator(MachineSettings settings) {
		this.settings = settings;
	}

	public string[][] generate(int columns, int rows, List<OddsData> oddsPerReel) {
		string[][] board = new string[columns][];
		Dictionary<OddsData.SYMBOLS, int> specialsOnBoard = new Dictionary<OddsData.SYMBOLS, int>();
		for (int reel = 0; reel < columns; reel++) {
			board[reel] = new string[rows];
			bool specialOnReel = false;
			int row = 0;
			while (row < rows) {
				SymbolDimensions symbol = draw(reel, rows - row, oddsPerReel[reel], specialsOnBoard, specialOnReel);
				if (countSpecial(symbol.symbolIdentifier, specialsOnBoard)) {
					specialOnReel = true;
				}
				for (int cell = 0; cell < symbol.height && row < rows; cell++) {
					board[reel][row++] = symbol.itemId;
				}
			}
		}
		return board;
	}

	/// <summary>
	/// Drops the symbols left on a collapsed board (empty cells are null) to the bottom of their reels and fills the
	/// cells above with new 1x1 draws. The moved and the new symbols are listed as cascaded.
	/// </summary>
	public CascadeGenerateResultContainer generate(ResultSymbolData[][] collapsed, List<OddsData> oddsPerReel) {
		ResultSymbolData[][] board = new ResultSymbolData[collapsed.Length][];
		List<ResultSymbolData> cascaded = new List<ResultSymbolData>();
		Dictionary<OddsData.SYMBOLS, int> specialsOnBoard = new Dictionary<OddsData.SYMBOLS, int>();
		foreach (ResultSymbolData symbol in collapsed.SelectMany(x => x).Where(x => x != null)) {
			countSpecial((OddsData.SYMBOLS)symbol.symbolIdentifier, specialsOnBoard);
		}
		for (int reel = 0; reel < collapsed.Length; reel++) {
			int rows = collapsed[reel].Length;
			board[reel] = new ResultSymbolData[rows];
			int target = rows - 1;
			for (int row = rows - 1; row >= 0; row--) {
				ResultSymbolData symbol = collapsed[reel][row];
				if (symbol == null) {
					continue;
				}
				if (row != target) {
					cascaded.Add(symbol);
				}
				board[reel][target--] = symbol;
			}
			bool specialOnReel = board[reel].Any(x => x != null && ((OddsData.SYMBOLS)x.symbolIdentifier).isSpecial());
			for (int row = target; row >= 0; row--) {
				SymbolDimensions drawn = draw(reel, 1, oddsPerReel[reel], specialsOnBoard, specialOnReel);
				specialOnReel |= countSpecial(drawn.symbolIdentifier, specialsOnBoard);
				board[reel][row] = new ResultSymbolData(drawn.itemId, (int)drawn.symbolIdentifier);
				cascaded.Add(board[reel][row]);
			}
		}
		return new CascadeGenerateResultContainer(board, cascaded);
	}

	SymbolDimensions draw(int reel, int space, OddsData odds, Dictionary<OddsData.SYMBOLS, int> specialsOnBoard, bool specialOnReel) {
		List<SymbolDimensions> items = settings.HEIGHT_CONFIGURATION.getFullSymbolDimensionList().Values.Where(x =>
			(x.height <= space || x.isStack) &&
			(!x.isLimitedToSpecificReels || x.specificReelsList.Contains(reel + 1)) &&
			(!x.symbolIdentifier.isSpecial() || specialAllowed(x.symbolIdentifier, specialsOnBoard, specialOnReel))).ToList();
		List<OddsData.SYMBOLS> types = items.Select(x => x.symbolIdentifier).Distinct().ToList();
		OddsData.SYMBOLS type = types[pick(types.Select(x => odds.getOddForSymbol(x.getName()).probability).ToList(), "symbol types on reel " + reel)];
		List<SymbolDimensions> ofType = items.FindAll(x => x.symbolIdentifier == type);
		Dictionary<string, int> itemOdds = odds.getOddForSymbol(type.getName()).itemOdds;
		List<int> weights = ofType.Select(x => itemOdds.ContainsKey(x.itemId) ? itemOdds[x.itemId] : x.odds).ToList();
		if (weights.Sum() == 0) {
			weights = ofType.Select(x => 1).ToList();
		}
		return ofType[pick(weights, type + " items")];
	}

	/// <summary>A weighted random index.</summary>
	static int pick(List<int> weights, string what) {
		int total = weights.Sum();
		if (total <= 0) {
			throw new InvalidOperationException("No odds for any of the " + what);
		}
		int drawn = UnityEngine.Random.Range(0, total);
		for (int i = 0; i < weights.Count; i++) {
			drawn -= weights[i];
			if (drawn < 0) {
				return i;
			}
		}
		return weights.Count - 1;
	}

	bool specialAllowed(OddsData.SYMBOLS symbol, Dictionary<OddsData.SYMBOLS, int> specialsOnBoard, bool specialOnReel) {
		int count;
		specialsOnBoard.TryGetValue(symbol, out count);
		return !(settings.LIMIT_SPECIAL_SYMBOLS_TO_ONE_PER_REEL && specialOnReel) && count < settings.QUANTITY_OF_SPECIAL_SYMBOLS;
	}

	/// <summary>Counts a special symbol on the board; false for other symbols.</summary>
	static bool countSpecial(OddsData.SYMBOLS symbol, Dictionary<OddsData.SYMBOLS, int> specialsOnBoard) {
		if (!symbol.isSpecial()) {
			return false;
		}
		int count;
		specialsOnBoard.TryGetValue(symbol, out count);
		specialsOnBoard[symbol] = count + 1;
		return true;
	}
}
