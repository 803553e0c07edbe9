/*
 * Drives the volcano background effects by type. Play starts one particle system, restarts a
 * background shake, or stops all four particle systems for NONE. Awake caches each ParticleSystem
 * component. Start leaves a completed shake in shakeTween, so the shake methods can call complete
 * on it.
 */
using UnityEngine;

public class VolcanoAnimationController : MonoBehaviour {

	public enum AnimationType {
		BIRDS,
		SHAKE_BIG,
		SHAKE_SMALL,
		SMOKE,
		ERUPTION,
		METEORS,
		NONE,
	}

	/// <summary>
	/// Duration in seconds, used by both the startup shake and the big shake.
	/// </summary>
	public const int EARTHQUAKE_DURATION = 5;
	public AudioClip m_EurptionSound;
	public AudioClip m_MeteorsSound;

	private ParticleSystem m_Eruption;
	private ParticleSystem m_Smoke;
	private ParticleSystem m_MeteorsParticles;
	private ParticleSystem m_BirdsParticles;
	private GoTween shakeTween;

	public GameObject m_BackgroundObject;
	public GameObject m_BlackSmokeObject;
	public GameObject m_EruptionObject;
	public GameObject m_Meteors;
	public GameObject m_Birds;

	/// <summary>
	/// Each assigned object needs a ParticleSystem. Otherwise the cached field stays null and the
	/// matching play method throws.
	/// </summary>
	private void Awake()
	{
		m_Smoke = m_BlackSmokeObject.GetComponent<ParticleSystem>();
		m_Eruption = m_EruptionObject.GetComponent<ParticleSystem>();
		m_MeteorsParticles = m_Meteors.GetComponent<ParticleSystem> ();
		m_BirdsParticles = m_Birds.GetComponent<ParticleSystem>();

	}
		
	// Use this for initialization
	void Start () {
		// Creates and immediately completes a shake, so shakeTween is non-null when a
		// shake method calls complete on it.
		shakeTween = m_BackgroundObject.transform.shake (EARTHQUAKE_DURATION, new Vector3 (5.0f, 10.0f, 0.0f), GoShakeType.Position, 1, false);
		shakeTween.complete ();
	}

	public void play(AnimationType type) {
		switch (type) {

		case AnimationType.BIRDS:
			playBirds ();
			break;

		case AnimationType.METEORS:
			playMeteors ();
			break;

		case AnimationType.SHAKE_SMALL:
			playShakeSmall ();
			break;

		case AnimationType.SHAKE_BIG:
			playShakeBig ();
			break;

		case AnimationType.SMOKE:
			playSmoke ();
			break;

		case AnimationType.ERUPTION:
			playEruption ();
			break;

		// NONE stops only the particle systems. A shake that is running keeps going.
		case AnimationType.NONE:
			playNone ();
			break;
		}
	}

	void playBirds()
	{
		m_BirdsParticles.Play();
	}

	void playMeteors()
	{
		m_MeteorsParticles.Play ();
	}

	void playNone()
	{
		m_BirdsParticles.Stop();
		m_Eruption.Stop();
		m_Smoke.Stop();
		m_MeteorsParticles.Stop ();

	}

	// Update is called once per frame
	void Update () {
		
	}

	void playSmoke() {
		m_Smoke.Play();
	}

	/// <summary>
	/// Completing the current tween before replacing it ends any running shake, so shakes never
	/// overlap. The small shake lasts 2.5 s with 5 units on x and y. The big one lasts 5 s with 10
	/// units on each.
	/// </summary>
	void playShakeSmall() {
		shakeTween.complete ();
		shakeTween = m_BackgroundObject.transform.shake (2.5f, new Vector3(5.0f, 5.0f, 0.0f), GoShakeType.Position, 1, false);
		shakeTween.play ();
	}

	void playShakeBig() {
		shakeTween.complete ();
		shakeTween = m_BackgroundObject.transform.shake (EARTHQUAKE_DURATION, new Vector3(10.0f, 10.0f, 0.0f), GoShakeType.Position, 1, false);
		shakeTween.play ();
	}

	void playEruption() {
		m_Eruption.Play();
	}

	public void onAnimationComplete(AnimationType type) {

	}
}
