using System.Collections.Generic;
using UnityEngine;

namespace MelriRia.Bonuses {
	/// <summary>
	/// Splits a score into 1 to maxLength shares, each a positive multiple of the denomination. A split that reaches
	/// maxLength gets one share more, its completion reward, when the score has enough denominations for it. The
	/// shares always add up to the score (a multiple of the denomination).
	/// </summary>
	public class LimitedLengthBonusResultsGeneratorWithCompletionReward : IBonusResultsGenerator {
		public List<BonusResultEntry> GenerateBonusResults(int total, int maxLength, int denomination) {
			int units = total / denomination;
			int length = Random.Range(1, Mathf.Min(maxLength, units) + 1);
			if (length == maxLength && units > maxLength) {
				length++;
			}
			// Each share gets one denomination, the rest are dealt out one by one at random.
			int[] shares = new int[length];
			for (int i = 0; i < units; i++) {
				shares[i < length ? i : Random.Range(0, length)]++;
			}
			var entries = new List<BonusResultEntry>();
			foreach (int share in shares) {
				entries.Add(new BonusResultEntry((long)share * denomination));
			}
			return entries;
		}
	}
}
