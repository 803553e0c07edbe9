namespace MelriRia {
	/// <summary>Shows a coin rain's reward on a panel that opens for the rain only.</summary>
	public class CoinRainDisplayer : SideExperienceDisplayer {
		public CoinRainDisplayer(string tag) : base(SideExperienceDataType.COIN_RAIN, "CoinRain", tag, null) {
		}
	}
}
