/*
 * Wraps the base displayer so the dragon's fire objects burn while the side experience shows. They
 * are switched on before the base display starts and off in its completion callback, just before
 * the amount is passed on.
 */
using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>Shows how many wilds the dragon's trail left on the board; the background's dragon fires burn while it shows.</summary>
	public class WildDragonSideExperienceDisplayer : SideExperienceDisplayer {
		readonly DragonReferenceHolder dragon;

		WildDragonSideExperienceDisplayer(GameObject parent, string tag, DragonReferenceHolder dragon) : base(SideExperienceDataType.WILD_DRAGON, "WildDragonSideExperience", tag, parent) {
			this.dragon = dragon;
		}

		public static WildDragonSideExperienceDisplayer Create(GameObject parent, MachineSettings settings, GameObject background, GameObject symbolsCollection) {
			// Without a background, or without a DragonReferenceHolder under it, dragon is null
			// and the fires are left alone.
			return new WildDragonSideExperienceDisplayer(parent, settings.MACHINE_TAG, background != null ? background.GetComponentInChildren<DragonReferenceHolder>() : null);
		}

		public override void DisplaySideExperience(IWin win, Action<long> onDone) {
			setFires(true);
			base.DisplaySideExperience(win, amount => {
				setFires(false);
				onDone(amount);
			});
		}

		void setFires(bool burning) {
			if (dragon == null) {
				return;
			}
			foreach (GameObject fire in new[] { dragon.bottomFire, dragon.topFire, dragon.leftFire, dragon.rightFire }) {
				// Each unassigned fire is skipped.
				if (fire != null) {
					fire.SetActive(burning);
				}
			}
		}
	}
}
