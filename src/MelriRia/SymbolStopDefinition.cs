/*
 * Serializable per-symbol stop behaviour: sound and particle flags, the sound count and spacing,
 * and the appearances required to win.
 */
using PaytableData;
using UnityEngine;
using MelriRia;

namespace MelriRia {
    [System.Serializable]
    public class SymbolStopDefinition {
        public OddsData.SYMBOLS symbol;
        public bool hasSymbolStoppedSound;
        public bool hasParticleEffect;
        public int numberOfStopSounds = 3;
        public float intervalBetweenSound = 0.35f;

        public int numOfAppearanceToWin = 3;
    }
}
