using UnityEngine;

/// <summary>Draws the flying sack of a spin from the sack odds; the diamond (big) sack is tried first.</summary>
public class FlyingSackGenerator {
	bool enableFlyingSack;
	bool enableDiamondSack;

	public class SackWin {
		/// <summary>A multiple of the total bet.</summary>
		public int winAmount;
		public SackWinType sackType;

		public SackWin(int winAmount, SackWinType sackType) {
			this.winAmount = winAmount;
			this.sackType = sackType;
		}
	}

	public FlyingSackGenerator(bool enableFlyingSack, bool enableDiamondSack) {
		this.enableFlyingSack = enableFlyingSack;
		this.enableDiamondSack = enableDiamondSack;
	}

	/// <summary>Null when no sack flies on this spin.</summary>
	public SackWin GenerateSackWin(FlyingSackData odds, int spinsSinceLastSack) {
		if (enableDiamondSack && draw(odds.diamond_probability, odds.diamond_minIntervalBetweenSacks, spinsSinceLastSack)) {
			return new SackWin(Random.Range(odds.diamond_minWinAmount, odds.diamond_maxWinAmount + 1), SackWinType.BIG);
		}
		if (enableFlyingSack && draw(odds.probability, odds.minIntervalBetweenSacks, spinsSinceLastSack)) {
			return new SackWin(Random.Range(odds.minWinAmount, odds.maxWinAmount + 1), SackWinType.SMALL);
		}
		return null;
	}

	static bool draw(int probability, int minInterval, int spinsSinceLastSack) {
		return spinsSinceLastSack >= minInterval && Random.Range(0, 100) < probability;
	}
}
