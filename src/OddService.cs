/*
 * Supplies the reel odds for a machine: default odds built from its settings until the server
 * answers, then per-type odds sets parsed from the response. pollOdds sends the machine's traits
 * and the names of registered side-experience parsers. OnReceiveOddsResponse fills a dictionary of
 * odds types, hands matching side-experience entries to their parsers and selects the
 * regular-spins set. getCurrentOdds then picks a set for each spin by priority. A parse failure
 * clears the dictionary and returns to the defaults.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using MelriRia;

public class OddService : IOddsService 
{
	private string _oddId;

	private bool isBonusMachine;

	private bool isJackpotMachine;

	private MachineTableType _machineTableType;

	private MachineType _machineType;

	private HeightConfiguration _heightConfiguration;

	private bool isTallWilds;

	private bool isSticky;

	private SpinSettings _spinSetting;

	private OddsTypeData _oddsTypeData;

	private readonly string _defaultOddsId = C.R(57670);

	private string machineTag;

	private List<ISideExperienceOdds> sideExperienceOddsList = new List<ISideExperienceOdds>();
	private Dictionary<OddsType, OddsTypeData> _oddsForAllTypes = new Dictionary<OddsType, OddsTypeData>();

	private MelriRia.MachineSettings _settings;

	/// <summary>
	/// Builds settings from the given flags, then takes the same path as the settings constructor.
	/// </summary>
	public OddService(bool hasBonus, bool hasJackpot, MachineTableType tableType, MachineType machineType, bool isTallWilds, bool isSticky, HeightConfiguration heightConfiguration, string machineTag)
	{
		MelriRia.MachineSettings settings = new MelriRia.MachineSettings();
		settings.data = new MelriRia.MachineSettingsData();
		settings.data.bonusConfiguration.hasBonus = hasBonus;
		settings.data.jackpotConfiguration.hasJackpot = hasJackpot;
		settings.data.machineTableType = tableType;
		settings.data.machineType = machineType;
		settings.data.enableStickyWilds = isSticky;
		settings.data.heightConfiguration = heightConfiguration;
		initSettings(settings);
	}

	public OddService(MelriRia.MachineSettings settings)
	{
		initSettings(settings);
	}

	void initSettings(MelriRia.MachineSettings settings)
	{
		_settings = settings;
		machineTag = settings.MACHINE_TAG;
		isBonusMachine = settings.BONUS_CONFIGURATION.hasBonus;
		// A regular or a progressive jackpot both count here, and either makes response parsing
		// read a twelfth odds value on each reel.
		isJackpotMachine = settings.JACKPOT_CONFIGURATION.hasJackpot || settings.PROGRESSIVE_JACKPOT_CONFIGURATION.hasProgressiveJackpot;
		_machineTableType = settings.MACHINE_TABLE_TYPE;
		_machineType = settings.MACHINE_TYPE;

		isTallWilds = settings.IsTallWilds();
		isSticky = settings.ENABLE_STICKY_WILDS;
		_heightConfiguration = settings.HEIGHT_CONFIGURATION;
		// Defaults are in place before any server response, so getCurrentOdds and getSackOdds have
		// data from the start.
		loadDefaultOdds();
	}

	public void addSideExperienceParser(ISideExperienceOdds sideExperienceOddsToAdd)
	{
		// Null parsers are ignored. A parser added twice is listed twice, so its name is also sent
		// twice.
		if(sideExperienceOddsToAdd != null)
		{
			sideExperienceOddsList.Add(sideExperienceOddsToAdd);
		}
	}

	public void loadDefaultOdds()
	{
		_oddsTypeData = DefaultOddsData.getDefaultOdds(_settings);
		_oddId = _defaultOddsId;
	}

	private string getMachinesSettingsForServerRequest(List<ISideExperienceOdds> sideExperienceInUse)
	{
		// Joins the unique names with commas: parsers named COIN_RAIN and X give COIN_RAIN,X, and
		// an empty list gives an empty string.
		string resultString = string.Empty;

		if(0 < sideExperienceInUse.Count)
		{
			resultString += sideExperienceInUse[0].getOddsUniqueName();
		}
		for(int i = 1; i < sideExperienceInUse.Count; i++)
		{
			resultString += "," + sideExperienceInUse[i].getOddsUniqueName();
		}
		return resultString;
	}

	public void pollOdds(IPlayer player, int lines)
	{
		ServerRequest request = Reporter.getStandardServerRequest(player);

		request.addFields(Reporter.makeStandardReport(player));
		request.addField(C.R(56874), lines);
		request.addField(C.R(56885), _machineType.ToString());
		request.addField(C.R(56908), _machineTableType.ToString());
		request.addField(C.R(56941), isTallWilds.ToString());
		request.addField(C.R(56964), isBonusMachine.ToString());
		request.addField(C.R(56981), isSticky.ToString());
		string mashinesSttings = getMachinesSettingsForServerRequest(sideExperienceOddsList);
		request.addField(C.R(57008), mashinesSttings);
		// The reply arrives later through OnReceiveOddsResponse, and the current odds stay in use
		// until then.
		request.sendRequest(C.R(57039), new ServerRequest.OnCompletion(this.OnReceiveOddsResponse));
	}

	public string getOddsId()
	{
		return _oddId;
	}

	public void IncrementSpin()
	{
		// Spins are counted only while the overriding set is the current one.
		// OverridingOddsConditionIsValid compares this count with MaxSpinsDuration.
		if (_oddsTypeData.Type == OddsType.OverridingOdds)
		{
			_oddsTypeData.CurrentSpinCount++;
		}    
	}

	public OddsTypeData getCurrentOdds(SpinCounters spinCounters)
	{
		// Priority order is overriding, then free spins, then regular. When no set matches, the
		// previous selection, such as the defaults, is returned unchanged.
		if (OverridingOddsConditionIsValid(spinCounters))
		{
			_oddsTypeData = _oddsForAllTypes[OddsType.OverridingOdds];
		} 
		else if (FreeSpinsOddsConditionIsValid(spinCounters))
		{
			_oddsTypeData = _oddsForAllTypes[OddsType.FreeSpinsOdds];
		}
		else if (RegularSpinsOddsConditionIsValid(spinCounters))
		{
			_oddsTypeData = _oddsForAllTypes[OddsType.RegularSpinsOdds];
		}

		return _oddsTypeData;
	}

	private bool OverridingOddsConditionIsValid(SpinCounters spinCounters)
	{
		bool result = false;

		if (_oddsForAllTypes.ContainsKey(OddsType.OverridingOdds))
		{
			OddsTypeData overridingOdds = _oddsForAllTypes[OddsType.OverridingOdds];
			// Example: with MaxSpinsDuration 5, the set stays valid for counts 0 to 4 and stops at
			// 5. A duration of 0 turns it off.
			result = (overridingOdds.MaxSpinsDuration != 0 && overridingOdds.CurrentSpinCount != overridingOdds.MaxSpinsDuration);
		}

		return result;
	}

	private bool FreeSpinsOddsConditionIsValid(SpinCounters spinCounters)
	{
		bool result = false;

		if (_oddsForAllTypes.ContainsKey(OddsType.FreeSpinsOdds))
		{
			// A null spinCounters counts as having no free spins.
			result = (spinCounters != null && spinCounters.CurrentFreeSpins > 0);
		}

		return result;
	}

	private bool RegularSpinsOddsConditionIsValid(SpinCounters spinCounters)
	{
		bool result = false;

		if (_oddsForAllTypes.ContainsKey(OddsType.RegularSpinsOdds))
		{
			// Regular odds apply whenever the server sent them.
			result = true;
		}

		return result;
	}

	public FlyingSackData getSackOdds()
	{
		// Reads from the current selection, so it follows the last getCurrentOdds call or response
		// parse.
		return _oddsTypeData.FlyingSackOdds;
	}

	private void ReportMassiveEvent()
	{
		
	}

	private void ReportTestReceiveEvent()
	{
		
	}

	private void OnReceiveOddsResponse(ServerResponse response) 
	{
		LogManager.sharedManager.Log(C.R(57080) + response.text);

		try
		{
			// Everything below runs inside one try, so an unknown odds type or a repeated one
			// falls to the catch and restores the defaults.
			JSONObject responseJson = new JSONObject(response.text, false);
			JSONObject oddsJson = responseJson.GetField(C.R(57109));
			JSONObject sideExperiencesJson = responseJson.GetField(C.R(57008));
			if (oddsJson)
			{
				// The dictionary is replaced only when an odds block is present. Otherwise the
				// previous sets stay.
				_oddsForAllTypes = new Dictionary<OddsType, OddsTypeData>();
				JSONObject oddsTypesJson = oddsJson.GetField(C.R(57126));
				for (int i = 0; i < oddsTypesJson.Count; i++)
				{
					JSONObject oddsTypeJson = oddsTypesJson[i];
					JSONObject reelsJson = oddsTypeJson.GetField(C.R(57153));
					// The type name must match an OddsType member exactly, or Enum.Parse throws.
					OddsType oddsType = (OddsType)Enum.Parse(typeof(OddsType), oddsTypeJson.GetField(C.R(57190)).str);
					int maxSpinsDuration = (int)oddsTypeJson.GetField(C.R(57207)).f;
					// Per-item odds come from the response root, not from this type's entry, so
					// every odds type gets the same per-item values for reel j.
					JSONObject symbolOddsJson = responseJson.GetField(C.R(57240));
					List<OddsData> list = new List<OddsData>();
					OddsTypeData oddsTypeData = new OddsTypeData();
					FlyingSackData flyingSackData = new FlyingSackData();
					oddsTypeData.Type = oddsType;
					oddsTypeData.Odds = list;
					oddsTypeData.MaxSpinsDuration = maxSpinsDuration;
					oddsTypeData.FlyingSackOdds = flyingSackData;
					// The reel list is filled after this entry is stored, and as a List it is
					// shared with the stored entry.
					_oddsForAllTypes.Add(oddsType, oddsTypeData);
					Debug.Log(string.Format(C.R(57265), oddsType, maxSpinsDuration));
					for (int j = 0; j < reelsJson.Count; j++)
					{
						JSONObject reelJson = reelsJson[j];
						OddsData oddsData = new OddsData();
						// Each reel array gives the odds in a fixed order: indices 0 to 7 for
						// NORMAL_1 to NORMAL_8, then SCATTER, BONUS and WILD at indices 8 to 10.
						oddsData.setOddForSymbol(OddsData.SYMBOLS.NORMAL_1, (int)reelJson[0].f);
						oddsData.setOddForSymbol(OddsData.SYMBOLS.NORMAL_2, (int)reelJson[1].f);
						oddsData.setOddForSymbol(OddsData.SYMBOLS.NORMAL_3, (int)reelJson[2].f);
						oddsData.setOddForSymbol(OddsData.SYMBOLS.NORMAL_4, (int)reelJson[3].f);
						oddsData.setOddForSymbol(OddsData.SYMBOLS.NORMAL_5, (int)reelJson[4].f);
						oddsData.setOddForSymbol(OddsData.SYMBOLS.NORMAL_6, (int)reelJson[5].f);
						oddsData.setOddForSymbol(OddsData.SYMBOLS.NORMAL_7, (int)reelJson[6].f);
						oddsData.setOddForSymbol(OddsData.SYMBOLS.NORMAL_8, (int)reelJson[7].f);
						oddsData.setOddForSymbol(OddsData.SYMBOLS.SCATTER, (int)reelJson[8].f);
						oddsData.setOddForSymbol(OddsData.SYMBOLS.BONUS, (int)reelJson[9].f);
						oddsData.setOddForSymbol(OddsData.SYMBOLS.WILD, (int)reelJson[10].f);
						if (isJackpotMachine)
						{
							oddsData.setOddForSymbol(OddsData.SYMBOLS.JACKPOT, (int)reelJson[11].f);
						}
						else
						{
							// Machines without a jackpot get jackpot odds of 0 and need only 11
							// values on each reel.
							oddsData.setOddForSymbol(OddsData.SYMBOLS.JACKPOT, 0);
						}
						if (symbolOddsJson[j] != null)
						{
							JSONObject reelSymbolOddsJson = symbolOddsJson[j];
							if (reelSymbolOddsJson.keys != null)
							{
								foreach (string itemId in reelSymbolOddsJson.keys)
								{
									// Item ids not in the height configuration are skipped without
									// a log.
									if (_heightConfiguration.hasItemID(itemId))
									{
										SymbolDimensions symbolDimension = _heightConfiguration.getSymbolDimensionByItemId(itemId);
										int odds = (int)reelSymbolOddsJson[itemId].f;
										oddsData.setOddsForSymbol(symbolDimension.symbolIdentifier, itemId, odds);
									}
								}
							}
						}
						list.Add(oddsData);
					}
					if (_machineTableType == MachineTableType.TABLE_4X4X4X3X2)
					{
						// On this table the fourth and fifth reels get no wild odds, whatever the
						// server sent. The list must hold at least five reels.
						list[3].setOddForSymbol(OddsData.SYMBOLS.WILD, 0);
						list[4].setOddForSymbol(OddsData.SYMBOLS.WILD, 0);
					}
					JSONObject flyingSackJson = oddsTypeJson.GetField(C.R(57334));
					if (flyingSackJson)
					{
						try
						{
							// If reading any of these eight fields throws, the catch below
							// replaces all sack values with defaults, including those already
							// read.
							flyingSackData.probability = (int)flyingSackJson.GetField(C.R(57351)).f;
							flyingSackData.minIntervalBetweenSacks = (int)flyingSackJson.GetField(C.R(57360)).f;
							flyingSackData.minWinAmount = (int)flyingSackJson.GetField(C.R(57377)).f;
							flyingSackData.maxWinAmount = (int)flyingSackJson.GetField(C.R(57390)).f;
							flyingSackData.diamond_probability = (int)flyingSackJson.GetField(C.R(57403)).f;
							flyingSackData.diamond_minIntervalBetweenSacks = (int)flyingSackJson.GetField(C.R(57428)).f;
							flyingSackData.diamond_minWinAmount = (int)flyingSackJson.GetField(C.R(57461)).f;
							flyingSackData.diamond_maxWinAmount = (int)flyingSackJson.GetField(C.R(57490)).f;
						}
						catch (Exception)
						{
							LogManager.sharedManager.LogError(C.R(57519));
							flyingSackData.LoadDefaults();
						}
					}
					else
					{
						// Without a sack block, only an error is logged, and the sack data keeps
						// the values of a new FlyingSackData.
						LogManager.sharedManager.LogError(C.R(57582));
					}
				}
				if (sideExperiencesJson)
				{
					// Each array entry goes to every registered parser whose unique name equals
					// the entry's name field. A value that is not an array is ignored.
					if (sideExperiencesJson.IsArray)
					{
						foreach (JSONObject sideExperienceJson in sideExperiencesJson.list)
						{
							foreach (ISideExperienceOdds sideExperienceOdds in sideExperienceOddsList)
							{
								if (JSONObjectExtensions.hasFieldOfType(sideExperienceJson, C.R(33422), JSONObject.Type.STRING))
								{
									if (string.Equals(sideExperienceJson.GetField(C.R(33422)).str, sideExperienceOdds.getOddsUniqueName()))
									{
										sideExperienceOdds.Parse(sideExperienceJson);
									}
								}
							}
						}
					}
				}
				// A response without a regular-spins set throws here, which sends control to the
				// catch and back to the defaults.
				_oddsTypeData = _oddsForAllTypes[OddsType.RegularSpinsOdds];
			}
			else
			{
				LogManager.sharedManager.LogError(C.R(57621));
			}
			// The odds id is read even when the odds block is missing.
			JSONObject oddsIdJson = responseJson.GetField(C.R(55245));
			if (oddsIdJson)
			{
				_oddId = oddsIdJson.str;
			}
		}
		catch (Exception exception)
		{
			Debug.Log(exception.StackTrace);
			LogManager.sharedManager.LogError(C.R(57621));
			// With the dictionary cleared, getCurrentOdds matches no set and keeps returning the
			// defaults loaded next. Side-experience parsers that already ran keep their parsed
			// values.
			_oddsForAllTypes = new Dictionary<OddsType, OddsTypeData>();
			loadDefaultOdds();
		}
	}
}
