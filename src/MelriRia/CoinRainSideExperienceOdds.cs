/*
 * Holds the coin-rain odds: how rarely rain is rolled and the total-bet multiplier for its reward.
 * Defaults are loaded on construction. Parse overwrites them from a server entry whose name field
 * equals COIN_RAIN, and falls back to the defaults when that entry lacks either number.
 */
using UnityEngine;

namespace MelriRia
{
public class CoinRainSideExperienceOdds : ISideExperienceOdds, ISideExperienceOddsDebug
{

	private int _lastParsedOnceEveryXSpins;
	private float _lastParsedTotalBetModifier;

	private int _onceEveryXSpins;
	public int onceEveryXSpins
	{
		get { return _onceEveryXSpins; }
		private set { _onceEveryXSpins = value; }
	}

	private float _totalBetModifier;
	public float totalBetModifier
	{
		get { return _totalBetModifier; }
		private set { _totalBetModifier = value; }
	}

	public CoinRainSideExperienceOdds()
	{
		LoadDevaolts();
	}

	public void Parse(JSONObject jsonObject)
	{
		bool formatCorrect = true;
		// An entry whose name field is missing or different changes nothing and logs no error.
		if (JSONObjectExtensions.hasFieldOfType(jsonObject, C.R(33422), JSONObject.Type.STRING))
		{
			if (string.Equals(jsonObject.GetField(C.R(33422)).str, getOddsUniqueName()))
			{

				if (JSONObjectExtensions.hasFieldOfType(jsonObject, C.R(57782), JSONObject.Type.NUMBER))
				{
					// The number is truncated toward zero, so 299.9 becomes 299.
					onceEveryXSpins = (int)jsonObject.GetField(C.R(57782)).n;
				}
				else
				{
					formatCorrect = false;
				}

				if (JSONObjectExtensions.hasFieldOfType(jsonObject, C.R(57813), JSONObject.Type.NUMBER))
				{
					totalBetModifier = jsonObject.GetField(C.R(57813)).f;
				}
				else
				{
					formatCorrect = false;
				}
			}
		}
		// Defaults replace both values, including one that was read successfully above.
		if (!formatCorrect)
		{
			LogManager.sharedManager.LogError(C.R(57846));
			LoadDevaolts();
		}

		_lastParsedOnceEveryXSpins = onceEveryXSpins;
		_lastParsedTotalBetModifier = totalBetModifier;

	}

	private void LoadDevaolts()
	{
		onceEveryXSpins = 300;
		totalBetModifier = 3f;
	}

	public string getOddsUniqueName()
	{
		return SideExperienceDataType.COIN_RAIN.ToString();
	}

	public SideExperienceDataType getDataType()
	{
		return SideExperienceDataType.COIN_RAIN;
	}
}
}
