using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// Shows one side experience on a small panel (prefab PANEL_PREFAB_NAME, named after the displayer): its State
	/// label, and the Reward it paid on this spin. A display holds the reels for DISPLAY_SECONDS, then hands the
	/// reward to the win label. Without a parent the panel opens for each display only.
	/// </summary>
	public abstract class SideExperienceDisplayer : ISideExperienceDisplayer {
		public const string PANEL_PREFAB_NAME = "SideExperiencePanel";
		public const float DISPLAY_SECONDS = 1.5f;

		readonly SideExperienceDataType type;
		readonly string name;
		readonly string resourceTag;
		GameObject panel;
		/// <summary>The state label stays between spins (progress), or clears when the next spin starts.</summary>
		protected bool keepsState;
		protected ISideExperienceResultData lastData;
		protected Action<long> onDisplayWinGain;

		protected SideExperienceDisplayer(SideExperienceDataType type, string name, string resourceTag, GameObject parent) {
			this.type = type;
			this.name = name;
			this.resourceTag = resourceTag;
			if (parent != null) {
				panel = openPanel(parent);
			}
		}

		GameObject openPanel(GameObject parent) {
			var opened = Screen.Open<Transform>(PANEL_PREFAB_NAME, resourceTag, parent).gameObject;
			opened.name = name;
			return opened;
		}

		/// <summary>What the State label says about one spin's data.</summary>
		protected virtual string describe(ISideExperienceResultData data) {
			var cells = data as SideExperienceResultData;
			return cells != null ? cells.cells.Count.ToString() : "";
		}

		void show(string state, long reward) {
			label("State").text = state;
			label("Reward").text = reward > 0 ? "+" + Tools.getNumericFormatString(reward) : "";
		}

		ITextComponent label(string name) {
			return (ITextComponent)panel.transform.Find(name).GetComponent(typeof(ITextComponent));
		}

		public void SetOnDisplayWinGain(Action<long> onDisplayWinGain) {
			this.onDisplayWinGain = onDisplayWinGain;
		}

		public bool hasSideExperienceToDisplay(IWin win) {
			var sideExperienceWin = win as SideExperienceWin;
			return sideExperienceWin != null && sideExperienceWin.data.type == type;
		}

		public virtual void DisplaySideExperience(IWin win, Action<long> onDone) {
			bool ownPanel = panel == null;
			if (ownPanel) {
				panel = openPanel(null);
			}
			var shown = panel;
			lastData = ((SideExperienceWin)win).data;
			show(describe(lastData), win.getWinAmount());
			Go.addTween(new GoTween(shown.transform, DISPLAY_SECONDS, new GoTweenConfig(), tween => {
				if (ownPanel) {
					UnityEngine.Object.Destroy(shown);
					panel = null;
				}
				onDone(win.getWinAmount());
			}));
		}

		public virtual void DisplaySideExperienceOnSpinStart(ISpinResult spinResult) {
			if (panel != null) {
				show(keepsState ? label("State").text : "", 0);
			}
		}

		public void DisplaySideExperienceOnSpinEnd() {
		}

		public void DisplayInitialState(ResultSet resultSet) {
			foreach (var data in resultSet.GetSideExperiencesResultData()) {
				if (data.type == type && panel != null) {
					lastData = data;
					show(describe(data), 0);
				}
			}
		}

		public virtual bool shouldPromptProgressLossOnExit() {
			return false;
		}

		public void OnMachineExit() {
		}
	}
}
