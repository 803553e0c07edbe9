namespace MelriRia {
	/// <summary>The lobby's free-coins button: the machine screen's collect button in the lobby's skin.</summary>
	public class SlotBonanzaLobbyCollectButton : CollectButton {
	}
}
