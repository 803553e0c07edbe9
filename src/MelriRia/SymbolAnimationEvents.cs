namespace MelriRia {
	/// <summary>The moments a symbol can animate for.</summary>
	public enum SymbolAnimationEvents {
		ON_WINNING_LINE_DRAWING
	}
}
