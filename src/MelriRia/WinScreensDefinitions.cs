namespace MelriRia {
	/// <summary>The win screens a machine shows; nothing reads it yet.</summary>
	[System.Serializable]
	public class WinScreensDefinitions {
	}
}
