using System;
using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// Counts a line win up into the win label over GAIN_SECONDS, one part each frame, while a "+amount" label
	/// (prefab PREFAB_NAME) shows at the win text.
	/// </summary>
	public class LineWinGainAnimator : ILineWinGainAnimation {
		public const string PREFAB_NAME = "LineWinGain";
		public const float GAIN_SECONDS = 1f;

		Vector3 winTextPosition;
		string resourceTag;
		List<Gain> running = new List<Gain>();

		public LineWinGainAnimator(Vector3 winTextPosition, string resourceTag) {
			this.winTextPosition = winTextPosition;
			this.resourceTag = resourceTag;
		}

		public void ShowLineWinGain(long amount, Action<long> onGain) {
			if (amount <= 0) {
				return;
			}
			var label = (GameObject)UnityEngine.Object.Instantiate(ResourceManager.sharedManager.LoadPrefab(PREFAB_NAME, resourceTag));
			label.transform.position = winTextPosition;
			((ITextComponent)label.GetComponent(typeof(ITextComponent))).text = "+" + Tools.getNumericFormatString(amount);
			var gain = new Gain { amount = amount, onGain = onGain, label = label };
			running.Add(gain);
			Go.addTween(new GoTween(gain, GAIN_SECONDS, new GoTweenConfig().addTweenProperty(new FloatTweenProperty("share", 1f)), tween => {
				running.Remove(gain);
				UnityEngine.Object.Destroy(label);
			}));
		}

		public void Reset() {
			foreach (var gain in running) {
				Go.killAllTweensWithTarget(gain);
				UnityEngine.Object.Destroy(gain.label);
			}
			running.Clear();
		}

		/// <summary>One line win being counted: each new share hands on the part not given yet.</summary>
		class Gain {
			public long amount;
			public Action<long> onGain;
			public GameObject label;
			long given;
			float _share;

			public float share {
				get { return _share; }
				set {
					_share = value;
					long part = (long)(amount * (double)value) - given;
					given += part;
					if (part > 0) {
						onGain(part);
					}
				}
			}
		}
	}
}
