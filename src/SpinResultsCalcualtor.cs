/*
 * Turns one generated symbol grid into a SpinResult holding the bet, line count, recorded wins,
 * totals and flags. calculate first scans the whole grid for the bonus, scatter and jackpot
 * symbols and pays them by count. It then prices positions by the configured mode: fixed paylines,
 * runs of one symbol along both grid directions, or ways that multiply per-column match counts.
 * Finally it stores any flying-sack amount and the pay table's payout thresholds and rates the
 * big-win tier. The pay table can be swapped between calls, and bonus scores and caught sacks are
 * added to an existing result later, each re-rating the tier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpinResultsCalcualtor
{
    /// <summary>
    /// Used for every lookup; setPayTable replaces it, so a result is priced with whichever table
    /// was set before calculate.
    /// </summary>
    IPayTable paytable;
    BonusScoreGenerator bonusScoreGenerator;
    /// <summary>
    /// Created only when the bonus configuration asks for fixed options; the bonus branch of
    /// calculate reads it under that same flag.
    /// </summary>
    MelriRia.FixedOptionBonusScoreGenerator fixedOptionBonusScoreGenerator = null;
    LineDefinitions lineDefinitions;
    /// <summary>
    /// Bonus, scatter and jackpot identifiers; these are paid by count anywhere on the grid and are
    /// excluded from, or break, positional wins in every mode.
    /// </summary>
    List<int> specialSymbols = new List<int>();
    MelriRia.MachineTableDimensions machineTableDimensions;
    MelriRia.BonusConfiguration bonusConfig;
    MelriRia.CalculationType calculationType;

    public SpinResultsCalcualtor(IPayTable paytable, int lowestBonusDenomination, MelriRia.BonusConfiguration bonusConfig, MelriRia.MachineTableDimensions machineDimensions, MelriRia.MachineTableType machineTableType, MelriRia.CalculationType calculationType = MelriRia.CalculationType.LINES)
    {
        this.paytable = paytable;
        this.bonusConfig = bonusConfig;
        this.calculationType = calculationType;
        lineDefinitions = new LineDefinitions(machineTableType);
        
        specialSymbols = new List<int>();
        specialSymbols.Add((int)OddsData.SYMBOLS.BONUS);
        specialSymbols.Add((int)OddsData.SYMBOLS.SCATTER);
        specialSymbols.Add((int)OddsData.SYMBOLS.JACKPOT);

        // The range generator is built even when the fixed-option generator below is created and
        // used instead.
        bonusScoreGenerator = new BonusScoreGenerator(lowestBonusDenomination, bonusConfig.minBonusValue, bonusConfig.maxBonusValue);
        if (bonusConfig.fixedOptionBonus)
        {
            fixedOptionBonusScoreGenerator = new MelriRia.FixedOptionBonusScoreGenerator(bonusConfig.fixedOptionBonusType);
        }

        this.machineTableDimensions = machineDimensions;
    }

    public void setPayTable(IPayTable newPayTable)
    {
        paytable = newPayTable;
    }

    /// <summary>
    /// Includes the special-symbol wins.
    /// </summary>
    public SpinResult calculate(MelriRia.ResultSet resultSet, int bet, int numberOfLines, MelriRia.IJackpot jackpot,
        FlyingSackGenerator.SackWin sackWin)
    {
       return calculate(resultSet, bet, numberOfLines, jackpot, sackWin, true);
    }

    /// <summary>
    /// winAmount collects every component, while lineWinAmount collects bet-multiplier special wins
    /// and positional wins; jackpot pay goes only into winAmount, and the flying-sack amount is
    /// stored separately without being added to either.
    /// </summary>
    public SpinResult calculate(MelriRia.ResultSet resultSet, int bet, int numberOfLines, MelriRia.IJackpot jackpot,
        FlyingSackGenerator.SackWin sackWin, bool useSpecialWins)
    {
        SpinResult spinResult = new SpinResult(resultSet);
        spinResult.bet = bet;
        spinResult.lines = numberOfLines;

        //Special symbols calculation
        if (useSpecialWins)
        {
            foreach (OddsData.SYMBOLS sym in specialSymbols)
            {
                int numOfSymbolsInResultSet = 0;
                List<Vector2> winningSymboles = new List<Vector2>();
                // Reels may differ in length, so each column is scanned only up to its own entry
                // in reelLengths.
                for (int k = 0; k < resultSet.actualSymbols.Length; k++)
                {
                    for (int j = 0; j < machineTableDimensions.reelLengths[k]; j++)
                    {
                        if (resultSet.actualSymbols[k][j].symbolIdentifier == (int)sym)
                        {
                            numOfSymbolsInResultSet++;
                            winningSymboles.Add(new Vector2(k, j));
                        }
                    }
                }

                // The count is capped at the column count so it can index the per-count values;
                // seven scatters on a five-column machine count as five and read index 4.
                if (machineTableDimensions.numOfColumns < numOfSymbolsInResultSet)
                {
                    numOfSymbolsInResultSet = machineTableDimensions.numOfColumns;
                }

                if (0 < numOfSymbolsInResultSet)
                {
                    // Values are indexed by count minus one, so three symbols read values[2].
                    int matchConditionIndex = numOfSymbolsInResultSet - 1;
                    foreach (PayTableValue specialPayTableValue in paytable.tableData[sym])
                    {
                        long winAmountValue = specialPayTableValue.values[matchConditionIndex];
                        // Bet-multiplier entries are paid at once as value times bet and add no
                        // LineWinData record.
                        if (specialPayTableValue.type == PayTableValue.PayTableValueType.BET_MULTIPLIER)
                        {
                            spinResult.winAmount += winAmountValue * bet;
                            spinResult.lineWinAmount += winAmountValue * bet;
                        }
                        else
                        {
                            // Only positive WIN_AMOUNT entries count; other types and zero or
                            // negative values are skipped. The value is then read as free spins, a
                            // bonus multiplier or a jackpot share, depending on the symbol.
                            if (0 < winAmountValue)
                            {
                                if (specialPayTableValue.type == PayTableValue.PayTableValueType.WIN_AMOUNT)
                                {
                                    LineWinData lineWinData = new LineWinData(0, winningSymboles, winAmountValue, sym);
                                    spinResult.addSpecialWin(lineWinData);
                                    spinResult.hasSpecailSymbols = true;

                                    //Scatter
                                    if (sym == OddsData.SYMBOLS.SCATTER)
                                    {
                                        spinResult.hasScatter = true;
                                        // Assigned, not added, so if several qualifying scatter
                                        // entries exist the last one decides the free spins.
                                        spinResult.freeSpins = (int)winAmountValue;

                                    }

                                    //Bonus
                                    if (sym == OddsData.SYMBOLS.BONUS)
                                    {
                                        BonusResult bonusResult = new BonusResult();
                                        if (!bonusConfig.fixedOptionBonus)
                                        {
                                            // AddBonusScoreToWinResult later overwrites this score
                                            // with the one it is given before paying the bonus.
                                            bonusResult.bonusScore = bonusScoreGenerator.GenerateBonusScore();
                                        }
                                        else
	                                    {
                                            bonusResult.bonusScore = fixedOptionBonusScoreGenerator.GenerateBonusScore();
                                        }
                                        // Becomes the multiplier that AddBonusScoreToWinResult
                                        // applies as score times multiplier times bet.
                                        bonusResult.bonusMultiplier = (int)winAmountValue;
                                        spinResult.hasBonus = true;
                                        spinResult.bonusResult = bonusResult;
                                    }

                                    //Jackpot
                                    if (sym == OddsData.SYMBOLS.JACKPOT)
                                    {
                                        // The jackpot is queried with the zero-based count index,
                                        // not the raw count.
                                        long jackpotWinAmount = jackpot.getWinAmountByNumOfMatches(matchConditionIndex);
                                        if (jackpotWinAmount > 0)
                                        {
                                            spinResult.jackpotType = jackpot.JackpotType;
                                            spinResult.hasJackpot = true;
                                            // The table value counts halves of the jackpot amount:
                                            // a 1000 jackpot with value 1 pays 500, with value 2
                                            // pays 1000. The share goes into jackpotWin and
                                            // winAmount but not lineWinAmount.
                                            int winAmount = (int)(jackpotWinAmount * (winAmountValue / 2.0f)); //calculate percentage for win
                                            spinResult.jackpotWin = winAmount;
                                            spinResult.winAmount += winAmount;

                                        }
                                    }


                                }
                            }
                        }
                    }
                }
            }
        }

        //Positional calculation
        switch (calculationType)
        {
            case MelriRia.CalculationType.LINES:
            default:
                // numberOfLines must not exceed the defined lines; each line holds one grid
                // position per column, starting at column 0.
                for (int i = 0; i < numberOfLines; i++)
                {
                    Vector2[] line = lineDefinitions.lines[i];
                    // The first cell sets the symbol to match; a special symbol here never pays,
                    // because the check after the loop rejects it.
                    int currentSymbol = resultSet.actualSymbols[(int)line[0].x][(int)line[0].y].symbolIdentifier;

                    bool isCurrentSymbolWild = (currentSymbol == (int)OddsData.SYMBOLS.WILD); //In case first symbol is wild
                    int numOfMatches = 0;
                    // numOfMatches counts cells after the first that continue the run. For W, A,
                    // A, B the first A matches through the leading wild and becomes the line
                    // symbol, the second A matches and B breaks, giving 2 for three cells priced
                    // as A.
                    for (int j = 1; j < machineTableDimensions.numOfColumns; j++)
                    {
                        int nextSymbol = resultSet.actualSymbols[(int)line[j].x][(int)line[j].y].symbolIdentifier;
                        bool isMathc = (nextSymbol == currentSymbol);
                        bool isMatchWild = (nextSymbol == (int)OddsData.SYMBOLS.WILD);
                        bool isMatchSpecial = specialSymbols.Contains(nextSymbol);
                        // A special symbol ends the run even when the line symbol is still wild.
                        if ((isMatchWild || isMathc || isCurrentSymbolWild) && !isMatchSpecial)
                        {
                            numOfMatches++;
                            if (isCurrentSymbolWild && !isMatchWild) //Now we found first 'currentSymbol' - not wild
                            {
                                currentSymbol = nextSymbol;
                                isCurrentSymbolWild = false;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }

                    // A line of nothing but wilds keeps WILD as its symbol and is priced from
                    // WILD's entries.
                    if (!specialSymbols.Contains(currentSymbol))
                    {
                        // The table is indexed by numOfMatches, which is run length minus one, so
                        // a lone starting cell reads index 0.
                        long winAmount = paytable.getPayTableValue((OddsData.SYMBOLS)currentSymbol, PayTableValue.PayTableValueType.BET_MULTIPLIER, numOfMatches);

                        long currLineWinAmount = winAmount * bet;
                        if (currLineWinAmount != 0)
                        {
                            List<Vector2> lineWinningSymbols = new List<Vector2>();
                            // Inclusive bound: numOfMatches + 1 positions, the first cell plus
                            // every matched one.
                            for (int k = 0; k <= numOfMatches; k++)
                            {
                                lineWinningSymbols.Add(line[k]);
                            }

                            LineWinData lineWinData = new LineWinData(i, lineWinningSymbols, currLineWinAmount, (OddsData.SYMBOLS)currentSymbol);
                            spinResult.addLineWin(lineWinData);
                            spinResult.winAmount += currLineWinAmount;
                            spinResult.lineWinAmount += currLineWinAmount;
                        }
                    }
                }
                break;
            case MelriRia.CalculationType.MATCH_ANY:
                // Both passes record runs with a zero amount; the pay is computed below from the
                // cells those runs cover.
                calculateMatchAnyWildCard(resultSet, ref spinResult, true);
                calculateMatchAnyWildCard(resultSet, ref spinResult, false);
                //count wilds
                List<Vector2> winingListContainsWild = new List<Vector2>();
                List<LineWinData> winingList = spinResult.lineWinsList;
                long wildsWinningsSUM = 0;
                // Each covered cell pays bet times its own symbol's index-0 bet multiplier, so a
                // wild inside a run is priced as WILD, not as the run's symbol.
                foreach (LineWinData lineWinData in winingList)
                {
                    foreach (Vector2 position in lineWinData.winningSymbols)
                    {
                        int x = (int)position.x, y = (int)position.y;
                        // A cell in both a row and a column win is priced once.
                        if (!winingListContainsWild.Contains(position))
                        {
                            winingListContainsWild.Add(position);
                            OddsData.SYMBOLS symbol = (OddsData.SYMBOLS)spinResult.resultSet.actualSymbols[x][y].symbolIdentifier;
                            long wildBetMultipler = paytable.getPayTableValue(symbol, PayTableValue.PayTableValueType.BET_MULTIPLIER, 0);
                            long WildsCurWinAmount = bet * wildBetMultipler;
                            wildsWinningsSUM += WildsCurWinAmount;
                        }
                    }
                }
                spinResult.lineWinAmount += wildsWinningsSUM;
                spinResult.winAmount += wildsWinningsSUM;
                break;
            case MelriRia.CalculationType.WAYS:
                // Ways are counted starting from the first column.
                calculateWays(resultSet, spinResult, bet, 0);
                break;
        }

        // The sack amount is scaled by lines and bet but only stored; winAmount grows by a sack
        // win only through AddFlyingSackToSpinResult.
        if (sackWin != null && sackWin.winAmount > 0)
        {
            spinResult.flyingSackWinAmount = sackWin.winAmount * (long)numberOfLines * bet;
            spinResult.sackWinType = sackWin.sackType;
        }
        else
        {
            spinResult.flyingSackWinAmount = 0;
            spinResult.sackWinType = SackWinType.NONE;
        }

        spinResult.lowPayoutThreshold = this.paytable.lowPayoutThreshold;
        spinResult.highPayoutThreshold = this.paytable.highPayoutThreshold;
        spinResult = (SpinResult)this.DetermineBigWin(bet, numberOfLines, spinResult);
        return spinResult;
    }

    /// <summary>
    /// Rates winAmount against bet times lines: a ratio of at least 24 is ULTRA_WIN, 16 MEGA_WIN, 8
    /// BIG_WIN. A bet of 10 on 20 lines totals 200, so a 3400 win gives 17 and MEGA_WIN. Below 8
    /// the existing tier is left as it was.
    /// </summary>
    private ISpinResult DetermineBigWin(int bet, int numberOfLines, ISpinResult spinResult)
    {
        float totalBet = bet * numberOfLines;
        float winAmountToTotalBet = spinResult.winAmount / totalBet;
        if (winAmountToTotalBet >= 24f)
        {
            spinResult.bigWinType = BIG_WIN_TYPE.ULTRA_WIN;
        }
        else if (winAmountToTotalBet >= 16f)
        {
            spinResult.bigWinType = BIG_WIN_TYPE.MEGA_WIN;
        }
        else if (winAmountToTotalBet >= 8f)
        {
            spinResult.bigWinType = BIG_WIN_TYPE.BIG_WIN;
        }

        return spinResult;
    }

    /// <summary>
    /// bonusWin is score times the multiplier set by calculate times bet, e.g. 5 × 3 × 10 = 150,
    /// added to winAmount only. The result must carry a bonusResult, which calculate sets only when
    /// a bonus paid.
    /// </summary>
    public ISpinResult AddBonusScoreToWinResult(int bonusScore, ISpinResult spinResult)
    {
        BonusResult bonusResult = spinResult.bonusResult;
        bonusResult.bonusScore = bonusScore;
        bonusResult.bonusWin = bonusResult.bonusScore * bonusResult.bonusMultiplier * spinResult.bet;
        spinResult.winAmount += bonusResult.bonusWin;
        spinResult = this.DetermineBigWin(spinResult.bet, spinResult.lines, spinResult);
        return spinResult;
    }

    /// <summary>
    /// Replaces the stored sack amount with the caught amount, adds it to winAmount and re-rates
    /// the tier.
    /// </summary>
    public ISpinResult AddFlyingSackToSpinResult(long flyingSackWin, ISpinResult spinResult)
    {
        spinResult.flyingSackWinAmount = flyingSackWin;
        spinResult.winAmount += spinResult.flyingSackWinAmount;
        spinResult = this.DetermineBigWin(spinResult.bet, spinResult.lines, spinResult);
        return spinResult;
    }

    #region - Claculate Ways

    /// <summary>
    /// Tries each non-special symbol once, at the first cell where the column-by-column scan meets
    /// it; a symbol first met in a later column gets zero ways from the earlier columns that lack
    /// it. WILD is tried as a symbol too, since it is not in specialSymbols.
    /// </summary>
    private void calculateWays(MelriRia.ResultSet result, SpinResult spinResult, int bet, int startCollumn)
    {
        long currreentWin = 0;
        List<int> chackedSymbols = new List<int>();
        
        // Start checking ways for each symbol
        for (int i = startCollumn; i < machineTableDimensions.numOfColumns; i++)
        {
            for (int j = 0; j < machineTableDimensions.numOfRows; j++)
            {
                List<Vector2> winningSymbols = new List<Vector2>();
                int symbol = result.actualSymbols[i][j].symbolIdentifier;
                if (specialSymbols.Contains(symbol))
                {// Dont create ways for bonus, scatter, jakpot
                    continue; // next symbol
                }

                if (chackedSymbols.Contains(symbol))
                {// We already checked this symbol so we continue to the next one
                    continue;
                }
                chackedSymbols.Add(symbol);

                // Collects the starting column's matching cells; countSymbolMatchesInColumn skips
                // these positions when it scans that column again.
                for (int jIndex = 0; jIndex < machineTableDimensions.numOfRows; jIndex++)
                {// Create ways for the current symbol
                    int currSym = result.actualSymbols[i][jIndex].symbolIdentifier;
                    if (currSym == symbol || currSym == (int)OddsData.SYMBOLS.WILD)
                    {// next symbol is a match
                        winningSymbols.Add(new Vector2(i, jIndex));
                    }
                }
                // Try find matches for the current symbol
                long WinAmount = findSymbolMatchesWays(symbol, i, result, spinResult, bet, winningSymbols);
                if (WinAmount != 0)
                {
                    currreentWin += WinAmount;
                }
            }
        }

        
        // lineWinAmount was already raised inside findSymbolMatchesWays, so only winAmount is
        // raised here.
        spinResult.winAmount += currreentWin;
    }

    /// <summary>
    /// Multiplies per-column match counts from column 0. With five columns, one match in column 0,
    /// two in column 1, one in column 2 and none in column 3 give 1 × 2 × 1 = 2 ways over three
    /// columns, paying the index-2 multiplier times bet times 2. Records the win on spinResult and
    /// returns its amount.
    /// </summary>
    private long findSymbolMatchesWays(int symbol, int column, MelriRia.ResultSet result, SpinResult spinResult, int bet, List<Vector2> winningSymbols)
    {
        long totalWin = 0;
        int numOfWays = 1;
        int numOfMatchedColumns = 0;

        // Count the ways in the columns before the current one
        for (int prevColumn = 0; prevColumn < column; prevColumn++)
        {
            int matchesInColumn = 0;
            for (int row = 0; row < machineTableDimensions.numOfRows; row++)
            {
                int currSym = result.actualSymbols[prevColumn][row].symbolIdentifier;
                if (currSym == (int)OddsData.SYMBOLS.WILD || currSym == symbol)
                {
                    winningSymbols.Add(new Vector2(prevColumn, row));
                    matchesInColumn++;
                }
            }
            numOfMatchedColumns++;
            // An earlier column without the symbol or a wild makes numOfWays 0, which blocks both
            // payout branches below.
            numOfWays *= matchesInColumn;
        }

        if (numOfMatchedColumns != column)
        {
            return 0;
        }

        // The scan stops at the first column with no match and pays the run so far.
        for (int currColumn = column; currColumn < machineTableDimensions.numOfColumns; currColumn++)
        {
            int matchesInColumn = countSymbolMatchesInColumn(symbol, result, currColumn, winningSymbols);
            if (matchesInColumn > 0)
            {
                numOfMatchedColumns++;
                numOfWays *= matchesInColumn;
                if (numOfMatchedColumns == machineTableDimensions.numOfColumns && numOfWays > 0)
                {// All columns matched
                    if (symbol == (int)OddsData.SYMBOLS.WILD)
                    {
                        // A way of only wilds is priced and recorded under symbol value 0 instead
                        // of WILD.
                        symbol = 0;
                    }
                    // Every column matched, so the index is numOfColumns - 1.
                    long betMultiplier = paytable.getPayTableValue((OddsData.SYMBOLS)symbol, PayTableValue.PayTableValueType.BET_MULTIPLIER, numOfMatchedColumns - 1);
                    long waysWinAmount = betMultiplier * bet * numOfWays;
                    LineWinData lineWinData = new LineWinData(0, winningSymbols, waysWinAmount, (OddsData.SYMBOLS)symbol);
                    spinResult.addLineWin(lineWinData);
                    spinResult.lineWinAmount += waysWinAmount;
                    totalWin += waysWinAmount;
                }
            }
            else
            {// Ways ended before the last column
                if (numOfWays > 0)
                {
                    if (symbol == (int)OddsData.SYMBOLS.WILD)
                    {
                        symbol = 0;
                    }
                    long betMultiplier = paytable.getPayTableValue((OddsData.SYMBOLS)symbol, PayTableValue.PayTableValueType.BET_MULTIPLIER, numOfMatchedColumns - 1);
                    // A run that stops early pays only if the table has a positive multiplier for
                    // its length.
                    if (0 < betMultiplier)
                    {
                        long waysWinAmount = betMultiplier * bet * numOfWays;
                        LineWinData lineWinData = new LineWinData(0, winningSymbols, waysWinAmount, (OddsData.SYMBOLS)symbol);
                        spinResult.addLineWin(lineWinData);
                        spinResult.lineWinAmount += waysWinAmount;
                        totalWin += waysWinAmount;
                    }
                }
                break;
            }
        }

        return totalWin;
    }

    /// <summary>
    /// Counts cells in one column holding the symbol or a wild and adds each new position once. The
    /// row count comes from column 0, so every column is taken to be as tall as the first.
    /// </summary>
    private int countSymbolMatchesInColumn(int symbol, MelriRia.ResultSet result, int column, List<Vector2> winningSymbols)
    {
        int numOfMatches = 0;
        for (int row = 0; row < result.actualSymbols[0].Length; row++)
        {
            int currSym = result.actualSymbols[column][row].symbolIdentifier;
            if (currSym == symbol || currSym == (int)OddsData.SYMBOLS.WILD)
            {
                numOfMatches++;
                Vector2 position = new Vector2(column, row);
                if (!winningSymbols.Contains(position))
                {
                    winningSymbols.Add(position);
                }
            }
        }

        return numOfMatches;
    }
    #endregion


    #region - Match any legacy cards

    //MATCHING ANY LEGACY

    private void calculateMatchAnyWildCard(MelriRia.ResultSet resultSet, ref SpinResult spinResult, bool horizontal)
    {
        // Scans each grid line for runs of one symbol, where wilds join the run on either side.
        // With horizontal the lines are the inner arrays actualSymbols[i]; otherwise each line
        // takes position i from every inner array. A run is recorded, with amount 0, when its
        // length including adjoining wilds reaches the symbol's positive MIN_MATCH value at index
        // 0.
        int wild = (int)OddsData.SYMBOLS.WILD;
        // -1 marks both the step past the end of the line and an empty match.
        int noSymbol = -1;
        for (int i = 0; i < (horizontal ? resultSet.actualSymbols.Length : resultSet.actualSymbols[0].Length); i++)
        {
            // setup iteration vars
            int currentMatchingSymbol = noSymbol;
            int currentMatchStart = -1;
            int currentWildStart = -1;
            // lastWildMatch is the start of wilds that may be prepended to the current run;
            // currentWildStart is the start of the wild streak ending at the current cell.
            int lastWildMatch = -1;
            // Inclusive bound: the extra step reads as noSymbol and closes the last run.
            for (int k = 0; k <= (horizontal ? resultSet.actualSymbols[i].Length : resultSet.actualSymbols.Length); k++)
            {
                //get current symbto to match
                int currentSymbol = noSymbol;
                if (k < (horizontal ? resultSet.actualSymbols[i].Length : resultSet.actualSymbols.Length))
                {
                    currentSymbol = horizontal ? resultSet.actualSymbols[i][k].symbolIdentifier : resultSet.actualSymbols[k][i].symbolIdentifier;
                }

                //if symbol is wild
                if (currentSymbol == wild)
                {
                    if (lastWildMatch == -1)
                    {
                        lastWildMatch = k;
                    }

                    if (currentWildStart == -1)
                    {
                        currentWildStart = k;
                    }

                }

                // start a new match
                if (!specialSymbols.Contains(currentSymbol) &&
                    (currentMatchStart == -1 || (currentMatchingSymbol == wild && currentSymbol != noSymbol)))
                {
                    // A match held by a wild is replaced by the next symbol, so leading wilds
                    // count only through lastWildMatch.
                    currentMatchStart = k;
                    currentMatchingSymbol = currentSymbol;
                }
                else if (currentMatchingSymbol != currentSymbol && currentSymbol != wild)
                {
                    // A different non-wild symbol ends the run. With MIN_MATCH 3 for A and B, the
                    // line A A W B B records A A W when B arrives, then at the closing step the B
                    // run starts back at the shared wild, position 2, recording W B B, so the wild
                    // counts in both.
                    int startReelPosition = currentMatchStart;
                    if (lastWildMatch != -1)
                    {
                        startReelPosition = Mathf.Min(currentMatchStart, lastWildMatch);
                    }
                    int matchAmountToTheEndOfTheReel = k - startReelPosition;
                    bool shouldCheckForWinAmount = !specialSymbols.Contains(currentMatchingSymbol) &&
                        currentMatchingSymbol != noSymbol ;
                    if (shouldCheckForWinAmount)
                    {
                        long MatchAnyCardWinAmount = paytable.getPayTableValue((OddsData.SYMBOLS)currentMatchingSymbol,
                                PayTableValue.PayTableValueType.MIN_MATCH, 0);
                        if (MatchAnyCardWinAmount <= matchAmountToTheEndOfTheReel && MatchAnyCardWinAmount > 0)
                        {
                            List<Vector2> winningSymboles = new List<Vector2>();
                            for (int index = 0; index < matchAmountToTheEndOfTheReel; index++)
                            {
                                int indexReel = index + startReelPosition;
                                if (horizontal)
                                {
                                    winningSymboles.Add(new Vector2(i, indexReel));
                                }
                                else
                                {
                                    winningSymboles.Add(new Vector2(indexReel, i));
                                }
                            }
                            LineWinData lineWinData = new LineWinData(0, winningSymboles, 0, (OddsData.SYMBOLS)currentMatchingSymbol);
                            spinResult.addLineWin(lineWinData);
                        }
                    }

                    // Wilds directly before the new symbol become its prefix.
                    if (currentWildStart != -1)
                    {
                        lastWildMatch = currentWildStart;
                    }
                    else
                    {
                        lastWildMatch = -1;
                    }

                    // A special symbol clears all state, so wilds before it join no later run.
                    if (currentMatchingSymbol != noSymbol && !specialSymbols.Contains(currentSymbol))
                    {
                        currentMatchingSymbol = currentSymbol;
                        currentMatchStart = k;
                    }
                    else
                    {
                        currentWildStart = -1;
                        lastWildMatch = -1;
                        currentMatchStart = -1;
                        currentMatchingSymbol = noSymbol;
                    }

                }
                // Resetting on every non-wild keeps currentWildStart pointing only at an unbroken
                // streak that ends at the current cell.
                if (currentSymbol != wild)
                {
                    currentWildStart = -1;
                }

            }
        }

    }
    #endregion
}
