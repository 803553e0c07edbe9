namespace MelriRia {
	/// <summary>The bonus game's score range, or a fixed set of scores.</summary>
	[System.Serializable]
	public class BonusConfiguration {
		public bool hasBonus;
		public int minBonusValue = 25;
		public int maxBonusValue = 250;
		public bool fixedOptionBonus;
		public FixedOptionBonusType fixedOptionBonusType;
	}
}
