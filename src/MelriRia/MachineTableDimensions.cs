using System.Collections.Generic;

namespace MelriRia {
	/// <summary>Rows is the tallest reel; reelLengths gives each reel's visible rows.</summary>
	public class MachineTableDimensions {
		public int numOfRows;
		public int numOfColumns;
		public List<int> reelLengths;
	}
}
