using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One win of a spin: the line (0 for special, ways and match-any wins), its cells as (reel, row), the amount and the
/// symbol. For special symbols the amount is the pay table value (free spins, bonus multiplier, jackpot halves).
/// </summary>
public class LineWinData {
	public int lineIndex;
	public List<Vector2> winningSymbols;
	public long winAmount;
	public OddsData.SYMBOLS symbolType;

	public LineWinData(int lineIndex, List<Vector2> winningSymbols, long winAmount, OddsData.SYMBOLS symbolType) {
		this.lineIndex = lineIndex;
		this.winningSymbols = winningSymbols;
		this.winAmount = winAmount;
		this.symbolType = symbolType;
	}
}
