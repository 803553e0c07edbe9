/*
 * Works out a jackpot payout from a machine's data for a given bet and match count. When
 * progressive jackpots are configured, it picks the highest tier whose minimum bet and match count
 * are both met, and records that tier in JackpotType. Otherwise it returns the machine's single
 * jackpot.
 */
namespace MelriRia {
	public class ProgressiveJackpot : IJackpot {
		private IMachineData machineData;

		private ProgressiveJackpotConfiguration jackpotConfiguration;

		private int bet;

		/// <summary>
		/// Set only inside getWinAmountByNumOfMatches, so it should be read after that call. It is
		/// left unchanged on the non-progressive path.
		/// </summary>
		private eJackpotType jackpotType;

		public ProgressiveJackpot (ProgressiveJackpotConfiguration jackpotConfiguration, IMachineData machineData, int bet) {
			this.bet = bet;
			this.machineData = machineData;
			this.jackpotConfiguration = jackpotConfiguration;
		}

		public long getWinAmountByNumOfMatches (int numOfMatches) {
			// One is added before the tier check, so 4 matches are compared as 5.
			return this.getJackpotPriceByNumOfMatches(numOfMatches + 1);
		}

		public eJackpotType JackpotType {
			get {
				return this.jackpotType;
			}
		}

		private long getJackpotPriceByNumOfMatches(int numOfMatches) {
			if (jackpotConfiguration != null && this.jackpotConfiguration.hasProgressiveJackpot)
			{
				long currentJackpot = 0;

				// Reset on each call, so a tier found by an earlier call does not carry over.
				this.jackpotType = eJackpotType.REGULAR;

				foreach (ProgressiveJackpotParams jackpotParams in jackpotConfiguration.progressiveJackpots)
				{
					if (bet >= jackpotParams.minimumBet && numOfMatches >= jackpotParams.numOfMatches)
					{
						switch (jackpotParams.jackpotType)
						{
							case eJackpotType.BRONZE:
								// Only a tier that compares greater than the current one replaces
								// it. List order does not matter, and a lower tier never overrides
								// a higher one.
								if (eJackpotType.BRONZE > this.jackpotType)
								{
									currentJackpot = machineData.BronzeJackpot;
									this.jackpotType = eJackpotType.BRONZE;
								}
							break;
							case eJackpotType.SILVER:
								if (eJackpotType.SILVER > this.jackpotType)
								{
									currentJackpot = machineData.SilverJackpot;
									this.jackpotType = eJackpotType.SILVER;
								}
							break;
							case eJackpotType.GOLD:
							if (eJackpotType.GOLD > this.jackpotType)
								{
									currentJackpot = machineData.GoldJackpot;
									this.jackpotType = eJackpotType.GOLD;
								}
							break;
						}
					}
				}

				// 0 with JackpotType REGULAR when no configured entry qualifies.
				return currentJackpot;
			}
			else
				return machineData.Jackpot;	
		}
	}
}
