/*
 * Serializable mapping from one symbol to its normal and tall sprite names and its animation flag.
 */
using System.Collections.Generic;
using PaytableData;

namespace MelriRia {
    [System.Serializable]
    public class SymbolSpriteNames {
        public OddsData.SYMBOLS symbol;
        public List<string> spriteNames;
        public List<string> tallSpriteNames;
        public bool hasSpriteAnimation;
    }
}
