namespace MelriRia.Bonuses {
	/// <summary>Makes the generator that splits a bonus score into the shares a bonus game shows.</summary>
	public static class BonusResultsGeneratorFactory {
		public enum BonusResultsGeneratorType {
			LimitedLengthWithCompletionReward
		}

		public static IBonusResultsGenerator GetResultsGenerator(BonusResultsGeneratorType type) {
			return new LimitedLengthBonusResultsGeneratorWithCompletionReward();
		}
	}
}
