namespace MelriRia {
	/// <summary>One progressive tier: the bet and the number of jackpot symbols it needs, its start and its rise.</summary>
	[System.Serializable]
	public class ProgressiveJackpotParams {
		public eJackpotType jackpotType;
		public int minimumBet;
		public int numOfMatches;
		public long initialJackpot;
		public int jackpotRisePerTick;
	}
}
