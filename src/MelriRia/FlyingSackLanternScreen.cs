using System;
using System.Collections;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// The big flying sack as lanterns: lanternCount lanterns rise across the screen one after another, each carrying
	/// an equal share of the sack (the last one the rest). A tapped lantern pays its share and sends its coins to the
	/// win label. When every lantern is caught or gone, the screen closes and reports what was caught.
	/// </summary>
	[RequireComponent(typeof(Screen))]
	public class FlyingSackLanternScreen : MonoBehaviour, IFlyingSackScreen {
		public GameObject lanternPrefab;
		public GameObject coinPrefab;
		public int lanternCount = 3;
		public float flightSeconds = 4f;
		public float releaseInterval = 0.75f;

		Action<long, bool> onClosedAction;
		long coinAmount;
		long caught;
		int remaining;
		Vector3 coinTarget;

		public void setOnClosedAction(Action<long, bool> action) {
			onClosedAction = action;
		}

		public void setInitialCoinAmount(long coinAmount, int totalBet) {
			this.coinAmount = coinAmount;
		}

		public void informAboutCoinTargetPosition(Vector3 targetPosition) {
			coinTarget = targetPosition;
		}

		public void StartMoving() {
			SoundManager.sharedManager().stopSpinSound();
			remaining = lanternCount;
			StartCoroutine(release());
		}

		IEnumerator release() {
			long share = coinAmount / lanternCount;
			for (int i = 0; i < lanternCount; i++) {
				var lantern = ((GameObject)Instantiate(lanternPrefab)).GetComponent<FlyingSackLantern>();
				lantern.name = "Lantern" + (i + 1);
				lantern.transform.parent = transform;
				long lanternShare = i < lanternCount - 1 ? share : coinAmount - share * (lanternCount - 1);
				float x = UnityEngine.Random.Range(-400f, 400f);
				lantern.setPath(new Vector3(x, -400f, 0f), new Vector3(x + UnityEngine.Random.Range(-150f, 150f), 400f, 0f));
				lantern.onPressed = pressed => {
					pressed.button.enabled = false;
					caught += lanternShare;
					pressed.startEndAnimation(1f, coinTarget, coinPrefab, lanternShare);
				};
				lantern.onOutOfScreen = gone => StartCoroutine(lanternGone());
				lantern.startMovement(flightSeconds);
				yield return new WaitForSeconds(releaseInterval);
			}
		}

		/// <summary>The last lantern's coins fly for 1.1 s after it is gone.</summary>
		IEnumerator lanternGone() {
			if (--remaining > 0) {
				yield break;
			}
			yield return new WaitForSeconds(1.2f);
			GetComponent<Screen>().Close(() => onClosedAction.SafeInvoke(caught, caught > 0));
		}
	}
}
