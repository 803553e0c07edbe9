/*
 * Wraps the Unibiller purchase API behind one lazily created shared instance. The constructor
 * subscribes to four Unibiller events and starts initialisation. handleBillerReady then caches the
 * item list and marks the biller ready. Buy shows a purchase alert when Unibiller reports errors
 * or is not ready; otherwise it stores the caller's completion callback and starts the purchase.
 * The outcome arrives through events: handlePurchaseComplete hands the item and receipt to the
 * stored callback, and handlePurchaseFailed either shows an alert or raises OnPurchasedCancelled.
 * Only one completion callback is held at a time, so a later Buy replaces an earlier pending one.
 */
using UnityEngine;
using System;

public class BillingManager
{
    /// <summary>
    /// Alert text for most Unibiller error values, as chosen by getErrorMessage.
    /// </summary>
    private static readonly string errorMessageGeneral = "ERROR_MSG_1";
    /// <summary>
    /// Alert text for IN_PROGRESS, for any error value not listed in getErrorMessage, and for
    /// purchase failures that are neither a recorded error nor a user cancel.
    /// </summary>
    private static readonly string errorMessageInProgress = "ERROR_MSG_2";
    /// <summary>
    /// Alert text for the UNKNOWN error and for a Buy made before the biller is ready.
    /// </summary>
    private static readonly string errorMessageUnknown = "ERROR_MSG_3";

    private static BillingManager instance;

    private bool isInitialising;

    private PurchasableItem[] purchasableItems;
    private bool billerReady;
    /// <summary>
    /// Set by Buy just before a purchase starts, then taken and cleared by handlePurchaseComplete.
    /// </summary>
    private BillingManager.OnPurchaseComplete onPurchaseCompleteCallback;
    private Action onPurchasedCancelled;

    /// <summary>
    /// Add and remove go to the private onPurchasedCancelled delegate, which handlePurchaseFailed
    /// invokes when the user cancels and no Unibiller error is recorded.
    /// </summary>
    public event Action OnPurchasedCancelled
    {
        add { onPurchasedCancelled += value; }
        remove { onPurchasedCancelled -= value; }
    }

    /// <summary>
    /// The first call creates the instance, and the constructor starts Unibiller initialisation;
    /// later calls return the same object.
    /// </summary>
    public static BillingManager sharedManager()
    {
        if (instance == null)
        {
            instance = new BillingManager();
        }
        return instance;
    }

    public BillingManager()
    {
        // The handlers are attached before Initialise, so a ready or failure event raised during
        // initialisation still reaches this object.
        Unibiller.onBillerReady += handleBillerReady;
        Unibiller.onTransactionsRestored += handleTransactionsRestored;
        Unibiller.onPurchaseFailed += handlePurchaseFailed;
        Unibiller.onPurchaseCompleteEvent += handlePurchaseComplete;
        isInitialising = true;
        Unibiller.Initialise(null);
    }

    public void Wake()
    {
    }

    /// <summary>
    /// The checks run in order: any recorded Unibiller error comes first, then readiness, and only
    /// the third branch starts a purchase. In the first two branches the callback is neither stored
    /// nor called, so the caller gets no completion.
    /// </summary>
    public void Buy(PurchasableItem item, OnPurchaseComplete onPurchaseComplete)
    {
        if (0 < Unibiller.Errors.Length)
        {
            // Only the first recorded error chooses the alert message.
            UnibillError err = Unibiller.Errors[0];
            MelriRia.Dialog noPurchase = MelriRia.DialogManager.sharedManager().displayAlert(
                    MelriRia.DialogManager.PURCHASE_ALERT,
                    getErrorMessage(err),
                    "OK00",
                    MelriRia.GameConfig.data.FIRST_STAGE);

        }
        else if (billerReady == false)
        {
            MelriRia.Dialog noPurchase = MelriRia.DialogManager.sharedManager().displayAlert(
                    MelriRia.DialogManager.PURCHASE_ALERT,
                    errorMessageUnknown,
                    "OK00",
                    MelriRia.GameConfig.data.FIRST_STAGE);
        }
        else
        {
            // This replaces any callback still waiting from an earlier Buy.
            onPurchaseCompleteCallback = onPurchaseComplete;
            Unibiller.initiatePurchase(item, string.Empty);
        }
    }

    /// <summary>
    /// Maps an error to one of the three alert strings. For example, BILLER_BUSY gives
    /// errorMessageGeneral, IN_PROGRESS gives errorMessageInProgress and UNKNOWN gives
    /// errorMessageUnknown. A value not listed falls to default and also gives
    /// errorMessageInProgress.
    /// </summary>
    private string getErrorMessage(UnibillError error)
    {
        string beAReturn = string.Empty;
        switch (error)
        {
            case UnibillError.BILLER_BUSY:
                {
                    beAReturn = errorMessageGeneral;
                    break;
                }
            case UnibillError.BILLER_DISPOSED:
                {
                    beAReturn = errorMessageGeneral;
                    break;
                }
            case UnibillError.BILLING_UNAVAILABLE:
                {
                    beAReturn = errorMessageGeneral;
                    break;
                }
            case UnibillError.CANT_PURCHASE_UNKNOWN_ITEM:
                {
                    beAReturn = errorMessageGeneral;
                    break;
                }
            case UnibillError.IN_PROGRESS:
                {
                    beAReturn = errorMessageInProgress;
                    break;
                }
            case UnibillError.NO_INTERNET_CONNECTION:
                {
                    beAReturn = errorMessageGeneral;
                    break;
                }
            case UnibillError.PURCHASE_FAILED:
                {
                    beAReturn = errorMessageGeneral;
                    break;
                }
            case UnibillError.REQUEST_REFUND_FAILURE:
                {
                    beAReturn = errorMessageGeneral;
                    break;
                }
            case UnibillError.RESTORE_IN_PROGRESS:
                {
                    beAReturn = errorMessageGeneral;
                    break;
                }
            case UnibillError.UNKNOWN:
                {
                    beAReturn = errorMessageUnknown;
                    break;
                }
            default:
                {
                    beAReturn = errorMessageInProgress;
                    break;
                }
        }

        return beAReturn;
    }

    /// <summary>
    /// Null until handleBillerReady receives a state other than FAILED or INITIALISING.
    /// </summary>
    public PurchasableItem[] getItems()
    {
        return purchasableItems;
    }

    public bool isBillerReady()
    {
        return billerReady;
    }

    /// <summary>
    /// True when Unibiller finds an item with this id. Otherwise getItemByTag returns null, and the
    /// string overload of Buy relies on that.
    /// </summary>
    public bool hasItem(string itemTag)
    {
        if (Unibiller.GetPurchasableItemById(itemTag) != null)
        {
            return true;
        }
        return false;
    }

    public PurchasableItem getItemByTag(string itemTag)
    {
        return Unibiller.GetPurchasableItemById(itemTag);
    }

    /// <summary>
    /// FAILED or INITIALISING leaves billerReady unchanged and only logs the recorded errors. Any
    /// other state caches the items and marks the biller ready.
    /// </summary>
    private void handleBillerReady(UnibillState state)
    {
        isInitialising = false;
        Debug.Log("Biller ready, with status:" + state);
        if (state == UnibillState.FAILED || state == UnibillState.INITIALISING)
        {
            foreach (UnibillError error in Unibiller.Errors)
            {
                Debug.Log("Error: " + error.ToString());
            }
            Debug.Log("No purchase available");
        }
        else
        {
            purchasableItems = Unibiller.AllPurchasableItems;
            // An empty list is logged as an error but does not block readiness, so Buy can still
            // reach initiatePurchase.
            if (purchasableItems.Length == 0)
            {
                Debug.LogError("No purchase has been found!");
            }
            billerReady = true;
        }
    }

    /// <summary>
    /// Looks up the item by id and forwards to the item overload, wrapping the Action in an
    /// OnPurchaseComplete delegate. An unknown id is logged and the method returns with no dialog
    /// and no callback.
    /// </summary>
    public void Buy(string packID, Action<PurchasableItem, string> onBuyComplete)
    {
        PurchasableItem purchasedItem = getItemByTag(packID);
        if (purchasedItem == null)
        {
            MelriRia.LogManager.sharedManager.LogError("Purchacable Item not found for tag: " + packID);
            return;
        }
        Buy(purchasedItem,
            delegate(PurchasableItem purchasedItem2, string reciept) { onBuyComplete(purchasedItem2, reciept); });
    }

    /// <summary>
    /// Only logs; the state flag is not read.
    /// </summary>
    private void handleTransactionsRestored(bool state)
    {
        Debug.Log("Transaction Restored");
    }

    /// <summary>
    /// Forwards the item and receipt to the callback set by the latest Buy, once; a completion with no
    /// Buy waiting is only logged.
    /// </summary>
    private void handlePurchaseComplete(Unibill.PurchaseEvent e)
    {
        Debug.Log("Purchase Succeeded. Item:" + e.PurchasedItem.Id);
        Debug.Log("Receipt:" + e.Receipt);
        Debug.Log(string.Format("Purchased {0}. You now have {1}", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));
        // The callback is copied and the field cleared before the call. A callback that starts
        // another Buy therefore keeps its new callback instead of having it wiped afterwards.
        BillingManager.OnPurchaseComplete callback = onPurchaseCompleteCallback;
        onPurchaseCompleteCallback = null;
        if (callback != null)
            callback(e.PurchasedItem, e.Receipt);
    }

    /// <summary>
    /// A recorded Unibiller error takes precedence, even over a user cancel. A cancel with no
    /// recorded error raises OnPurchasedCancelled and shows no dialog. Any other failure shows the
    /// in-progress message.
    /// </summary>
    private void handlePurchaseFailed(Unibill.PurchaseFailedEvent e)
    {
        Debug.Log("Purchase failed! Item:" + e.PurchasedItem.Id);
        if (0 < Unibiller.Errors.Length)
        {
            UnibillError err = Unibiller.Errors[0];
            MelriRia.Dialog noConnection = MelriRia.DialogManager.sharedManager().displayAlert(
                    MelriRia.DialogManager.PURCHASE_ALERT,
                    getErrorMessage(err),
                    "OK00",
                    MelriRia.GameConfig.data.FIRST_STAGE);
        }
        else if (e.Reason == Unibill.PurchaseFailureReason.USER_CANCELLED)
        {
            Debug.Log("Usercancelled! Item:" + e.PurchasedItem.Id);
            if (onPurchasedCancelled != null)
                onPurchasedCancelled();
        }
        else
        {
            MelriRia.DialogManager.sharedManager().displayAlert(
                    MelriRia.DialogManager.PURCHASE_ALERT,
                    errorMessageInProgress,
                    "OK00",
                    MelriRia.GameConfig.data.FIRST_STAGE);
        }
    }

    /// <summary>
    /// The callback type that Buy callers supply; it receives the purchased item and its receipt
    /// string.
    /// </summary>
    public delegate void OnPurchaseComplete(PurchasableItem purchasedItem, string receipt);
}
