using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>An open coin store: it tells of each paid pack (with its receipt) and of its closing.</summary>
	public interface ICoinStoreScreen {
		Action<CoinPackData, string> onStorePurchase { get; set; }
		event Action onCoinStoreClosed;
		/// <summary>Where the last bought pack sits on screen.</summary>
		Vector3 PurchasedItemPosition { get; }
		CoinStoreType type { get; }
	}
}
