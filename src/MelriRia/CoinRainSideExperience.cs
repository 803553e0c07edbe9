/*
 * Runs a coin-rain side experience on each spin. After the result is calculated, a random draw
 * against the odds decides whether a reward, a multiple of the total bet, is added to the result
 * set as coin-rain result data and reported to analytics. The odds object is created here and
 * handed out for parsing. Reset clears the stored bet and the rain flag that canCompleteExperience
 * reports.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MelriRia
{
    public class CoinRainSideExperience : ISideExperience
    {
	    private long _totalBet;
	    private bool _didRain;

	    private CoinRainSideExperienceOdds _coinRainSideExperienceOdds;

        public CoinRainSideExperience()
	    {
		    _coinRainSideExperienceOdds = new CoinRainSideExperienceOdds();
	    }


	    public void SetOddsData(List<OddsData> oddsData)
        {
            
        }

        public bool canCompleteExperience()
        {
            return _didRain;
        }

        public bool canCompleteExperienceInCascade()
        {
            return false;
        }

        public long getReward()
        {
	        long amount = (long)(_totalBet * _coinRainSideExperienceOdds.totalBetModifier);
			// Rounds down to a multiple of 10. With the default modifier 3, a total bet of 1234
			// gives 3702, then 3700.
			amount = amount - (amount % 10);
			return amount;
        }

        public void Reset()
        {
	        _totalBet = 0;
	        _didRain = false;
        }

        public void ModifyResultSetBeforeCalculation(ResultSet resultSet, long spinCount, bool stickyWilds, bool inFreeSpins)
        {
            
        }

		public void ModifyResultSetAfterCalculation(ResultSet resultSet, long totalBet, bool stickyWilds, long winAmount)
		{
			// Stored first so that getReward in the checks below uses this spin's bet.
			_totalBet = totalBet;

			// The upper bound is exclusive, so with the default 300 this passes on one spin in 300
			// on average. A value of 0 or 1 makes it pass every time.
			if(Random.Range(0, _coinRainSideExperienceOdds.onceEveryXSpins) == 0)
			{
				// Small bets get no rain. With modifier 3, a bet of 33 gives 99, which rounds to
				// 90 and is skipped, while a bet of 34 gives 100.
				if(100 <= getReward())
				{
					// Random.Range(0, 0) returns 0, so this check always passes.
					if(Random.Range(0, 0) == 0)
					{
						_didRain = true;
						resultSet.AddSideExperienceResultData(new CoinRainSideExperienceResultData(getReward()));
						AnalyticsManager.sharedManager().reportEventWithStandardParameters("SE_Rain_Winner", new System.Collections.Generic.Dictionary<string, string>()
						{
							{"SE_Rain_Reward_Won", getReward().ToString() },
						});
					}
				}
			}
		}

		public void ModifyResultSetAfterCascade(ResultSet resultSet, List<ResultSymbolData> cascadedSymbols)
        {
            
        }

        public void addSideExperienceInitialData(ResultSet resultSet)
        {
            
        }

		public ISideExperienceOdds getSideExperinceOddsParser()
		{
			return _coinRainSideExperienceOdds;
		}

		public void OnAddedFreeSpins(int freeSpins)
		{
			
		}
	}
}
