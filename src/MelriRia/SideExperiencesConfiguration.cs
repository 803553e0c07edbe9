namespace MelriRia {
	/// <summary>Which side experiences a machine runs.</summary>
	[System.Serializable]
	public class SideExperiencesConfiguration {
		public bool hasPuzzleSideExperience;
		public bool hasWildDragonSideExperience;
		public bool hasSymbolSideBarSideExperience;
		public OddsData.SYMBOLS sideBarSymbolToCollect;
		public bool hasCoinRain;
		public bool hasExpandedWilds;
		public bool hasWildMultiplierSideExperience;
		public bool hasMatchAnySideExperience;
		public bool hasFreeSpinsConstReelChangeSideExprerience;
		/// <summary>The ConstantReelsDefinitions tag of the reels used during free spins.</summary>
		public string featureReels;
	}
}
