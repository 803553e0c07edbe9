// Stand-in for Cartoon FX's auto-destruct component: only what src/ calls (AddComponent), written from its caller.
using UnityEngine;

/// <summary>Destroys its GameObject once the particle system on it has finished.</summary>
public class CFX_AutoDestructShuriken : MonoBehaviour {
	void Update() {
		var ps = GetComponent<ParticleSystem>();
		if (ps == null || !ps.IsAlive(true)) Destroy(gameObject);
	}
}
