using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>A flying-sack screen: it reports (amount won, caught) when it closes.</summary>
	public interface IFlyingSackScreen {
		void setOnClosedAction(Action<long, bool> action);
		void setInitialCoinAmount(long coinAmount, int totalBet);
		void informAboutCoinTargetPosition(Vector3 targetPosition);
		void StartMoving();
	}
}
