/*
 * Runs one spin end to end for a player on one machine. calculateSpin charges the bet unless free
 * spins remain, picks the regular or free-spin pay table, generates the grid with current odds,
 * and lets side experiences alter it. It prices the grid through SpinResultsCalcualtor, updates
 * free-spin and sack counters, adds side-experience rewards, credits balance and score and checks
 * level-up. A bonus or flying sack in the result stays pending until addBonusToSpinResult or
 * addFlyingSackToSpinResult settles it, and a spin is reported to analytics only once nothing is
 * pending. setPlayer must come before spinning, since the player is charged and credited by each
 * spin.
 */
using System.Collections.Generic;
using MelriRia;
using UnityEngine;

public class SpinService : ISpinService
{
    /// <summary>
    /// Odds are re-polled on every eighth main spin, counted by NumOfSpins.
    /// </summary>
    static int NUMBER_OF_SPINS_BEFORE_POLL_ODDS = 8;

    /// <summary>
    /// Multiplies bet times lines into the score each spin adds to the player.
    /// </summary>
    public int lineNumberScoreFactor { get { return lineNumberScoreFactor_m;  } set { lineNumberScoreFactor_m = value;  } }

    int lineNumberScoreFactor_m = 1;

    protected ISymbolsGenerator symbolsGenerator;
    protected IOddsService oddService;
    protected SpinResultsCalcualtor spinResultsCalculator;

    protected FlyingSackGenerator sackGenerator;

    private IPlayer player;
    protected bool processingScatter = false;
    public List<ISideExperience> sideExperiences = new List<ISideExperience>();

    /// <summary>
    /// True during free spins; getResultSet then copies every wild of the previous grid into the
    /// new one when the machine enables sticky wilds.
    /// </summary>
    public bool stickWilds = false;

    /// <summary>
    /// Stored by getResultSet before side experiences modify the grid; sticky wilds are copied from
    /// here.
    /// </summary>
    protected ResultSet lastResult;
    protected MachineSettings machineSettings;
    protected IMachineData machineData;

    protected SpinCounters spinCounters;

    /// <summary>
    /// Bonus and sack settlement modify this result, and its pending flags decide when a spin gets
    /// reported.
    /// </summary>
    protected SpinResult lastSpinResult;
    PayTable payTable;
    PayTable freeSpinsPayTable;

    /// <summary>
    /// The odds service and symbol generator are created before prepareSideExperiences because side
    /// experiences take the generator or the calculator and register odds parsers on the service.
    /// Both pay tables are built once and swapped into the calculator per spin.
    /// </summary>
    public SpinService(MachineSettings machineSettings, IMachineData machineData)
    {
        this.machineSettings = machineSettings;
        this.machineData = machineData;
        spinCounters = new SpinCounters();
        oddService = new OddService(machineSettings);

        if (machineSettings.data.useConstantReel)
        {
            symbolsGenerator = new SymbolsGeneratorConstReel(machineSettings.MACHINE_TAG);
        }
        else
        {
            symbolsGenerator = new SymbolsGenerator(machineSettings);
        }
        payTable = new PayTable(machineSettings, false);
        freeSpinsPayTable = new PayTable(machineSettings, true);
        spinResultsCalculator = new SpinResultsCalcualtor(payTable, machineSettings.LOWEST_BONUS_DENOMINATION, machineSettings.BONUS_CONFIGURATION, machineSettings.GetMachineTableDimensions(), machineSettings.MACHINE_TABLE_TYPE, machineSettings.CALCULATION_TYPE);

        sackGenerator = new FlyingSackGenerator(machineSettings.ENABLE_FLYING_SACK, machineSettings.ENABLE_DIAMOND_SACK);
        prepareSideExperiences();
    }

    /// <summary>
    /// Adds one side experience per enabled configuration flag; only the first four register an
    /// odds parser here.
    /// </summary>
    void prepareSideExperiences()
    {
        //Prepare side experiences
        if (machineSettings.data.sideExperiencesConfiguration.hasPuzzleSideExperience)
        {
            PuzzleSideExperience puzzleSE = new PuzzleSideExperience();
            sideExperiences.Add(puzzleSE);
            oddService.addSideExperienceParser(puzzleSE.getSideExperinceOddsParser());
        }
        if (machineSettings.data.sideExperiencesConfiguration.hasWildDragonSideExperience)
        {
            WildDragonSideExperience wildDragonSE = new WildDragonSideExperience();
            sideExperiences.Add(wildDragonSE);
            oddService.addSideExperienceParser(wildDragonSE.getSideExperinceOddsParser());
        }
        if (machineSettings.data.sideExperiencesConfiguration.hasSymbolSideBarSideExperience)
        {
            SymbolSideBarSideExperience symbolSideBarSE = new SymbolSideBarSideExperience(machineSettings.MACHINE_TAG,
                    machineSettings.data.sideExperiencesConfiguration.sideBarSymbolToCollect);
            sideExperiences.Add(symbolSideBarSE);
            oddService.addSideExperienceParser(symbolSideBarSE.getSideExperinceOddsParser());
        }
        if (machineSettings.data.sideExperiencesConfiguration.hasCoinRain)
        {
            CoinRainSideExperience coinRainSE = new CoinRainSideExperience();
            sideExperiences.Add(coinRainSE);
            oddService.addSideExperienceParser(coinRainSE.getSideExperinceOddsParser());
        }
        if (machineSettings.data.sideExperiencesConfiguration.hasExpandedWilds)
        {
            ExpandedWildSideExperience expandedWilds = new ExpandedWildSideExperience(symbolsGenerator);
            sideExperiences.Add(expandedWilds);
        }
        if (machineSettings.data.sideExperiencesConfiguration.hasWildMultiplierSideExperience)
        {
            WildMultiplierSideExperience wildMultiplier = new WildMultiplierSideExperience();
            sideExperiences.Add(wildMultiplier);
        }
        if (machineSettings.data.sideExperiencesConfiguration.hasFreeSpinsConstReelChangeSideExprerience)
        {
            ConstReelsChangedDuringFreeSpinsSideExperience constReels = new 
                ConstReelsChangedDuringFreeSpinsSideExperience(this.symbolsGenerator, 
                    machineSettings.data.sideExperiencesConfiguration.featureReels);
            sideExperiences.Add(constReels);
        }
        if (machineSettings.data.sideExperiencesConfiguration.hasMatchAnySideExperience)
        {
            MatchAnySideExperience matchAnyExp = new MatchAnySideExperience(this.spinResultsCalculator, 
                machineSettings.HEIGHT_CONFIGURATION.regularSymbols);
            sideExperiences.Add(matchAnyExp);
        }
    }

    /// <summary>
    /// Parsers of the existing side experiences are registered again on the new service, since the
    /// constructor registered them on the previous one.
    /// </summary>
    public void setOddsService(IOddsService oddsService)
    {
        this.oddService = oddsService;
        foreach (ISideExperience sideExperience in sideExperiences)
        {
            if (sideExperience.getSideExperinceOddsParser() != null)
            {
                oddsService.addSideExperienceParser(sideExperience.getSideExperinceOddsParser());
            }
        }
    }

    public void setPlayer(IPlayer player)
    {
        this.player = player;
        // Odds are polled as soon as the player is known, with the machine's configured line
        // count.
        oddService.pollOdds(player, (int)machineSettings.NUMBER_OF_LINES);
    }

    public ResultSet getLastResultSet()
    {
        return this.lastResult;
    }

    public virtual ResultSet getResultSet(int columns, int rows)
    {
        List<OddsData> odds = oddService.getCurrentOdds(spinCounters).Odds;
        var resultSet = new ResultSet(machineSettings.HEIGHT_CONFIGURATION, machineSettings.GetMachineTableDimensions());
        resultSet.setActualAndVisibleSymbols(symbolsGenerator.generate(columns, rows, odds));
      
        // The sack roll uses the spins since the last sack, which calculateSpin resets when a sack
        // appears.
        resultSet.SackWin = this.sackGenerator.GenerateSackWin(this.oddService.getSackOdds(),
            this.spinCounters.NumOfSpinsBetweenFlyingSack);

        if (machineSettings.ENABLE_STICKY_WILDS)
        {
            if (this.stickWilds && lastResult != null)
            {
                for (int i = 0; i < lastResult.actualSymbols.Length; i++)
                {
                    for (int j = 0; j < lastResult.actualSymbols[i].Length; j++)
                    {
                        if (lastResult.actualSymbols[i][j].symbolIdentifier == (int)OddsData.SYMBOLS.WILD)
                        {
                            // All wilds become old wild after freeSpin
                            resultSet.actualSymbols[i][j].symbolIdentifier = (int)OddsData.SYMBOLS.WILD;
                            resultSet.actualSymbols[i][j].itemIdentifier = OddsData.SYMBOLS.WILD.ToString();
                        }
                    }
                }
            }
        }

        lastResult = resultSet.Clone();
        return resultSet;
    }

    public void addInitialSideExperienceData(ResultSet result)
    {
        foreach (ISideExperience experience in sideExperiences)
        {
            experience.addSideExperienceInitialData(result);
        }
    }

    public int getCurrentFreeSpins()
    {
        return this.spinCounters.CurrentFreeSpins;
    }

    public ISpinResult spin(int bet, int lines)
    {
        return this.calculateSpin(bet, lines, true);
    }

    public bool hasFollowUpSpin()
    {
        //Free spins
        if (0 < spinCounters.CurrentFreeSpins)
        {
            return true;
        }

        return false;
    }

   
    private ISpinResult calculateSpin(int bet, int lines, bool isMainSpin)
    {
        // An unsettled bonus or sack is only logged; the new spin still runs and replaces
        // lastSpinResult.
        if (!didFinishCalculatingPreviousSpinScore())
        {
            LogManager.sharedManager.LogError("Score calculation not finished");
        }

        // Zeroed for free spins and used only by side experiences after calculation.
        int totalBet = bet * lines;

        bool isFreeSpin = false;

        if (isMainSpin)
        {
            // Only main spins advance the spin counters.
            spinCounters.NumOfSpins++;
            spinCounters.NumOfSpinsBetweenFlyingSack++;
            //Poll odds every few spins
            if (spinCounters.NumOfSpins%NUMBER_OF_SPINS_BEFORE_POLL_ODDS == 0)
            {
                oddService.pollOdds(this.player, lines);
            }
        }

        //Update odds_id analytics
        AnalyticsManager.sharedManager().setSharedParameter(AdjustCommon.SPIN_ODDS, oddService.getOddsId());

        //Free spins
        if (0 < spinCounters.CurrentFreeSpins)
        {
            //Set bet to zero
            totalBet = 0;
            isFreeSpin = true;
            stickWilds = true;
            spinResultsCalculator.setPayTable(freeSpinsPayTable);

        }
        else
        {
            // The bet is charged only when no free spins remain.
            player.addBalance(-bet * lines);
            stickWilds = false;
            spinResultsCalculator.setPayTable(payTable);
        }

        MachineTableDimensions dims = this.machineSettings.GetMachineTableDimensions();
        ResultSet result = this.getResultSet(dims.numOfColumns, dims.numOfRows);
        foreach (ISideExperience sideExperience in sideExperiences)
        {
            // Each side experience gets the current odds before modifying the grid, in list order.
            sideExperience.SetOddsData(oddService.getCurrentOdds(spinCounters).Odds);
            sideExperience.ModifyResultSetBeforeCalculation(result, spinCounters.NumOfSpins, stickWilds, isFreeSpin);
        }
        // The free spin is counted off once its odds were used, so the last one still gets free-spin odds.
        if (isFreeSpin)
        {
            spinCounters.CurrentFreeSpins--;
        }

        // A jackpot is built per spin; the progressive one also takes the bet.
        IJackpot jackpot = null;
        if (this.machineSettings.PROGRESSIVE_JACKPOT_CONFIGURATION.hasProgressiveJackpot)
        {
            jackpot = new ProgressiveJackpot(machineSettings.PROGRESSIVE_JACKPOT_CONFIGURATION, machineData, bet);
        }
        else
        {
            jackpot = new Jackpot(machineData.Jackpot);
        }

        SpinResult spinResult = spinResultsCalculator.calculate(result, bet, lines, jackpot, result.SackWin);
        spinResult.isFreeSpin = isFreeSpin;
        spinResult.odds_id = this.oddService.getOddsId();
        oddService.IncrementSpin();
        if (spinResult.hasScatter)
        {
            // Scatter free spins are added after this spin's decrement, so they begin with the
            // next spin.
            spinCounters.CurrentFreeSpins += spinResult.freeSpins;
        }

        if (spinResult.sackWinType != SackWinType.NONE)
        {
            // The spins-between-sacks count restarts whenever a sack appears, whether or not it is
            // caught later.
            spinCounters.NumOfSpinsBetweenFlyingSack = 0;
        }

        // Rewards join winAmount after the big-win tier was rated, so they do not change the tier.
        foreach (ISideExperience sideExperience in sideExperiences)
        {
            sideExperience.ModifyResultSetAfterCalculation(spinResult.resultSet, totalBet, stickWilds, spinResult.winAmount);
            if (sideExperience.canCompleteExperience())
            {
                long winAmount = sideExperience.getReward();
                spinResult.winAmount += winAmount;
                spinResult.sideExperincesWins += winAmount;
                sideExperience.Reset();
            }
        }

        //Add win amount to player
        player.addBalance(spinResult.winAmount);

        //Add progression to player
        player.addScore(bet * lines * lineNumberScoreFactor);
        // Counted even on free spins: bet 5 on 20 lines with factor 1 adds 100.
        spinResult.score = bet * lines * lineNumberScoreFactor;
        
        //level up
        if (LevelComponent.shouldLevelUp(player))
        {
            spinResult.hasLevelUp = true;
            spinResult.levelUpAmount = LevelComponent.getLevelUpBonus(player.getLevel());
        }
        // The winAmount credited above holds no bonus or caught-sack pay; those are credited when
        // settled on this result.
        lastSpinResult = spinResult;

        // A spin with a pending bonus or sack is reported by whichever settlement call clears the
        // last pending flag.
        if (didFinishCalculatingPreviousSpinScore())
        {
            reportSpin();
        }

        return spinResult;
    }

    private void reportSpin()
    {
        AnalyticsManager.sharedManager().reportEvent("GameEvent", Reporter.makeSpinReport(player, lastSpinResult, 
            lastSpinResult.lines, lastSpinResult.getReportTotalBetAmount(), lastSpinResult.odds_id));
    }

    /// <summary>
    /// Must follow a spin. A missed sack pays nothing but still clears the pending flag so the spin
    /// can be reported; a caught sack pays the caller's amount, not the stored flyingSackWinAmount.
    /// </summary>
    public ISpinResult addFlyingSackToSpinResult(bool didCatchSack, long win)
    {
        if (lastSpinResult.sackWinType == SackWinType.NONE)
        {
            LogManager.sharedManager.LogError("last spin does not have sack win");
            return this.lastSpinResult;
        }

        if (didCatchSack)
        {
            lastSpinResult = (SpinResult)spinResultsCalculator.AddFlyingSackToSpinResult(win, lastSpinResult);
            player.addBalance(win);
        }

        lastSpinResult.sackWinType = SackWinType.NONE;

        if (didFinishCalculatingPreviousSpinScore())
        {
            reportSpin();
        }

        return this.lastSpinResult;
    }

    /// <summary>
    /// Pays the bonus with the caller's score, clears hasBonus and credits only bonusWin, since the
    /// spin's other wins were credited already.
    /// </summary>
    public ISpinResult addBonusToSpinResult(int bonusScore)
    {
        if (!this.lastSpinResult.hasBonus)
        {
            LogManager.sharedManager.LogError("last spin does not have bonus win");
            return this.lastSpinResult;
        }

        this.lastSpinResult = (SpinResult)spinResultsCalculator.AddBonusScoreToWinResult(bonusScore, this.lastSpinResult);
        lastSpinResult.hasBonus = false;
        player.addBalance(lastSpinResult.bonusResult.bonusWin);

        if (didFinishCalculatingPreviousSpinScore())
        {
            reportSpin();
        }

        return this.lastSpinResult;
    }

    /// <summary>
    /// Non-positive counts are ignored; side experiences are told about each added batch.
    /// </summary>
    public void addFreeSpinsToSpinResult(int freeSpins)
    {
        if (freeSpins > 0)
        {
            this.spinCounters.CurrentFreeSpins += freeSpins;
            foreach (ISideExperience experience in sideExperiences)
            {
                experience.OnAddedFreeSpins(freeSpins);
            }
        }
    }

    public void decreaseFreeSpinsFromSpinResult(int freeSpins)
    {
        spinCounters.CurrentFreeSpins -= freeSpins;
    }

    /// <summary>
    /// True when there was no spin yet or the last one has neither a sack nor a bonus pending.
    /// </summary>
    bool didFinishCalculatingPreviousSpinScore()
    {
        if (this.lastSpinResult != null)
        {
            return lastSpinResult.sackWinType == SackWinType.NONE && 
                !lastSpinResult.hasBonus;
        }
        return true;
    }

    public bool isFollowUpSpinScatter()
    {
        return true;
    }
}
