/*
 * Serializable pay table for a machine: a main array and a second array used for scatter and bonus
 * symbols, each holding one SymbolPayData per symbol in the same fixed order, plus per-reel odds
 * rows. Each row carries six integer slots that start at zero.
 */
using UnityEngine;
using PaytableData;

namespace MelriRia {
    [System.Serializable]
    public class PayTableData {
        public bool useTableData;
        public bool useScatterTableData;//If this is true, the second table will be used to caculate scatter and bonus symbols

        /// <summary>
        /// Twelve entries: normal symbols 1 to 8, then bonus, wild, scatter and jackpot. Each
        /// starts with six zero pays and a bet-multiplier value type.
        /// </summary>
        public SymbolPayData[] data = new[] {
            new SymbolPayData(OddsData.SYMBOLS.NORMAL_1),
            new SymbolPayData(OddsData.SYMBOLS.NORMAL_2),
            new SymbolPayData(OddsData.SYMBOLS.NORMAL_3),
            new SymbolPayData(OddsData.SYMBOLS.NORMAL_4),
            new SymbolPayData(OddsData.SYMBOLS.NORMAL_5),
            new SymbolPayData(OddsData.SYMBOLS.NORMAL_6),
            new SymbolPayData(OddsData.SYMBOLS.NORMAL_7),
            new SymbolPayData(OddsData.SYMBOLS.NORMAL_8),
            new SymbolPayData(OddsData.SYMBOLS.BONUS),
            new SymbolPayData(OddsData.SYMBOLS.WILD),
            new SymbolPayData(OddsData.SYMBOLS.SCATTER),
            new SymbolPayData(OddsData.SYMBOLS.JACKPOT) };

        public SymbolPayData[] scatterData = new[] {
            new SymbolPayData(OddsData.SYMBOLS.NORMAL_1),
            new SymbolPayData(OddsData.SYMBOLS.NORMAL_2),
            new SymbolPayData(OddsData.SYMBOLS.NORMAL_3),
            new SymbolPayData(OddsData.SYMBOLS.NORMAL_4),
            new SymbolPayData(OddsData.SYMBOLS.NORMAL_5),
            new SymbolPayData(OddsData.SYMBOLS.NORMAL_6),
            new SymbolPayData(OddsData.SYMBOLS.NORMAL_7),
            new SymbolPayData(OddsData.SYMBOLS.NORMAL_8),
            new SymbolPayData(OddsData.SYMBOLS.BONUS),
            new SymbolPayData(OddsData.SYMBOLS.WILD),
            new SymbolPayData(OddsData.SYMBOLS.SCATTER),
            new SymbolPayData(OddsData.SYMBOLS.JACKPOT) };
    }



    [System.Serializable]
    public class SymbolPayData {
        public OddsData.SYMBOLS symbolIdentifier;

        /// <summary>
        /// Six slots by default. The three-argument constructor replaces this with the caller's
        /// array, whatever its length, and shares that array instead of copying it.
        /// </summary>
        public int[] pay = new int[6];

        public PayTableValue.PayTableValueType valueType = PayTableValue.PayTableValueType.BET_MULTIPLIER;

        public SymbolPayData(OddsData.SYMBOLS symbolIdentifier, int[] pays, PayTableValue.PayTableValueType valueType) {
            this.symbolIdentifier = symbolIdentifier;
            this.pay = pays;
            this.valueType = valueType;
        }

        /// <summary>
        /// Keeps the field defaults: six zero pays and BET_MULTIPLIER.
        /// </summary>
        public SymbolPayData(OddsData.SYMBOLS symbolIdentifier) {
            this.symbolIdentifier = symbolIdentifier;
        }
    }

    [System.Serializable]
    public class SymbolOddsPerReel {
        public OddsData.SYMBOLS symbol;
        /// <summary>
        /// Six slots, all zero until set; the constructor fills in only the symbol.
        /// </summary>
        public int[] odds = new int[6];

        public SymbolOddsPerReel(OddsData.SYMBOLS symbol) {
            
            this.symbol = symbol;
        }

    }
}
