/*
 * Serializable per-machine settings for the single jackpot: whether it exists, its starting
 * amount, its peek and rise timing, and its rise step.
 */
using UnityEngine;

namespace MelriRia {
    [System.Serializable]
    public class JackpotConfiguration {
        public bool hasJackpot;
        public int initialJackpot;

        [HideInInspector]
        public float jackpotPeekIntervalSeconds;
        [HideInInspector]
        public float jackpotRiseIntervalSeconds;
        [HideInInspector]
        public int jackpotRisePerTick;

        public bool shouldPeekJackpot = true;
    }
}
