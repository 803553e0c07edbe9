/*
 * Extends the room's chest opening with a timed reveal: a door sound, then after two seconds a win
 * sound pitched by score, then after two more seconds particles replace the diamond with the score
 * text, and 0.3 seconds later onTouchChest fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MelriRia.Bonuses
{
	public class MazePrizeRoom : MazeRoom
	{
		public AudioClip DoorClip;
		public GameObject Diamond;
		public ParticleSystem poofSystem;
		public tk2dTextMesh textMesh;
		public  AudioClip winClip;
		AudioSource m_win;
		int scorePrize;

		public override void OpenChest (int score)
		{
			scorePrize = score;
			base.OpenChest (score);
			SoundManager.sharedManager ().playEffect (DoorClip);
			textMesh.text = "+" + score;
			StartCoroutine (EndRoutine ());
			Debug.Log ("Isso?: " + score);
		}

		IEnumerator EndRoutine ()
		{

			yield return new WaitForSeconds (2);
			float min = 0.9f;
			float max = 1.1f;
			// Pitch grows linearly from 0.9 at score 0; e.g. 300 gives 0.9 + 0.5 × 0.2 = 1.0, and
			// 600 gives 1.1.
			float pitch = min + (scorePrize / 600f) * (max - min);
			m_win = SoundManager.sharedManager ().playEffectFromClip (winClip, pitch);
			yield return new WaitForSeconds (2);
			poofSystem.Play ();
			Diamond.SetActive (false);
			textMesh.gameObject.SetActive (true);
			yield return new WaitForSeconds (0.3f);
			onTouchChest.Invoke ();
		}
		void OnDisable ()
		{
			SoundManager.sharedManager ().StopEffect (m_win);
		}
	}
}
