/*
 * Runs slot spins in which winning symbols can collapse and be refilled, so one paid spin can
 * produce several result steps. handleSpinResponse either starts a sequence (charging the bet
 * unless a free spin is due, re-polling odds every eighth counted spin, drawing a fresh board and
 * sack) or, while the previous step still cascades, collapses the stored board and refills it.
 * Each step is priced by the calculator, adjusted by the side experiences and credited to the
 * player, with the running total shown on the final step. State carried between calls (board,
 * previous line wins, cascade flag, counters, last result) ties the calls together, and setPlayer
 * has to run before the first spin. A pending bonus or sack on the last result holds back its
 * report until addBonusToSpinResult or addFlyingSackToSpinResult settles it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CascadingSpinService : ISpinService
{
    protected SymbolsGenerator symbolsGenerator;

    protected IOddsService oddService;

    protected SpinResultsCalcualtor spinResultsCalculator;

    protected FlyingSackGenerator sackGenerator;

    protected MelriRia.MachineSettings machineSettings;

    protected MelriRia.IMachineData machineData;

    public List<MelriRia.ISideExperience> sideExperiences = new List<MelriRia.ISideExperience>();

    private MelriRia.IPlayer player;

    protected SpinCounters spinCounters;

    /// <summary>
    /// Sum of step wins within the current sequence. It is reset to 0 when a new sequence starts
    /// and copied into the final step's winAmount.
    /// </summary>
    private long cumulativeWinAmount;

    public ICascadeLogic cascadeLogic;

    private MelriRia.ResultSet resultSet;

    /// <summary>
    /// True when the previous step's result should collapse. The next spin call then continues that
    /// sequence instead of charging a new bet.
    /// </summary>
    private bool isLastSpinCascaded;

    /// <summary>
    /// Line wins of the last step, which collapseResultSet uses to decide which symbols to remove
    /// on the next cascade step.
    /// </summary>
    private List<LineWinData> previousLineWinsList;

    /// <summary>
    /// bet * lines for a paid spin and 0 for a free spin. It is passed to the side experiences only
    /// on the first step of a sequence.
    /// </summary>
    private int effectiveBet;

    /// <summary>
    /// Last result produced. It is null before the first spin, which shouldReportSpins treats as
    /// nothing pending.
    /// </summary>
    private CascadingSpinResult spinResult;

    /// <summary>
    /// Both pay tables are built once. One is selected through setPayTable at the start of each
    /// sequence, and cascade steps keep that choice.
    /// </summary>
    private MelriRia.CascadingPayTable regularpayTable;

    private MelriRia.CascadingPayTable freeSpinpayTable;

    /// <summary>
    /// Set only at the start of a sequence, so every cascade step of a free spin is also flagged as
    /// free.
    /// </summary>
    private bool IsFreeSpin;

    /// <summary>
    /// Odds are re-polled when the spin count is a multiple of this value, for example at counts 8,
    /// 16 and 24.
    /// </summary>
    private static int ODDS_POLLING_SEPARATION = 8;

    /// <summary>
    /// Backing field for lineNumberScoreFactor. The constructor sets it to 1.
    /// </summary>
    private int lineNumberScoreFactorValue;

    //
    // Getters and Setters
    //

    public int lineNumberScoreFactor
    {
        get
        {
            return lineNumberScoreFactorValue;
        }
        set
        {
            lineNumberScoreFactorValue = value;
        }
    }

    public CascadingSpinService(MelriRia.MachineSettings machineSettings, MelriRia.IMachineData machineData)
    {
        regularpayTable = new MelriRia.CascadingPayTable(machineSettings, false);
        freeSpinpayTable = new MelriRia.CascadingPayTable(machineSettings, true);

        lineNumberScoreFactor = 1;

        this.machineData = machineData;
        this.machineSettings = machineSettings;
        spinCounters = new SpinCounters();
        oddService = new OddService(machineSettings);
        symbolsGenerator = new SymbolsGenerator(machineSettings);
        // The calculator starts with its own non-free-spin pay table. handleSpinResponse replaces
        // it with regularpayTable or freeSpinpayTable before each sequence.
        spinResultsCalculator = new SpinResultsCalcualtor(new MelriRia.CascadingPayTable(machineSettings, false), machineSettings.LOWEST_BONUS_DENOMINATION, machineSettings.BONUS_CONFIGURATION, machineSettings.GetMachineTableDimensions(), machineSettings.MACHINE_TABLE_TYPE, machineSettings.CALCULATION_TYPE);
        sackGenerator = new FlyingSackGenerator(machineSettings.ENABLE_FLYING_SACK, machineSettings.ENABLE_DIAMOND_SACK);


        // REGULAR and MATCH_ANY share the same collapse logic. BURSTING uses its own.
        if (machineSettings.CASCADE_TYPE == MelriRia.CascadeType.REGULAR || machineSettings.CASCADE_TYPE == MelriRia.CascadeType.MATCH_ANY)
        {
            cascadeLogic = new CascadingLogic();
        }
        else if (machineSettings.CASCADE_TYPE == MelriRia.CascadeType.BURSTING)
        {
            cascadeLogic = new BurstingLogic();
        }

        // Runs last because the match-any side experience needs the already built
        // spinResultsCalculator.
        setupSideExperiences();
    }

    /// <summary>
    /// Adds one side experience per enabled configuration flag. The order of addition is the order
    /// in which they are processed on every spin. Puzzle, wild dragon, symbol sidebar and coin rain
    /// also register an odds parser here, while wild multiplier and match any do not.
    /// </summary>
    private void setupSideExperiences()
    {
        //create pyramid 
        if (machineSettings.data.sideExperiencesConfiguration.hasPuzzleSideExperience)
        {
            MelriRia.PuzzleSideExperience puzzle = new MelriRia.PuzzleSideExperience();

            sideExperiences.Add(puzzle);

            oddService.addSideExperienceParser(puzzle.getSideExperinceOddsParser());
        }

        //create wilddragon trails
        if (machineSettings.data.sideExperiencesConfiguration.hasWildDragonSideExperience)
        {
            MelriRia.WildDragonSideExperience wildDragon = new MelriRia.WildDragonSideExperience();

            sideExperiences.Add(wildDragon);

            oddService.addSideExperienceParser(wildDragon.getSideExperinceOddsParser());
        }

        //Symbol sidebar
        if (machineSettings.data.sideExperiencesConfiguration.hasSymbolSideBarSideExperience)
        {
            MelriRia.SymbolSideBarSideExperience sideBarExperience = new MelriRia.SymbolSideBarSideExperience(machineSettings.MACHINE_TAG, machineSettings.data.sideExperiencesConfiguration.sideBarSymbolToCollect);
            sideExperiences.Add(sideBarExperience);
            oddService.addSideExperienceParser(sideBarExperience.getSideExperinceOddsParser());
        }

        if (machineSettings.data.sideExperiencesConfiguration.hasCoinRain)
        {
            MelriRia.CoinRainSideExperience coinRainSideExperience = new MelriRia.CoinRainSideExperience();
            sideExperiences.Add(coinRainSideExperience);
            oddService.addSideExperienceParser(coinRainSideExperience.getSideExperinceOddsParser());
        }

        //WildMultiplier
        if (machineSettings.data.sideExperiencesConfiguration.hasWildMultiplierSideExperience)
        {
            MelriRia.WildMultiplierSideExperience wildMultiplierSideExperience = new MelriRia.WildMultiplierSideExperience();
            sideExperiences.Add(wildMultiplierSideExperience);
        }

        //Match Any
        if (machineSettings.data.sideExperiencesConfiguration.hasMatchAnySideExperience)
        {
            MelriRia.MatchAnySideExperience matchAnySideExperience = new MelriRia.MatchAnySideExperience(spinResultsCalculator, machineSettings.HEIGHT_CONFIGURATION.regularSymbols);
            sideExperiences.Add(matchAnySideExperience);
        }
    }

    /// <summary>
    /// The side experience parsers are registered again on the new service.
    /// </summary>
    public void setOddsService(IOddsService oddsService)
    {
        // This loop calls getSideExperinceOddsParser on every side experience, including the ones
        // for which setupSideExperiences registered no parser.
        oddService = oddsService;
        foreach (MelriRia.ISideExperience sideExperience in sideExperiences)
        {
            oddService.addSideExperienceParser(sideExperience.getSideExperinceOddsParser());
        }
    }

    public void setPlayer(MelriRia.IPlayer player)
    {
        this.player = player;
        // Odds are polled at once with the machine's full line count, so they are in place before
        // the first spin. spin needs the player set here for balance changes.
        oddService.pollOdds(player, (int)machineSettings.NUMBER_OF_LINES);
    }

    public virtual MelriRia.ResultSet getResultSet(int columns, int rows)
    {
        // Odds are chosen from the current spin counters. The sack draw below uses the number of
        // spins since the last sack.
        List<OddsData> currentOdds = oddService.getCurrentOdds(spinCounters).Odds;

        MelriRia.ResultSet results = new MelriRia.ResultSet(machineSettings.HEIGHT_CONFIGURATION, machineSettings.GetMachineTableDimensions());

        //setting actual and visible symbols
        results.setActualAndVisibleSymbols(this.symbolsGenerator.generate(columns, rows, currentOdds));

        results.SackWin = sackGenerator.GenerateSackWin(oddService.getSackOdds(), spinCounters.NumOfSpinsBetweenFlyingSack);

        return results;
    }

    public ISpinResult spin(int bet, int lines)
    {
        // Every call through spin counts toward the spin counters and odds polling.
        return handleSpinResponse(bet, lines, true);
    }

    public bool hasFollowUpSpin()
    {
        // A follow-up is pending while free spins remain or the last step cascaded. Either one
        // keeps isLastInSequence false.
        if (spinCounters.CurrentFreeSpins > 0 || isLastSpinCascaded)
        {
            return true;
        }

        return false;
    }

    public bool isFollowUpSpinScatter()
    {
        // A pending cascade takes priority, so this is true only when no cascade is pending and
        // free spins remain.
        if (isLastSpinCascaded)
        {
            return false;
        }

        if (spinCounters.CurrentFreeSpins > 0)
        {
            return true;
        }

        return false;
    }

    public int getCurrentFreeSpins()
    {
        return spinCounters.CurrentFreeSpins;
    }

    private CascadingSpinResult handleSpinResponse(int bet, int lines, bool updateBalance)
    {
        // This check only logs. The spin still proceeds even when a sack or bonus from the
        // previous result is unsettled.
        if (!shouldReportSpins())
        {
            MelriRia.LogManager.sharedManager.LogError("previous spin has an unreported sack or bonus win");
        }

        List<MelriRia.ResultSymbolData> cascadedSymbols = new List<MelriRia.ResultSymbolData>();

        // Captured before isLastSpinCascaded is updated further down. It picks which
        // side-experience hook runs after calculation.
        bool isNewSpin = !isLastSpinCascaded;

        if (!isLastSpinCascaded)
        {
            cumulativeWinAmount = 0L;

            cascadeLogic.reset();               // reseting the logic data

            // With updateBalance false, the spin counters and odds polling are skipped.
            if (updateBalance)
            {
                // increment the numOfSpins, and decide if we need to poll the odds
                spinCounters.NumOfSpins++;
                spinCounters.NumOfSpinsBetweenFlyingSack++;
                // Example: NumOfSpins moves from 7 to 8, and 8 % 8 == 0 triggers a poll with this
                // spin's line count.
                if (spinCounters.NumOfSpins % ODDS_POLLING_SEPARATION == 0)
                {
                    oddService.pollOdds(player, lines);
                }
            }

            MelriRia.AnalyticsManager.sharedManager().setSharedParameter("odds_id", oddService.getOddsId());

            // Example: bet 100 on 20 lines gives 2000, which is deducted from the balance for a
            // paid spin. A free spin deducts nothing and sets effectiveBet to 0.
            effectiveBet = bet * lines;
            if (spinCounters.CurrentFreeSpins > 0)
            {
                effectiveBet = 0;
                IsFreeSpin = true;

                spinResultsCalculator.setPayTable(freeSpinpayTable);
            }
            else
            {
                IsFreeSpin = false;
                player.addBalance(-bet * lines);

                spinResultsCalculator.setPayTable(regularpayTable);
            }
            MelriRia.MachineTableDimensions dims = machineSettings.GetMachineTableDimensions();
            // The board size comes from the machine dimensions, not from the caller.
            resultSet = getResultSet(dims.numOfColumns, dims.numOfRows);

            foreach (MelriRia.ISideExperience sideExperience in sideExperiences)
            {
                sideExperience.ModifyResultSetBeforeCalculation(resultSet, spinCounters.NumOfSpins, false, IsFreeSpin);
            }
            // The free spin is counted off once its odds were used, so the last one still gets free-spin odds.
            if (IsFreeSpin)
            {
                // Only the first step of a sequence consumes a free spin, so its cascade steps add
                // no further decrements.
                spinCounters.CurrentFreeSpins--;
            }
        }
        else
        {
            // Removes the previous step's winning symbols from the stored board before refilling.
            MelriRia.ResultSymbolData[][] collapsedSymbols = cascadeLogic.collapseResultSet(resultSet.actualSymbols, previousLineWinsList);            //returns the resultset after the collapse.

            // Refill odds are fetched with null counters instead of spinCounters.
            List<OddsData> currentOdds = oddService.getCurrentOdds(null).Odds;

            if (machineSettings.data.disabelSpecialSymbolsOnCascade)
            {
                // When enabled, the refill uses copies in which scatter, bonus and jackpot cannot
                // appear.
                currentOdds = setOddsToExcludeSpecialSymbols(currentOdds);
            }

            MelriRia.CascadeGenerateResultContainer cascadseGenerateResultContainer = symbolsGenerator.generate(collapsedSymbols, currentOdds);
            cascadedSymbols = cascadseGenerateResultContainer.cascadedSymbols;

            // The sack drawn with the sequence's first board carries to each new board, so the last step pays it.
            FlyingSackGenerator.SackWin sackWin = resultSet.SackWin;
            // A fresh result set keeps the previous step's calculated data from leaking into this
            // step. The cleanup call below clears side-experience result data for the same reason.
            resultSet = new MelriRia.ResultSet(machineSettings.HEIGHT_CONFIGURATION, machineSettings.GetMachineTableDimensions());
            resultSet.SackWin = sackWin;

            resultSet.setResultSymbols(cascadseGenerateResultContainer.resultSymbols);

            resultSet.CleanSideExperienceResultData();
        }

        cascadeLogic.addDataToResultSet(resultSet);
        MelriRia.IJackpot jackpot = null;
        if (machineSettings.PROGRESSIVE_JACKPOT_CONFIGURATION.hasProgressiveJackpot)
        {
            jackpot = new MelriRia.ProgressiveJackpot(machineSettings.PROGRESSIVE_JACKPOT_CONFIGURATION, machineData, bet);
        }
        else
        {
            jackpot = new MelriRia.Jackpot(machineData.Jackpot);
        }

        // The first pass is calculated without the sack, only to decide whether this step
        // collapses.
        ISpinResult regularResult = spinResultsCalculator.calculate(resultSet, bet, lines, jackpot, null, false);
        spinResult = new CascadingSpinResult(regularResult);
        spinResult.bet = bet;
        spinResult.lines = lines;
        spinResult.isFreeSpin = IsFreeSpin;
        spinResult.odds_id = oddService.getOddsId();

        // A collapsing step gets no big-win type because that is judged once on the final step.
        // Otherwise the step is recalculated with the stored sack, so only the last step carries
        // it.
        if (cascadeLogic.shouldCollapse(spinResult))
        {
            isLastSpinCascaded = true;
            spinResult.hasCascade = true;
            spinResult.bigWinType = BIG_WIN_TYPE.NONE;
        }
        else
        {
            isLastSpinCascaded = false;
            regularResult = spinResultsCalculator.calculate(resultSet, bet, lines, jackpot, resultSet.SackWin);
            spinResult = new CascadingSpinResult(regularResult);
            spinResult.lines = lines;
            spinResult.bet = bet;
            spinResult.isFreeSpin = IsFreeSpin;
            spinResult.odds_id = oddService.getOddsId();
        }

        foreach (MelriRia.ISideExperience sideExperience in sideExperiences)
        {
            // The first step reports the effective bet and its win. Later steps report only the
            // refilled symbols. A completed experience pays its reward into this step.
            if (isNewSpin)
            {
                sideExperience.ModifyResultSetAfterCalculation(spinResult.resultSet, effectiveBet, false, spinResult.winAmount);

                if (sideExperience.canCompleteExperience())
                {
                    CalcAndResetSideExperienceTotalReward(sideExperience, spinResult);
                }
            }
            else
            {
                sideExperience.ModifyResultSetAfterCascade(spinResult.resultSet, cascadedSymbols);

                if (sideExperience.canCompleteExperience())
                {
                    CalcAndResetSideExperienceTotalReward(sideExperience, spinResult);
                }
            }
        }

        // Each step's win is credited immediately. Example: steps winning 50, 30 and 0 credit
        // those amounts, and the final result shows 80.
        cumulativeWinAmount += spinResult.winAmount;   // update liveWinAmount;
        player.addBalance(spinResult.winAmount);

        if (!isLastSpinCascaded)
        {
            // Only the final step carries the sequence total. calcAndSetBigWinType grades that
            // total.
            spinResult.winAmount = cumulativeWinAmount;     // update the winAmount to the correct liveWinAmount
            calcAndSetBigWinType(bet, lines, spinResult);

            //Analytics
            if (shouldReportSpins())
            {
                reportSpinIfNecessary(spinResult);
            }

            // Score uses bet * lines even for free spins, once per sequence.
            player.addScore(bet * lines);

            spinResult.score = bet * lines;

            if (MelriRia.LevelComponent.shouldLevelUp(player))
            {
                spinResult.hasLevelUp = true;
                spinResult.levelUpAmount = MelriRia.LevelComponent.getLevelUpBonus(player.getLevel());
            }

            // Counted once per finished sequence, not once per cascade step.
            oddService.IncrementSpin();
        }

        //keep previous line wins
        previousLineWinsList = spinResult.lineWinsList;

        if (spinResult.hasScatter)
        {
            // Scatter free spins are added after this sequence's own free spin was already
            // deducted.
            spinCounters.CurrentFreeSpins += spinResult.freeSpins;
        }

        if (spinResult.sackWinType != SackWinType.NONE)
        {
            // Resetting the gap raises nothing until the next new sequence increments it again.
            spinCounters.NumOfSpinsBetweenFlyingSack = 0;
        }

        // isLastInSequence is set only after the counters above were updated, because
        // hasFollowUpSpin reads them.
        if (!hasFollowUpSpin())
        {
            spinResult.isLastInSequence = true;
        }
        else
        {
            spinResult.isLastInSequence = false;
        }

        // The next collapse works on the calculated board of this result.
        this.resultSet = spinResult.resultSet;
        return spinResult;
    }

    /// <summary>
    /// Adds a completed side experience's reward to both the step win and the side-experience
    /// total, then resets the experience so the same reward is not paid twice. It runs before the
    /// step win is credited, so the player receives the reward.
    /// </summary>
    private void CalcAndResetSideExperienceTotalReward(MelriRia.ISideExperience sideExperience, CascadingSpinResult spinResult)
    {
        long sideExpRew = sideExperience.getReward();
        spinResult.winAmount += sideExpRew;
        spinResult.sideExperincesWins += sideExpRew;
        sideExperience.Reset();
    }

    /// <summary>
    /// The win is divided by the total bet in floating point. Example: bet 10 on 20 lines is 200,
    /// and a win of 3400 is 17x, giving MEGA_WIN. Below 8x the type is left unchanged.
    /// </summary>
    private void calcAndSetBigWinType(int bet, int lines, CascadingSpinResult result)
    {
        float fullBetAmount = bet * lines;
        float winAmountMultiplier = result.winAmount / fullBetAmount;
        if (winAmountMultiplier >= 24f)
        {
            result.bigWinType = BIG_WIN_TYPE.ULTRA_WIN;
        }
        else if (winAmountMultiplier >= 16f)
        {
            result.bigWinType = BIG_WIN_TYPE.MEGA_WIN;
        }
        else if (winAmountMultiplier >= 8f)
        {
            result.bigWinType = BIG_WIN_TYPE.BIG_WIN;
        }
    }

    /// <summary>
    /// Forwards the starting board to each side experience in list order.
    /// </summary>
    public void addInitialSideExperienceData(MelriRia.ResultSet results)
    {
        foreach (MelriRia.ISideExperience se in this.sideExperiences)
        {
            se.addSideExperienceInitialData(results);
        }
    }

    private void reportSpinIfNecessary(CascadingSpinResult spinResult)
    {
        if (shouldReportSpins())
        {
            MelriRia.AnalyticsManager.sharedManager().reportEvent("spin", MelriRia.Reporter.makeSpinReport(player, spinResult, spinResult.lines, spinResult.getReportTotalBetAmount(), spinResult.odds_id));
        }
    }

    /// <summary>
    /// Reporting is allowed before any spin, or when the last result has neither a sack nor a bonus
    /// waiting to be settled.
    /// </summary>
    private bool shouldReportSpins()
    {
        if (this.spinResult != null)
        {
            bool didNotWinWithSack = this.spinResult.sackWinType == SackWinType.NONE;
            bool didNotWinWithBonus = !this.spinResult.hasBonus;

            return didNotWinWithSack && didNotWinWithBonus;
        }

        return true;
    }

    /// <summary>
    /// Builds a copy of each odds entry so the originals stay untouched. The copy gives scatter,
    /// bonus and jackpot zero weight and moves weight into NORMAL_8, NORMAL_7 and NORMAL_6.
    /// NORMAL_7 reads NORMAL_8 after it was overwritten. Example: NORMAL_7=5, NORMAL_8=4,
    /// NORMAL_9=3, NORMAL_10=2 gives NORMAL_8=7, then NORMAL_7=7+3=10.
    /// </summary>
    private List<OddsData> setOddsToExcludeSpecialSymbols(List<OddsData> currentOdds)
    {
        List<OddsData> odds = new List<OddsData>();

        for (int index = 0; index < currentOdds.Count; index++)
        {
            OddsData odd = currentOdds[index];
            OddsData newOdd = new OddsData(odd);
            odds.Add(newOdd);

            int n7Prob = newOdd.getOddForSymbol(OddsData.SYMBOLS.NORMAL_7.getName()).probability;
            int n10Prob = newOdd.getOddForSymbol(OddsData.SYMBOLS.NORMAL_10.getName()).probability;

            newOdd.setOddForSymbol(OddsData.SYMBOLS.SCATTER, 0);
            newOdd.setOddForSymbol(OddsData.SYMBOLS.NORMAL_8, n7Prob + n10Prob);

            int n8Prob = newOdd.getOddForSymbol(OddsData.SYMBOLS.NORMAL_8.getName()).probability;
            int n9Prob = newOdd.getOddForSymbol(OddsData.SYMBOLS.NORMAL_9.getName()).probability;

            newOdd.setOddForSymbol(OddsData.SYMBOLS.BONUS, 0);
            newOdd.setOddForSymbol(OddsData.SYMBOLS.NORMAL_7, n8Prob + n9Prob);

            int n6Prob = newOdd.getOddForSymbol(OddsData.SYMBOLS.NORMAL_6.getName()).probability;
            int n11Prob = newOdd.getOddForSymbol(OddsData.SYMBOLS.NORMAL_11.getName()).probability;

            newOdd.setOddForSymbol(OddsData.SYMBOLS.JACKPOT, 0);
            newOdd.setOddForSymbol(OddsData.SYMBOLS.NORMAL_6, n6Prob + n11Prob);
        }

        return odds;
    }

    /// <summary>
    /// Works only while a bonus is pending. The calculator merges the bonus score, and clearing
    /// hasBonus lets the report go out once no sack is pending either.
    /// </summary>
    public ISpinResult addBonusToSpinResult(int bonusScore)
    {
        if (!spinResult.hasBonus)
        {
            MelriRia.LogManager.sharedManager.LogError("this spin doesnt contain a bonus win");
            return spinResult;
        }

        spinResult = (CascadingSpinResult)spinResultsCalculator.AddBonusScoreToWinResult(bonusScore, spinResult);
        spinResult.hasBonus = false;

        // The bonus win is credited separately from the step wins already credited.
        player.addBalance(spinResult.bonusResult.bonusWin);

        if (shouldReportSpins())
        {
            reportSpinIfNecessary(spinResult);
        }

        return spinResult;
    }

    /// <summary>
    /// The pending sack is cleared whether or not it was caught, but its win is credited only when
    /// caught.
    /// </summary>
    public ISpinResult addFlyingSackToSpinResult(bool didCatchSack, long win)
    {
        if (spinResult.sackWinType == SackWinType.NONE)
        {
            MelriRia.LogManager.sharedManager.LogError("this spin doesnt contain a flying sack win");
            return spinResult;
        }

        if (didCatchSack)
        {
            spinResult = (CascadingSpinResult)spinResultsCalculator.AddFlyingSackToSpinResult(win, spinResult);

            player.addBalance(win);
        }

        spinResult.sackWinType = SackWinType.NONE;
        if (shouldReportSpins())
        {
            reportSpinIfNecessary(spinResult);
        }

        return spinResult;
    }

    public void addFreeSpinsToSpinResult(int freeSpins)
    {
        // Zero or negative amounts are ignored, so side experiences hear only about real
        // additions.
        if (freeSpins <= 0)
        {
            return;
        }

        spinCounters.CurrentFreeSpins += freeSpins;

        // Notify side exeperiences about added free spins
        foreach (MelriRia.ISideExperience sideExperience in this.sideExperiences)
        {
            sideExperience.OnAddedFreeSpins(freeSpins);
        }
    }

    public void decreaseFreeSpinsFromSpinResult(int freeSpins)
    {
        // Subtracts directly. hasFollowUpSpin treats any value of zero or below as no free spins.
        spinCounters.CurrentFreeSpins -= freeSpins;
    }
}
