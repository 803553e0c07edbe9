namespace MelriRia {
	/// <summary>
	/// What one side experience did on a spin (one entry of the result set's side-experience data), for the
	/// displayers. The amount is the reward it pays on this spin, 0 while it only makes progress.
	/// </summary>
	public class SideExperienceWin : IWin {
		public readonly ISideExperienceResultData data;

		public SideExperienceWin(ISideExperienceResultData data) {
			this.data = data;
		}

		public WIN_TYPE getWinType() {
			return WIN_TYPE.SIDE_EXPERIENCE;
		}

		public long getWinAmount() {
			var progress = data as SideExperienceResultData;
			var coinRain = data as CoinRainSideExperienceResultData;
			return progress != null ? progress.reward : coinRain != null ? coinRain.winAmount : 0;
		}
	}
}
