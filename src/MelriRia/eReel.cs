namespace MelriRia {
	/// <summary>A reel of the machine by its column (cast to int), or All of them.</summary>
	public enum eReel {
		All = -1,
		Reel1,
		Reel2,
		Reel3,
		Reel4,
		Reel5,
		Reel6
	}
}
