namespace MelriRia {
	/// <summary>The open settings popup.</summary>
	public interface ISettingsScreen {
	}
}
