public static class SymbolsExtensions {
	/// <summary>The name odds are kept under.</summary>
	public static string getName(this OddsData.SYMBOLS symbol) {
		return symbol.ToString();
	}
}
