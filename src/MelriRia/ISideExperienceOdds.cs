namespace MelriRia {
	/// <summary>A side experience's part of the odds reply: the entry whose name equals getOddsUniqueName().</summary>
	public interface ISideExperienceOdds {
		string getOddsUniqueName();
		void Parse(JSONObject jsonObject);
	}
}
