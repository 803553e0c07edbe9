namespace PaytableData {
	/// <summary>How a cascade machine animates its collapses; nothing reads it yet.</summary>
	[System.Serializable]
	public class CascadeAnimationSettings {
	}
}
