namespace MelriRia {
	/// <summary>Replaced by MachineSettingsData.SymbolOdds; kept on the settings component, nothing reads it.</summary>
	[System.Serializable]
	public class SymbolOddsTableData {
	}
}
