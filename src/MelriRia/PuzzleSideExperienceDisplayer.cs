using UnityEngine;

namespace MelriRia {
	/// <summary>Shows the puzzle pieces won out of the whole puzzle, and the puzzle's reward when it completes.</summary>
	public class PuzzleSideExperienceDisplayer : SideExperienceDisplayer {
		PuzzleSideExperienceDisplayer(GameObject parent, string tag) : base(SideExperienceDataType.PUZZLE, "PuzzleSideExperience", tag, parent) {
			keepsState = true;
		}

		public static PuzzleSideExperienceDisplayer Create(GameObject parent, string tag) {
			return new PuzzleSideExperienceDisplayer(parent, tag);
		}

		protected override string describe(ISideExperienceResultData data) {
			var puzzle = (SideExperienceResultData)data;
			return puzzle.progress + "/" + puzzle.target;
		}

		/// <summary>Pieces are not kept between visits: leaving with part of a puzzle loses it.</summary>
		public override bool shouldPromptProgressLossOnExit() {
			var puzzle = lastData as SideExperienceResultData;
			return puzzle != null && puzzle.progress > 0 && puzzle.progress < puzzle.target;
		}
	}
}
