using UnityEngine;

namespace MelriRia {
	/// <summary>One star of the XP gain animation: its sprite and its trail.</summary>
	public class ExperienceGainStar : MonoBehaviour {
		public tk2dSprite starSprite;
		public ParticleSystem particleSystem;
	}
}
