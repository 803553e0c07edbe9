using System.Collections.Generic;

/// <summary>
/// Spins fixed reel strips (ConstantReelsDefinitions): each reel stops at a random position and shows the items from
/// there down, wrapping round the strip. The odds are not used. The strips' variable symbols are drawn when the strips
/// are set, and again after every spin unless the strips keep them.
/// </summary>
public class SymbolsGeneratorConstReel : ISymbolsGenerator {
	string reelsTag;
	string[][] reels;

	public SymbolsGeneratorConstReel(string machineTag) {
		setReels(machineTag);
	}

	/// <summary>The tag of the strips in use.</summary>
	public string ReelsTag {
		get { return reelsTag; }
	}

	/// <summary>Switches to the strips of another tag, e.g. a machine's feature reels during free spins.</summary>
	public void setReels(string machineTag) {
		reelsTag = machineTag;
		reels = ConstantReelsDefinitions.getConstantReelsDefinitions(machineTag);
		ConstantReelsDefinitions.assignVariableSymbols(reels, machineTag);
	}

	public string[][] generate(int columns, int rows, List<OddsData> oddsPerReel) {
		string[][] board = new string[columns][];
		for (int reel = 0; reel < columns; reel++) {
			string[] strip = reels[reel];
			int stop = UnityEngine.Random.Range(0, strip.Length);
			board[reel] = new string[rows];
			for (int row = 0; row < rows; row++) {
				board[reel][row] = strip[(stop + row) % strip.Length];
			}
		}
		if (ConstantReelsDefinitions.ShouldResetReelAfterSpin(reelsTag)) {
			setReels(reelsTag);
		}
		return board;
	}
}
