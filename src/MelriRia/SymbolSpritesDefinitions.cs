/*
 * Serializable list of per-symbol sprite entries, searched with List.Find, which returns the first
 * entry whose symbol matches or null. Both name getters return the entry's own list, so a caller
 * that modifies the result changes the configuration.
 */
using System.Collections.Generic;
using PaytableData;
using MelriRia;
using UnityEngine;

namespace MelriRia {
    [System.Serializable]
    public class SymbolSpritesDefinitions {
        public List<SymbolSpriteNames> symbolsList;


        public List<string> GetSymbolSpriteNames(OddsData.SYMBOLS symbol) {
            SymbolSpriteNames names = symbolsList.Find(x => x.symbol == symbol);
            if (names == null) {
                LogManager.sharedManager.LogError("Sprite name was not configured for " + symbol);

            }
            return names.spriteNames;
        }

        public List<string> GetTallSymbolSpriteNames(OddsData.SYMBOLS symbol) {
            SymbolSpriteNames names = symbolsList.Find(x => x.symbol == symbol);
            return names.tallSpriteNames;
        }

        public bool SymbolHasSpriteAnimation(OddsData.SYMBOLS symbol) {
            SymbolSpriteNames names = symbolsList.Find(x => x.symbol == symbol);
            // A symbol without an entry answers false.
            if (names != null) {
                return names.hasSpriteAnimation;
            }
            return false;
        }

    }
}
