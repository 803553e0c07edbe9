namespace MelriRia {
	/// <summary>A machine background that has a free-spins look.</summary>
	public interface IBackgroundChanger {
		void ChangeBackground();
		void RestoreBackground();
	}
}
