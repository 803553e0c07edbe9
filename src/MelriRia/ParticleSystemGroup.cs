using UnityEngine;

namespace MelriRia {
	/// <summary>The IParticleSystem of an effect object: it stops every particle system in it.</summary>
	public class ParticleSystemGroup : MonoBehaviour, IParticleSystem {
		public void Stop() {
			foreach (var particles in GetComponentsInChildren<ParticleSystem>(true)) {
				particles.Stop();
			}
		}
	}
}
