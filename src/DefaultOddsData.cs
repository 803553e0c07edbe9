using System.Collections.Generic;
using MelriRia;

/// <summary>
/// The odds used before the server's first reply and after a reply that cannot be read: for every reel, each symbol
/// type of the machine weighs SymbolOdds[type] when the settings list it, else the sum of its items' odds.
/// </summary>
public static class DefaultOddsData {
	public static OddsTypeData getDefaultOdds(MachineSettings settings) {
		List<int> typeOdds = settings.SYMBOL_ODDS_LIST;
		bool hasJackpot = settings.JACKPOT_CONFIGURATION.hasJackpot || settings.PROGRESSIVE_JACKPOT_CONFIGURATION.hasProgressiveJackpot;
		OddsData odds = new OddsData();
		Dictionary<OddsData.SYMBOLS, int> itemSums = new Dictionary<OddsData.SYMBOLS, int>();
		foreach (SymbolDimensions symbol in settings.HEIGHT_CONFIGURATION.symbols) {
			int sum;
			itemSums.TryGetValue(symbol.symbolIdentifier, out sum);
			itemSums[symbol.symbolIdentifier] = sum + symbol.odds;
			odds.setOddsForSymbol(symbol.symbolIdentifier, symbol.itemId, symbol.odds);
		}
		foreach (KeyValuePair<OddsData.SYMBOLS, int> type in itemSums) {
			int index = (int)type.Key;
			bool listed = typeOdds != null && index < typeOdds.Count;
			odds.setOddForSymbol(type.Key, listed ? typeOdds[index] : type.Value);
		}
		if (!hasJackpot) {
			odds.setOddForSymbol(OddsData.SYMBOLS.JACKPOT, 0);
		}
		// Every reel has the same odds, each in its own copy.
		List<OddsData> reels = new List<OddsData>();
		for (int reel = 0; reel < settings.GetMachineTableDimensions().numOfColumns; reel++) {
			reels.Add(new OddsData(odds));
		}
		FlyingSackData sackOdds = new FlyingSackData();
		sackOdds.LoadDefaults();
		return new OddsTypeData { Type = OddsType.RegularSpinsOdds, Odds = reels, MaxSpinsDuration = 0, FlyingSackOdds = sackOdds };
	}
}
