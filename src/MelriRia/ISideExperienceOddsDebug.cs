namespace MelriRia {
	/// <summary>Marks odds parsers that keep a copy of the last parsed values for inspection.</summary>
	public interface ISideExperienceOddsDebug {
	}
}
