/// <summary>Shared analytics parameter names.</summary>
public static class AdjustCommon {
	/// <summary>The odds id the spins are played with; the same name the cascade service and the spin report use.</summary>
	public const string SPIN_ODDS = "odds_id";
}
