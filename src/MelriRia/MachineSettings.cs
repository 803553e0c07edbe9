/*
 * Unity component that exposes one machine's settings, held in a MachineSettingsData instance,
 * through read-only uppercase properties used via IMachineSettings. The data either comes from the
 * inspector or is replaced by Deserialize, which reads XML from a file in the editor or from a
 * loaded text asset while playing; Serialize writes it back out. Both Awake and Deserialize push
 * the jackpot flag and the machine type into the height configuration, so that configuration must
 * be refreshed whenever data is replaced. Table layouts come from a static map keyed by
 * MachineTableType.
 */
using UnityEngine;
using Com.Callarel.Slots.Core;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace MelriRia {
    public class MachineSettings : MonoBehaviour, IMachineSettings {

        public MachineSettingsData data;
        public PayTableData payTableData = new PayTableData();

        [HideInInspector]
        public SymbolOddsTableData symbolOddsTable = new SymbolOddsTableData();

        /// <summary>
        /// Shared by all instances. numOfRows is the longest reel and reelLengths holds each
        /// column's height; for TABLE_3X4X4X4X3 that gives 4 rows, 5 columns and reels of 3, 4, 4,
        /// 4, 3.
        /// </summary>
        private static Dictionary<MachineTableType, MachineTableDimensions> tableTypesDictionary = new Dictionary<MachineTableType, MachineTableDimensions>() {
            { MachineTableType.TABLE_3X5  , new MachineTableDimensions {numOfRows = 3,numOfColumns = 5
                ,reelLengths = new List<int>{ 3, 3, 3, 3, 3}    
                } }, //3x5,{ 3, 3, 3, 3, 3}  
            { MachineTableType.TABLE_4X5  , new MachineTableDimensions {numOfRows = 4,numOfColumns = 5
                ,reelLengths = new List<int>{ 4, 4, 4, 4, 4}    
                } }, //4x5 
            { MachineTableType.TABLE_3X3  , new MachineTableDimensions {numOfRows = 3,numOfColumns = 3
                ,reelLengths = new List<int>{ 3, 3, 3 }    
                } }, //3x3, { 3, 3, 3}   
            { MachineTableType.TABLE_1X3 , new MachineTableDimensions {numOfRows = 1,numOfColumns = 3
                ,reelLengths = new List<int>{1, 1, 1}    
                } }, //1x3, { 1, 1, 1}  
            { MachineTableType.TABLE_4X4X4X3X2  , new MachineTableDimensions {numOfRows = 4,numOfColumns = 5
                ,reelLengths = new List<int>{ 4, 4, 4, 3, 2}    
                } }, //4x4x4x3x2,{ 4, 4, 4,3, 2}    
             { MachineTableType.TABLE_3X4X4X4X3 , new MachineTableDimensions {numOfRows = 4,numOfColumns = 5
                ,reelLengths = new List<int>{ 3,4,4, 4, 3}    
                } }, //3x4x4x4x3, { 3, 4, 4,4, 3}
             { MachineTableType.TABLE_6X6 , new MachineTableDimensions {numOfRows = 6,numOfColumns = 6
                ,reelLengths = new List<int>{ 6, 6, 6, 6, 6,6}    
                } }, 
        };

        [SerializeField]
        private string machineTag;//When this is available, use it to routine set/get here
        public bool SHOULD_AUTO_RAISE_BET => data.should_auto_raise_bet;
        public bool ENABLE_STICKY_WILDS => data.enableStickyWilds;

        /// <summary>
        /// Stop-spin is forced off whenever the height configuration reports anything tall, even
        /// when the data flag is on.
        /// </summary>
        public bool ENABLE_STOP_SPIN => data.enableStopSpin && !data.heightConfiguration.hasTall();

        public bool ENABLE_LINE_CONTROL => data.enableLineControl;
        public bool ENABLE_FLYING_SACK => data.enableFlyingSack;
        public bool ENABLE_DIAMOND_SACK => data.enableDiamondSack;


        public int MINIMUM_BET => data.minimumBet;

        public int LOWEST_BONUS_DENOMINATION => data.lowestBonusDenomination;
        public MachineType MACHINE_TYPE => data.machineType;
        public CalculationType CALCULATION_TYPE => data.calculationType;
        public CascadeType CASCADE_TYPE => data.cascadeType;
        public LineQuantity NUMBER_OF_LINES => data.numberOfLines;
        public JackpotConfiguration JACKPOT_CONFIGURATION => data.jackpotConfiguration;
        public ProgressiveJackpotConfiguration PROGRESSIVE_JACKPOT_CONFIGURATION => data.progressiveJackpotConfiguration;

        public HeightConfiguration HEIGHT_CONFIGURATION {
            get {
                // Runs makeSureSizeIsPositive on the stored configuration at every read, then
                // returns it.
                data.heightConfiguration.makeSureSizeIsPositive();
                return data.heightConfiguration;
            }
        }
        public SpecialEffectsConfiguration SpecialEffects => data.specialEffects;
        public BonusConfiguration BONUS_CONFIGURATION => data.bonusConfiguration;
        public ScatterConfiguration SCATTER_CONFIGURATION => data.scatterConfiguration;
        public MachineTableType MACHINE_TABLE_TYPE => data.machineTableType;
        public string MACHINE_TAG { get => machineTag; set => machineTag = value; }
        public List<int> SYMBOL_ODDS_LIST => data.SymbolOdds;
        public List<string> RANDOM_SOUNDS_LIST => data.RandomiseSoundList;

        public SymbolSpritesDefinitions SYMBOL_SPRITES_DEFINITIONS => data.symbolSpritesDefinitions;
        public SymbolsStopDefinitions SYMBOL_STOP_DEFINITIONS => data.symbolsStopDefenitions;

        /// <summary>
        /// Evaluated on each read, so a change to machineTableType takes effect immediately.
        /// </summary>
        public MachineTableDimensions MACHINE_TABLE_DIMENSIONS => GetMachineTableDimensions();

        public bool HAS_REAL_SPIN_SOUND => data.hasReelSpinSound;
        public bool HAS_SCATTER_SOUND => data.hasScatterSound;
        public bool HAS_SPIN_START_SOUND => data.hasSpinStartSound;
        public bool HAS_SCATTER_BUILD_UP => data.hasScatterBuildup;

        public WinScreensDefinitions WIN_SCREENS_DEFINITIONS => data.winScreensDefinitions;

        /// <summary>
        /// The bet list comes from LevelComponent, using the player level and this machine's
        /// minimum bet.
        /// </summary>
        public List<int> GetPossibleBets(int level) {
            return LevelComponent.getBetsUnlockedForLevel(level, MINIMUM_BET);
        }

        /// <summary>
        /// A machineTableType missing from the map makes the Dictionary indexer throw
        /// KeyNotFoundException.
        /// </summary>
        public MachineTableDimensions GetMachineTableDimensions() {
            return tableTypesDictionary[data.machineTableType];
        }

        public bool IsTallWilds () {
            // A height of 1 counts as normal; 2 or more counts as tall.
            return data.heightConfiguration.wildDimensions.height > 1;
        }

        public void Serialize() {
            XmlSerializer mySerializer = new XmlSerializer(typeof(MachineSettingsData));
            // The path is relative to the working directory, and any existing file named after
            // machineTag is overwritten.
            StreamWriter myWriter = new StreamWriter(string.Format("Assets/Resources/Machine/MachineSettingsData/{0}.xml", machineTag));
            mySerializer.Serialize(myWriter, data);
            myWriter.Close();
            
        }

        public void Deserialize () {
            // The editor reads the same XML file that Serialize writes; play mode loads a text
            // asset through ResourceManager instead.
            XmlSerializer mySerializer = new XmlSerializer(typeof(MachineSettingsData));
            if (Application.isPlaying == false) { //Only use this on editor mode, so it doesn't break when in run time. 
                StreamReader myReader = new StreamReader(string.Format("Assets/Resources/Machine/MachineSettingsData/{0}.xml", machineTag));
                try {
                    data = (MachineSettingsData)mySerializer.Deserialize(myReader);
                } finally {
                    myReader.Close();
                }
            } else {
                TextAsset settingsTextAsset = ResourceManager.sharedManager.LoadTextAsset(EncodedStrings.Get(153), machineTag);
                // A missing asset returns early, leaving the previous data and its height
                // configuration untouched.
                if (settingsTextAsset == null){
                    return;
                }

                StringReader reader = new StringReader(settingsTextAsset.text);
                data = (MachineSettingsData)mySerializer.Deserialize(reader);
            }
            // Deserialization replaces data with a new object, so the values Awake pushed into the
            // old height configuration must be set again here.
            data.heightConfiguration.setHasJackpot(data.jackpotConfiguration.hasJackpot || data.progressiveJackpotConfiguration.hasProgressiveJackpot);
            data.heightConfiguration.setMachineType(data.machineType);
        }

        public bool HAS_FIVE_OF_A_KIND_SCREEN => data.hasFiveOfAKindScreen;
        public string FIVE_OF_A_KIND_PREFAB_NAME => data.fiveOfAKindPrefabName;
        public bool LIMIT_SPECIAL_SYMBOLS_TO_ONE_PER_REEL => data.limitToOneSpecialSymbolPerReel;
        public bool LIMIT_NUMBER_OF_SPECIAL_SYMBOLS => data.limitNumberOfSpecialSymbols;
        /// <summary>
        /// When limiting is off, the configured quantity is ignored: limit false with quantity 2
        /// still yields 5.
        /// </summary>
        public int QUANTITY_OF_SPECIAL_SYMBOLS => LIMIT_NUMBER_OF_SPECIAL_SYMBOLS ? data.quantityOfSpecialSymbols : 5;


        /// <summary>
        /// Unity calls this on load, and data with its jackpot and height configurations must be
        /// non-null by then. The jackpot flag is true if either the single or the progressive
        /// jackpot is enabled.
        /// </summary>
        public void Awake () {
            data.heightConfiguration.setHasJackpot(data.jackpotConfiguration.hasJackpot || data.progressiveJackpotConfiguration.hasProgressiveJackpot);
            data.heightConfiguration.setMachineType(data.machineType);
        }
    }
}
