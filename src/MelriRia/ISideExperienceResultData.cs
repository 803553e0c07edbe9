namespace MelriRia {
	/// <summary>What a side experience or cascade step left on a ResultSet for the view.</summary>
	public interface ISideExperienceResultData {
		SideExperienceDataType type { get; }
	}
}
