namespace MelriRia {
	/// <summary>A particle effect a screen can stop.</summary>
	public interface IParticleSystem {
		void Stop();
	}
}
