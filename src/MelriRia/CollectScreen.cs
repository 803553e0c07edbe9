using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>A win screen: it shows an amount, and its collect button closes it and then runs onCollect.</summary>
	[RequireComponent(typeof(Screen))]
	public class CollectScreen : MonoBehaviour {
		public tk2dTextMesh amountLabel;
		public tk2dUIItem collectButton;
		protected Action onCollect;

		protected long amount {
			set { amountLabel.text = Tools.getNumericFormatString(value); }
		}

		void Awake() {
			collectButton.OnClick += collect;
		}

		void collect() {
			GetComponent<Screen>().Close(onCollect);
		}
	}
}
