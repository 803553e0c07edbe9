public static class SymbolsExtensions {
	/// <summary>The name odds are kept under.</summary>
	public static string getName(this OddsData.SYMBOLS symbol) {
		return symbol.ToString();
	}

	/// <summary>Scatter, bonus and jackpot: limited per reel and board when drawn, and never overwritten by a side experience.</summary>
	public static bool isSpecial(this OddsData.SYMBOLS symbol) {
		return symbol == OddsData.SYMBOLS.SCATTER || symbol == OddsData.SYMBOLS.BONUS || symbol == OddsData.SYMBOLS.JACKPOT;
	}
}
