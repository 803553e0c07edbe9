using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// The game's sounds, on the boot object: the background music, a second track crossed in over it (bonus
	/// games), the reels' spin loop and the effects. Its AudioSources hold what is playing.
	/// </summary>
	public class SoundManager : MonoBehaviour {
		const float FADE_SECONDS = 1f;
		static SoundManager instance;

		AudioSource musicSource;
		AudioSource secondaryMusicSource;
		AudioSource spinSource;
		AudioClip spinClip;
		bool muted;
		readonly List<AudioSource> effectSources = new List<AudioSource>();
		readonly List<BlockingSoundForIntervalEntry> blockingSounds = new List<BlockingSoundForIntervalEntry>();

		public static SoundManager sharedManager() {
			if (instance == null) {
				new GameObject("SoundManager").AddComponent<SoundManager>();
			}
			return instance;
		}

		void Awake() {
			instance = this;
			musicSource = addSource(true);
			secondaryMusicSource = addSource(true);
			spinSource = addSource(true);
		}

		/// <summary>The settings' sound switch mutes every source when it changes; no effect starts while muted, so a
		/// source added meanwhile needs no muting.</summary>
		void Update() {
			if (SettingsData.isMuted == muted) return;
			muted = !muted;
			foreach (AudioSource source in GetComponents<AudioSource>()) source.mute = muted;
		}

		AudioSource addSource(bool loop) {
			AudioSource source = gameObject.AddComponent<AudioSource>();
			source.loop = loop;
			return source;
		}

		public void LoadSpinSound(string tag) {
			spinClip = ResourceManager.sharedManager.LoadSound(StaticConfig.SPIN_SOUND, tag);
		}

		public void playSpinSound() {
			spinSource.clip = spinClip;
			spinSource.volume = 1f;
			if (!spinSource.isPlaying) {
				spinSource.Play();
			}
		}

		public void stopSpinSound() {
			spinSource.Stop();
		}

		/// <summary>Back from a bonus: its music fades out, the machine's comes back and the reels' loop plays.</summary>
		public void crossInSpinSound() {
			fadeOutSecondryBackgroundMusic();
			playSpinSound();
		}

		public void changeBackgroundMusic(AudioClip clip) {
			if (musicSource.clip == clip && musicSource.isPlaying) {
				return;
			}
			musicSource.clip = clip;
			musicSource.volume = 1f;
			musicSource.Play();
		}

		/// <summary>A second track fades in over the background music, which fades out meanwhile.</summary>
		public void crossInBackgroundMusic(AudioClip clip) {
			StopAllCoroutines();
			secondaryMusicSource.clip = clip;
			secondaryMusicSource.volume = 0f;
			secondaryMusicSource.Play();
			StartCoroutine(fade(secondaryMusicSource, 1f));
			StartCoroutine(fade(musicSource, 0f));
		}

		public void fadeOutSecondryBackgroundMusic() {
			StopAllCoroutines();
			StartCoroutine(fade(secondaryMusicSource, 0f));
			StartCoroutine(fade(musicSource, 1f));
		}

		IEnumerator fade(AudioSource source, float target) {
			AudioSourceTweenHelper helper = new AudioSourceTweenHelper(source);
			float start = helper.volumeProp;
			for (float t = 0; t < FADE_SECONDS; t += Time.deltaTime) {
				helper.volumeProp = Mathf.Lerp(start, target, t / FADE_SECONDS);
				yield return null;
			}
			helper.volumeProp = target;
			if (target == 0f && source == secondaryMusicSource) {
				source.Stop();
			}
		}

		public void playLevelUpSound(string tag) {
			playEffect(ResourceManager.sharedManager.LoadSound(StaticConfig.LEVEL_UP_SOUND, tag));
		}

		/// <summary>A sound of the stage being played, by name.</summary>
		public void playEffect(string name) {
			playEffect(ResourceManager.sharedManager.LoadSound(name, LoadingManager.sharedManager().getResourceRequestTag()));
		}

		public void playEffect(AudioClip clip) {
			playEffectFromClip(clip);
		}

		/// <summary>A null clip, or any clip while muted, plays nothing.</summary>
		public AudioSource playEffectFromClip(AudioClip clip) {
			return playEffectFromClip(clip, 1f);
		}

		public AudioSource playEffectFromClip(AudioClip clip, float pitch) {
			if (clip == null || SettingsData.isMuted) {
				return null;
			}
			AudioSource source = freeEffectSource();
			source.loop = false;
			source.clip = clip;
			source.pitch = pitch;
			source.Play();
			return source;
		}

		public AudioSource PlayEffectLooped(AudioClip clip) {
			AudioSource source = playEffectFromClip(clip);
			if (source != null) {
				source.loop = true;
			}
			return source;
		}

		public void StopEffect(AudioSource source) {
			if (source != null) {
				source.Stop();
			}
		}

		/// <summary>Plays the clip unless the same tag played less than interval seconds ago.</summary>
		public void playEffectAndBlockForInterval(AudioClip clip, string tag, float interval) {
			BlockingSoundForIntervalEntry entry = blockingSounds.Find(e => e.entryTag == tag);
			if (entry == null) {
				blockingSounds.Add(new BlockingSoundForIntervalEntry(tag, interval));
			} else if ((DateTime.Now - entry.lastPlayed).TotalSeconds < entry.secondsInterval) {
				return;
			} else {
				entry.lastPlayed = DateTime.Now;
			}
			playEffect(clip);
		}

		AudioSource freeEffectSource() {
			AudioSource source = effectSources.Find(s => !s.isPlaying);
			if (source == null) {
				source = addSource(false);
				effectSources.Add(source);
			}
			return source;
		}
	}
}
