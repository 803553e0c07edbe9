namespace MelriRia {
	/// <summary>What a side experience left on one cell of the board.</summary>
	public interface ISideExperienceSymbolData {
		SideExperienceDataType type { get; }
	}
}
