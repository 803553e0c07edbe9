using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>The base of the bonus games: the component the machine finds on its bonus prefab.</summary>
	public abstract class AbstractBonus : MonoBehaviour, IBonus {
		public bool ShouldShowInstructions { get; set; }
		/// <summary>The machine tag its resources are loaded for.</summary>
		protected string resourceRequestTag;
		/// <summary>The machine's lowest bonus denomination: scores are multiples of it.</summary>
		protected int bonusDenominator;

		public void SetResourceRequestTag(string tag) {
			resourceRequestTag = tag;
		}

		public void SetBonusDenominator(int denominator) {
			bonusDenominator = denominator;
		}

		public abstract void StartBonus(int scoreAmount, Action<int> onBonusEnd);
	}
}
