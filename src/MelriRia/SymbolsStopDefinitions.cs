/*
 * Resolves what happens when a symbol stops on a reel, using a serializable list searched with
 * List.Find for the first matching entry. Sounds and prefabs are loaded through ResourceManager
 * with the caller's request tag; the two particle prefabs are cached in private fields, which are
 * not serialized and start null. Flag and count queries fall back to false or 0 for unlisted
 * symbols.
 */
using System.Collections.Generic;
using UnityEngine;
using PaytableData;
using MelriRia;

namespace MelriRia {
    [System.Serializable]
    public class SymbolsStopDefinitions {
        public List<SymbolStopDefinition> symbolsList = new List<SymbolStopDefinition>();

        /// <summary>
        /// Filled on the first request and returned afterwards, so the request tag of that first
        /// call is the one the prefab was loaded under.
        /// </summary>
        private GameObject bonus_stopped_particle_prefab = null;
        private GameObject scatter_stopped_particle_prefab = null;

        public AudioClip GetSymbolStoppedSound(OddsData.SYMBOLS symbol, int stopCount, string resourceRequestTag) {

            SymbolStopDefinition symbolStopDefinition = symbolsList.Find(x => x.symbol == symbol);
            if (symbolStopDefinition == null) {
                LogManager.sharedManager.LogError("Sprite name was not configured for " + symbol);
            }
            // Caps the index at the configured count: for SCATTER with 3 sounds, stopCount 5 loads
            // "common/Symbols/scatter/3" and stopCount 2 loads "common/Symbols/scatter/2".
            int soundNumber = Mathf.Min(stopCount, symbolStopDefinition.numberOfStopSounds);
            string soundName = string.Format("common/Symbols/{0}/{1}", symbol.ToString().ToLower(), soundNumber.ToString());
            return ResourceManager.sharedManager.LoadSound(soundName, resourceRequestTag);
        }

        public GameObject GetSymbolParticleEffect(OddsData.SYMBOLS symbol, string resourceRequestTag) {
            SymbolStopDefinition symbolStopDefinition = symbolsList.Find(x => x.symbol == symbol);
            if (symbolStopDefinition == null) {
                LogManager.sharedManager.LogError("Sprite name was not configured for " + symbol);
            }
            // Only BONUS and SCATTER have prefabs. hasParticleEffect is not consulted here, and
            // any other symbol logs a warning and returns null.
            if (symbol.Equals(OddsData.SYMBOLS.BONUS)) {
                if (bonus_stopped_particle_prefab == null) {
                    bonus_stopped_particle_prefab = ResourceManager.sharedManager.LoadPrefab("common/Symbols/SymbolsStoppedEffect/Bonus_Stopped_Effect", resourceRequestTag);

                }
                return bonus_stopped_particle_prefab;
            }

            if (symbol.Equals(OddsData.SYMBOLS.SCATTER)) {
                if (scatter_stopped_particle_prefab == null) {
                    scatter_stopped_particle_prefab = ResourceManager.sharedManager.LoadPrefab("common/Symbols/SymbolsStoppedEffect/Scatter_Stopped_Effect", resourceRequestTag);

                }
                return scatter_stopped_particle_prefab;
            }

            LogManager.sharedManager.LogWarnning("Cannot found prefab common/Symbols/{symbol_name}_Symbols/{symbol_name}_Stopped_Effect");
            return null;
        }

        public bool SymbolHasStoppedSound(OddsData.SYMBOLS symbol) {
            SymbolStopDefinition symbolStopDefinition = symbolsList.Find(x => x.symbol == symbol);
            if (symbolStopDefinition != null) {
                return symbolStopDefinition.hasSymbolStoppedSound;
            }
            return false;
        }

        /// <summary>
        /// This flag is separate from GetSymbolParticleEffect, which loads prefabs for BONUS and
        /// SCATTER regardless of it.
        /// </summary>
        public bool SymbolHasStoppedParticle(OddsData.SYMBOLS symbol) {
            SymbolStopDefinition symbolStopDefinition = symbolsList.Find(x => x.symbol == symbol);
            if (symbolStopDefinition != null) {
                return symbolStopDefinition.hasParticleEffect;
            }
            return false;
        }

        public int GetRequiredNumOfAppearanceToWin(OddsData.SYMBOLS symbol) {
            SymbolStopDefinition symbolStopDefinition = symbolsList.Find(x => x.symbol == symbol);
            if (symbolStopDefinition != null) {
                return symbolStopDefinition.numOfAppearanceToWin;
            }
            // Unlisted symbols need 0 appearances; listed ones default to 3.
            return 0;
        }
    }
}
