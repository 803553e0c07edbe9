// Stand-in for the Unibill billing plug-in: only what the game calls, written from its callers.
// Billing is not rebuilt, so it answers unpaid: every purchase fails, unless a test's own call
// (Unibiller.CompletePendingPurchaseForTest) completes it.
using System;
using System.Collections.Generic;

namespace Unibill {
	public enum PurchaseFailureReason { USER_CANCELLED, BILLING_UNAVAILABLE }

	public class PurchaseEvent {
		public PurchasableItem PurchasedItem { get; private set; }
		public string Receipt { get; private set; }

		public PurchaseEvent(PurchasableItem item, string receipt) {
			PurchasedItem = item;
			Receipt = receipt;
		}
	}

	public class PurchaseFailedEvent {
		public PurchasableItem PurchasedItem { get; private set; }
		public PurchaseFailureReason Reason { get; private set; }

		public PurchaseFailedEvent(PurchasableItem item, PurchaseFailureReason reason) {
			PurchasedItem = item;
			Reason = reason;
		}
	}
}

public enum UnibillState { SUCCESS, FAILED, INITIALISING }

public enum UnibillError {
	BILLER_BUSY, BILLER_DISPOSED, BILLING_UNAVAILABLE, CANT_PURCHASE_UNKNOWN_ITEM, IN_PROGRESS,
	NO_INTERNET_CONNECTION, PURCHASE_FAILED, REQUEST_REFUND_FAILURE, RESTORE_IN_PROGRESS, UNKNOWN
}

public class PurchasableItem {
	public string Id { get; private set; }
	public string name { get; private set; }

	public PurchasableItem(string id, string name) {
		Id = id;
		this.name = name;
	}
}

public static class Unibiller {
	// The store's products: the plug-in's inventory file in the game's resources (one product id a line).
	public static readonly List<PurchasableItem> catalogue = new List<PurchasableItem>();

	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<Unibill.PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<Unibill.PurchaseEvent> onPurchaseCompleteEvent;

	static PurchasableItem pendingItem;
	static readonly Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();
	static bool initialised;

	public static UnibillError[] Errors {
		get { return new UnibillError[0]; }
	}

	public static PurchasableItem[] AllPurchasableItems {
		get { return catalogue.ToArray(); }
	}

	// The game passes null; ready at once.
	public static void Initialise(object unused) {
		var inventory = UnityEngine.Resources.Load<UnityEngine.TextAsset>("UnibillInventory");
		if (catalogue.Count == 0 && inventory != null) {
			foreach (var id in inventory.text.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries)) {
				catalogue.Add(new PurchasableItem(id.Trim(), id.Trim()));
			}
		}
		initialised = true;
		if (onBillerReady != null) {
			onBillerReady(UnibillState.SUCCESS);
		}
	}

	public static PurchasableItem GetPurchasableItemById(string id) {
		return catalogue.Find(item => item.Id == id);
	}

	// No store here: the purchase fails at once (not as a user cancel, so the game shows its alert).
	public static void initiatePurchase(PurchasableItem item, string payload) {
		pendingItem = item;
		if (onPurchaseFailed != null) {
			onPurchaseFailed(new Unibill.PurchaseFailedEvent(item, Unibill.PurchaseFailureReason.BILLING_UNAVAILABLE));
		}
	}

	// Nothing is owned that a restore could give back (coin packs are used up): it only reports the restore done, once
	// the plug-in is initialised.
	public static void restoreTransactions() {
		if (initialised && onTransactionsRestored != null) {
			onTransactionsRestored(true);
		}
	}

	// For tests only (nothing in the game or the host calls it): completes the last initiated purchase.
	public static void CompletePendingPurchaseForTest(string receipt) {
		PurchasableItem item = pendingItem;
		pendingItem = null;
		purchaseCounts[item.Id] = GetPurchaseCount(item) + 1;
		if (onPurchaseCompleteEvent != null) {
			onPurchaseCompleteEvent(new Unibill.PurchaseEvent(item, receipt));
		}
	}

	// For tests only: the plug-in as a new run of the game finds it, initialised by nobody and with no listeners.
	public static void ResetForTest() {
		onBillerReady = null;
		onTransactionsRestored = null;
		onPurchaseFailed = null;
		onPurchaseCompleteEvent = null;
		initialised = false;
		pendingItem = null;
		purchaseCounts.Clear();
	}

	// Completed purchases only.
	public static int GetPurchaseCount(PurchasableItem item) {
		int count;
		purchaseCounts.TryGetValue(item.Id, out count);
		return count;
	}
}
