using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// What a puzzle, wild dragon, side bar, expanded wild, wild multiplier, match-any or free-spin reel change
	/// experience did on one spin, for its displayer. Each fills the fields that apply to it; the others stay empty or 0.
	/// </summary>
	public class SideExperienceResultData : ISideExperienceResultData {
		SideExperienceDataType _type;
		/// <summary>Cells (reel, row) it turned into wilds, collected, multiplied with or changed.</summary>
		public List<Vector2> cells = new List<Vector2>();
		/// <summary>The symbol collected (side bar) or made to match any (match any).</summary>
		public OddsData.SYMBOLS symbol;
		/// <summary>Pieces or symbols collected so far, out of target.</summary>
		public int progress;
		public int target;
		/// <summary>The win multiplier (wild multiplier).</summary>
		public int multiplier;
		/// <summary>Coins this spin's reward adds to the win (0 when none).</summary>
		public long reward;

		public SideExperienceResultData(SideExperienceDataType type) {
			_type = type;
		}

		public SideExperienceDataType type {
			get { return _type; }
		}
	}
}
