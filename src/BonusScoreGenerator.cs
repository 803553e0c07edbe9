using UnityEngine;

/// <summary>Draws the score a bonus game hands out: from min to max in steps of the lowest denomination.</summary>
public class BonusScoreGenerator {
	int denomination;
	int minBonusValue;
	int maxBonusValue;

	public BonusScoreGenerator(int lowestBonusDenomination, int minBonusValue, int maxBonusValue) {
		this.denomination = Mathf.Max(1, lowestBonusDenomination);
		this.minBonusValue = minBonusValue;
		this.maxBonusValue = Mathf.Max(minBonusValue, maxBonusValue);
	}

	public int GenerateBonusScore() {
		int steps = (maxBonusValue - minBonusValue) / denomination;
		return minBonusValue + Random.Range(0, steps + 1) * denomination;
	}
}
