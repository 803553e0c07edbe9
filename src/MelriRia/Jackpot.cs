/*
 * A regular jackpot with a fixed amount: getWinAmountByNumOfMatches ignores the match count and
 * always returns the amount given to the constructor.
 */
using UnityEngine;

namespace MelriRia
{
	public class Jackpot : IJackpot {
		private long m_jackpotWinAmount;
		
		public Jackpot (long jackpotAmount) {
			m_jackpotWinAmount = jackpotAmount;
		}

		public long getWinAmountByNumOfMatches (int numberOfMatches)
		{
			return m_jackpotWinAmount;
		}

		public eJackpotType JackpotType{
			get{return eJackpotType.REGULAR;}
		}
	}
}
