namespace MelriRia {
	/// <summary>How the view presents a spin: auto-spins hold their line wins for a shorter time.</summary>
	public enum DirectorDisplayBehaviour {
		DEFAULT_DISPLAY,
		AUTO_SPIN_DISPLAY
	}
}
