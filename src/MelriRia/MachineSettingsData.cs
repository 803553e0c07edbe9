/*
 * Plain serializable collection of one machine's settings, filled by the Unity inspector or by
 * XmlSerializer in MachineSettings. Field initializers act as defaults: XmlSerializer builds the
 * object with the parameterless constructor before reading elements, so any element missing from
 * the XML keeps its initializer value. Nested configuration objects are created up front so
 * MachineSettings can reach into them without null checks.
 */
using UnityEngine;
using PaytableData;
using System.Collections.Generic;

namespace MelriRia {
    [System.Serializable]
    public class MachineSettingsData { 
        // ReSharper disable once RedundantDefaultMemberInitializer
        public int lowestBonusDenomination = 25;
        // ReSharper disable once RedundantDefaultMemberInitializer
        public int minimumBet = 1;
        /// <summary>
        /// MachineSettings also copies this into heightConfiguration on Awake and after
        /// deserialization.
        /// </summary>
        public MachineType machineType;
        public CascadeType cascadeType;
        public CalculationType calculationType;
        public bool useRandomWinSounds;
        public bool useConstantReel;
        public bool disabelSpecialSymbolsOnCascade;
        public bool hasStageUnlockPopup;
        /// <summary>
        /// Exposed by MachineSettings as SHOULD_AUTO_RAISE_BET; enableLineControl,
        /// enableFlyingSack, enableDiamondSack and enableStickyWilds map to similarly named
        /// properties there.
        /// </summary>
        public bool should_auto_raise_bet;
        public bool enableLineControl;
        public bool enableFlyingSack;
        public bool enableDiamondSack;
        public bool enableStickyWilds;

        // ReSharper disable once FieldCanBeMadeReadOnly.Global
        public JackpotConfiguration jackpotConfiguration = new JackpotConfiguration();
        // ReSharper disable once FieldCanBeMadeReadOnly.Global
        public ProgressiveJackpotConfiguration progressiveJackpotConfiguration = new ProgressiveJackpotConfiguration();

        public float reelSpinDurationPerSymbol = 0.075f;
        public int scatterAnticipationLength = 12;

        // ReSharper disable once FieldCanBeMadeReadOnly.Global
        public HeightConfiguration heightConfiguration = new HeightConfiguration();

        // ReSharper disable once RedundantDefaultMemberInitializer
        public LineQuantity numberOfLines = LineQuantity.TWENTY_FIVE;

        /// <summary>
        /// Must be a key of the MachineSettings dimensions map, or table-dimension lookups throw.
        /// </summary>
        public MachineTableType machineTableType;

        // ReSharper disable once FieldCanBeMadeReadOnly.Global
        public SpecialEffectsConfiguration specialEffects = new SpecialEffectsConfiguration();
        // ReSharper disable once FieldCanBeMadeReadOnly.Global
        public CascadeAnimationSettings cascadeAnimationSettings = new CascadeAnimationSettings();
        // ReSharper disable once FieldCanBeMadeReadOnly.Global
        public BonusConfiguration bonusConfiguration = new BonusConfiguration();
        // ReSharper disable once FieldCanBeMadeReadOnly.Global
        public ScatterConfiguration scatterConfiguration = new ScatterConfiguration();

        public bool hasReelSpinSound;
       // ReSharper disable once RedundantDefaultMemberInitializer
        public bool enableStopSpin = true;

        public bool hasScatterSound;
        public bool hasSpinStartSound;
        public bool hasScatterBuildup;

        public bool hasCustomFreeSpinsContainer;
        // ReSharper disable once FieldCanBeMadeReadOnly.Global
        public SymbolSpritesDefinitions symbolSpritesDefinitions = new SymbolSpritesDefinitions();
        // ReSharper disable once FieldCanBeMadeReadOnly.Global
        public SymbolsStopDefinitions symbolsStopDefenitions = new SymbolsStopDefinitions();

        public bool useScenesInsteadOfScreens;

        public bool useMenuPrefab;
        public List<int> SymbolOdds; //Use in replacement of SymbolOddsTableData
        public List<string> RandomiseSoundList;

        // ReSharper disable once FieldCanBeMadeReadOnly.Global
        public SideExperiencesConfiguration sideExperiencesConfiguration = new SideExperiencesConfiguration();
        public bool shouldDisableQuickSpin;

        public WinScreensDefinitions winScreensDefinitions;

        public bool hasFiveOfAKindScreen;
        public string fiveOfAKindPrefabName;
        public bool limitToOneSpecialSymbolPerReel = true;
        public bool limitNumberOfSpecialSymbols;
        /// <summary>
        /// Read only when limitNumberOfSpecialSymbols is true; otherwise MachineSettings reports 5.
        /// </summary>
        public int quantityOfSpecialSymbols = 5;
    }


}
