// Stand-in for Unity's audio (AudioSource, AudioClip): state only, no sound. Written from the game's callers.
namespace UnityEngine {

	public class AudioClip : Object {
		/// <summary>Seconds; a placeholder clip lasts one second.</summary>
		public float length { get; set; } = 1f;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		bool playing;
		float playEnd, oneShotEnd;

		/// <summary>A non-looping clip stops by itself once its length (over the pitch) has passed.</summary>
		public bool isPlaying {
			get { return (playing && (loop || Time.time < playEnd)) || Time.time < oneShotEnd; }
		}

		public void Play() {
			playing = clip != null;
			if (playing) playEnd = Time.time + Duration(clip);
		}
		public void Stop() { playing = false; oneShotEnd = 0; }
		public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }
		public void PlayOneShot(AudioClip oneShot, float volumeScale) {
			if (oneShot != null) oneShotEnd = Mathf.Max(oneShotEnd, Time.time + Duration(oneShot));
		}

		float Duration(AudioClip c) { return c.length / Mathf.Max(Mathf.Abs(pitch), 0.01f); }
	}
}
