using System.Collections.Generic;

namespace MelriRia {
	/// <summary>
	/// One item of a machine's symbol set: its item id, its type, its size in cells, whether it may show as a stack cut
	/// by the reel's edge, the reels (numbered from 1) it is limited to, and its weight among the items of its type.
	/// </summary>
	[System.Serializable]
	public class SymbolDimensions {
		public string itemId;
		public OddsData.SYMBOLS symbolIdentifier;
		public int height = 1;
		public int width = 1;
		public bool isStack;
		public bool isLimitedToSpecificReels;
		public List<int> specificReelsList = new List<int>();
		public int odds = 1;
	}
}
