/*
 * Carries the coin amount won by a coin rain, fixed at construction, and reports its type as
 * COIN_RAIN.
 */
using UnityEngine;

namespace MelriRia
{
public class CoinRainSideExperienceResultData : ISideExperienceResultData 
{
	private long _winAmount;
	public long winAmount
	{
		get { return _winAmount; }
		private set { _winAmount = value; }
	}
	public CoinRainSideExperienceResultData(long winAmount)
	{
		this.winAmount = winAmount;
	}

	public SideExperienceDataType type
	{
		get { return SideExperienceDataType.COIN_RAIN; }
	}
}
}
