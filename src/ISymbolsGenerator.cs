using System.Collections.Generic;

public interface ISymbolsGenerator {
	/// <summary>Item ids indexed [reel][row], with oddsPerReel[reel] for each reel.</summary>
	string[][] generate(int columns, int rows, List<OddsData> oddsPerReel);
}
