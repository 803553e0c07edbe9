/*
 * Serializable switch for tiered progressive jackpots, with per-tier parameters and a rise
 * interval.
 */
namespace MelriRia {
    [System.Serializable]
    public class ProgressiveJackpotConfiguration {
        public bool hasProgressiveJackpot;
        public ProgressiveJackpotParams[] progressiveJackpots;
        public float jackpotRiseIntervalSeconds = 0.25f;
    }
}
