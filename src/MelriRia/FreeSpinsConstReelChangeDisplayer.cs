using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// Shows how many cells changed when the free spins switched to the feature reels, and plays the symbol animation
	/// of each changed cell, whose ConstReelsChangedDuringFreeSpinsSymbolData it gives the Symbol that shows the cell.
	/// </summary>
	public class FreeSpinsConstReelChangeDisplayer : SideExperienceDisplayer {
		readonly GameObject machine;
		ResultSet resultSet;

		FreeSpinsConstReelChangeDisplayer(GameObject parent, string tag) : base(SideExperienceDataType.SCATTER_CHANGE_REEL_EXPERIENCE, "FreeSpinsReelChange", tag, parent) {
			machine = parent;
		}

		public static FreeSpinsConstReelChangeDisplayer Create(GameObject parent, MachineSettings settings) {
			return new FreeSpinsConstReelChangeDisplayer(parent, settings.MACHINE_TAG);
		}

		public override void DisplaySideExperienceOnSpinStart(ISpinResult spinResult) {
			base.DisplaySideExperienceOnSpinStart(spinResult);
			resultSet = spinResult.resultSet;
		}

		public override void DisplaySideExperience(IWin win, Action<long> onDone) {
			ReelSystem reels = machine.GetComponentInChildren<ReelSystem>();
			foreach (Vector2 cell in ((SideExperienceResultData)((SideExperienceWin)win).data).cells) {
				foreach (var changed in SideExperienceBoard.at(resultSet, cell).GetSideExperienceData().OfType<ConstReelsChangedDuringFreeSpinsSymbolData>()) {
					changed.symbol = reels.reelsList[(int)cell.x].symbolList[(int)cell.y];
					IEnumerator animation = changed.symbol.getAnimationForEvent(SymbolAnimationEvents.ON_WINNING_LINE_DRAWING, (int)cell.x);
					if (animation != null) {
						changed.symbol.StartCoroutine(animation);
					}
				}
			}
			base.DisplaySideExperience(win, onDone);
		}
	}
}
