using System;
using System.Collections.Generic;

/// <summary>
/// One reel's odds: a weight per symbol type, and optional weights of the item ids inside a type.
/// Every type starts at weight 0.
/// </summary>
public class OddsData {
	/// <summary>NORMAL_1..8, SCATTER, BONUS, WILD, JACKPOT keep the server's reel order (0..11).</summary>
	public enum SYMBOLS {
		NORMAL_1, NORMAL_2, NORMAL_3, NORMAL_4, NORMAL_5, NORMAL_6, NORMAL_7, NORMAL_8,
		SCATTER, BONUS, WILD, JACKPOT, NORMAL_9, NORMAL_10, NORMAL_11
	}

	public class SymbolOdds {
		public int probability;
		public Dictionary<string, int> itemOdds = new Dictionary<string, int>();
	}

	readonly Dictionary<string, SymbolOdds> odds = new Dictionary<string, SymbolOdds>();

	public OddsData() {
		foreach (SYMBOLS symbol in Enum.GetValues(typeof(SYMBOLS))) {
			odds[symbol.getName()] = new SymbolOdds();
		}
	}

	public OddsData(OddsData other) : this() {
		foreach (KeyValuePair<string, SymbolOdds> entry in other.odds) {
			odds[entry.Key].probability = entry.Value.probability;
			odds[entry.Key].itemOdds = new Dictionary<string, int>(entry.Value.itemOdds);
		}
	}

	public void setOddForSymbol(SYMBOLS symbol, int probability) {
		odds[symbol.getName()].probability = probability;
	}

	public void setOddsForSymbol(SYMBOLS symbol, string itemId, int probability) {
		odds[symbol.getName()].itemOdds[itemId] = probability;
	}

	/// <summary>Null for a name that is no symbol type.</summary>
	public SymbolOdds getOddForSymbol(string name) {
		SymbolOdds symbolOdds;
		return odds.TryGetValue(name, out symbolOdds) ? symbolOdds : null;
	}
}
