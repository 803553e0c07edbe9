/*
 * Holds a machine's main jackpot and its bronze, silver and gold progressive jackpots, storing
 * each through PlayerPreferencesWriter under a key prefixed with the machine name. The constructor
 * sets the main jackpot default and then loads stored values, so a fresh machine starts at the
 * default while a returning one resumes its saved amounts. Every property setter writes all
 * enabled values and flushes, so callers can assign amounts without a separate save. Which
 * progressive tiers are read and written depends on the entries in the optional
 * ProgressiveJackpotConfiguration.
 */
using UnityEngine;

namespace MelriRia {
    public class MachineData : IMachineData {
        /// <summary>
        /// Key suffixes only; getTagForMachine prefixes the machine name, so a machine named
        /// "Classic" stores its main jackpot under "Classic_Jackpot".
        /// </summary>
        public static readonly string JACKPOT_ENTRY_TAG = "Jackpot";

        public static readonly string BRONZE_JACKPOT_ENTRY_TAG = "BronzeJackpot";
        public static readonly string SILVER_JACKPOT_ENTRY_TAG = "SilverJackpot";
        public static readonly string GOLD_JACKPOT_ENTRY_TAG = "GoldJackpot";


        public const long INITIAL_DEFAULT_JACKPOT = 1000000;
        /// <summary>
        /// May be null, in which case only the main jackpot is read and written.
        /// </summary>
        private ProgressiveJackpotConfiguration progressiveJackpotConfiguration;
        private long _jackpot;
        public long Jackpot {
            get { return _jackpot; }
            // Each assignment triggers a full save and flush that includes the other jackpots, so
            // updating several values in a row writes storage once per assignment.
            set {
                _jackpot = value;
                save();

            }
        }

        private long _bronzeJackpot;
        public long BronzeJackpot {
            get { return _bronzeJackpot; }
            set {
                _bronzeJackpot = value;
                save();

            }
        }


        private long _silverJackpot;
        public long SilverJackpot {
            get { return _silverJackpot; }
            set {
                _silverJackpot = value;
                save();

            }
        }

        private long _goldJackpot;
        public long GoldJackpot {
            get { return _goldJackpot; }
            set {
                _goldJackpot = value;
                save();

            }
        }

        private string machineName;

        /// <summary>
        /// The default is set before load so it survives when no stored value exists; the
        /// progressive amounts stay at 0 in that case.
        /// </summary>
        public MachineData(string machineName, ProgressiveJackpotConfiguration progressiveJackpotConfiguration=null) {
            this.machineName = machineName;
            this.progressiveJackpotConfiguration = progressiveJackpotConfiguration;

            _jackpot = INITIAL_DEFAULT_JACKPOT;

            load();
        }

        public bool hasJackpotBeenSet() {
            if (PlayerPreferencesWriter.HasKey(getTagForMachine(JACKPOT_ENTRY_TAG))) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Checks if progressive jackpot has been set.
        /// </summary>
        /// <returns><c>true</c>, if progressive jackpot has been set, <c>false</c> otherwise.</returns>
        public bool hasProgressiveJackpotBeenSet() {
            // Requires all three tier keys whatever the configuration says; since save writes only
            // the tiers listed in the configuration, a machine configured with bronze alone never
            // reports true.
            if (PlayerPreferencesWriter.HasKey(getTagForMachine(BRONZE_JACKPOT_ENTRY_TAG)) && PlayerPreferencesWriter.HasKey(getTagForMachine(SILVER_JACKPOT_ENTRY_TAG)) && PlayerPreferencesWriter.HasKey(getTagForMachine(GOLD_JACKPOT_ENTRY_TAG))) {

                return true;
            }
            return false;
        }

        /// <summary>
        /// Progressive tiers are written only when the configuration is present, enabled and lists
        /// them, and progressiveJackpots must be non-null when enabled. The main jackpot is written
        /// in every case, then the store is flushed.
        /// </summary>
        public void save () {
            if (progressiveJackpotConfiguration != null && progressiveJackpotConfiguration.hasProgressiveJackpot) {
                foreach (ProgressiveJackpotParams jackpotParams in progressiveJackpotConfiguration.progressiveJackpots) {
                    switch (jackpotParams.jackpotType) {
                        case eJackpotType.BRONZE:
                                PlayerPreferencesWriter.SetLong(getTagForMachine(BRONZE_JACKPOT_ENTRY_TAG), BronzeJackpot);
                            break;
                        case eJackpotType.SILVER:
                                PlayerPreferencesWriter.SetLong(getTagForMachine(SILVER_JACKPOT_ENTRY_TAG), SilverJackpot);
                            break;
                        case eJackpotType.GOLD:
                                PlayerPreferencesWriter.SetLong(getTagForMachine(GOLD_JACKPOT_ENTRY_TAG), GoldJackpot);
                            break;
                        default:

                            break;
                    }
                }

            }


            PlayerPreferencesWriter.SetLong(getTagForMachine(JACKPOT_ENTRY_TAG), Jackpot);

            PlayerPreferencesWriter.Save();
        }

        private string getTagForMachine(string tag) {
            return machineName + "_" + tag;
        }

        /// <summary>
        /// Assigns the backing fields directly instead of the properties, because each property
        /// setter would call save and write values partway through loading. Keys missing from
        /// storage leave the current value in place.
        /// </summary>
        public void load () {
            if (progressiveJackpotConfiguration != null && progressiveJackpotConfiguration.hasProgressiveJackpot) {
                foreach (ProgressiveJackpotParams jackpotParams in progressiveJackpotConfiguration.progressiveJackpots) {

                    switch (jackpotParams.jackpotType) {
                        case eJackpotType.BRONZE:
                            if (PlayerPreferencesWriter.HasKey(getTagForMachine(BRONZE_JACKPOT_ENTRY_TAG))) {
                                _bronzeJackpot = PlayerPreferencesWriter.GetLong(getTagForMachine(BRONZE_JACKPOT_ENTRY_TAG));
                            }
                            break;
                        case eJackpotType.SILVER:
                            if (PlayerPreferencesWriter.HasKey(getTagForMachine(SILVER_JACKPOT_ENTRY_TAG))) {
                                _silverJackpot = PlayerPreferencesWriter.GetLong(getTagForMachine(SILVER_JACKPOT_ENTRY_TAG));
                            }
                            break;
                        case eJackpotType.GOLD:
                            if (PlayerPreferencesWriter.HasKey(getTagForMachine(GOLD_JACKPOT_ENTRY_TAG))) {
                                _goldJackpot = PlayerPreferencesWriter.GetLong(getTagForMachine(GOLD_JACKPOT_ENTRY_TAG));
                            }
                            break;
                        default:

                            break;
                    }

                }
            }

            if (PlayerPreferencesWriter.HasKey(getTagForMachine(JACKPOT_ENTRY_TAG))) {
                _jackpot = PlayerPreferencesWriter.GetLong(getTagForMachine(JACKPOT_ENTRY_TAG));
            }

            LogManager.sharedManager.Log("Loaded Jackpot for " + machineName + ", jackpot is now " + _jackpot);
        }
    }
}
