namespace MelriRia {
	/// <summary>
	/// The odds of the puzzle, wild dragon and side bar experiences: a count (about one spin in count wins a piece or
	/// a dragon; count symbols fill the bar) and a multiplier of the total bet (not used by the dragon), kept at their
	/// defaults until the server sends an entry named after the experience.
	/// </summary>
	public class SideExperienceOdds : ISideExperienceOdds {
		public const string COUNT_KEY = "count";
		public const string TOTAL_BET_MODIFIER_KEY = "totalBetModifier";

		SideExperienceDataType dataType;
		int defaultCount;
		float defaultTotalBetModifier;

		public int count { get; private set; }
		public float totalBetModifier { get; private set; }

		public SideExperienceOdds(SideExperienceDataType dataType, int defaultCount, float defaultTotalBetModifier) {
			this.dataType = dataType;
			this.defaultCount = defaultCount;
			this.defaultTotalBetModifier = defaultTotalBetModifier;
			LoadDefaults();
		}

		/// <summary>A matching entry with a missing value, a count below 1 or a negative modifier falls back to both defaults.</summary>
		public void Parse(JSONObject jsonObject) {
			if (!JSONObjectExtensions.hasFieldOfType(jsonObject, C.R(33422), JSONObject.Type.STRING)
				|| jsonObject.GetField(C.R(33422)).str != getOddsUniqueName()) {
				return;
			}
			if (JSONObjectExtensions.hasFieldOfType(jsonObject, COUNT_KEY, JSONObject.Type.NUMBER)
				&& JSONObjectExtensions.hasFieldOfType(jsonObject, TOTAL_BET_MODIFIER_KEY, JSONObject.Type.NUMBER)
				&& jsonObject.GetField(COUNT_KEY).n >= 1 && jsonObject.GetField(TOTAL_BET_MODIFIER_KEY).n >= 0) {
				count = (int)jsonObject.GetField(COUNT_KEY).n;
				totalBetModifier = jsonObject.GetField(TOTAL_BET_MODIFIER_KEY).f;
			} else {
				LogManager.sharedManager.LogError("bad " + getOddsUniqueName() + " odds");
				LoadDefaults();
			}
		}

		void LoadDefaults() {
			count = defaultCount;
			totalBetModifier = defaultTotalBetModifier;
		}

		public string getOddsUniqueName() {
			return dataType.ToString();
		}
	}
}
