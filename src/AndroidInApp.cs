/*
 * Connects Android in-app billing events to the packages' purchase flags and to the UI. Awake
 * removes the object when billing is disabled. Start initializes the plugin with the public key,
 * keeps the object across scenes and subscribes a handler to each plugin event; OnDisable removes
 * the same set. Purchase outcomes look up the package by product ID, write its Purchased flag,
 * close the current panel and show a message, and success also offers a jump to that package's
 * levels. The remaining handlers only log.
 */
using UnityEngine;

public class AndroidInApp : MonoBehaviour
{
    protected void Awake()
    {
        // When billing is off the object is destroyed; OnDisable still runs and removes handlers
        // that were never added, which C# delegate removal tolerates.
        if (!ProductInfo.Instance.isBilling)
        {
            Destroy(gameObject);
            return;
        }
    }

    protected void Start()
	{
        print("!!!!!!!!!!!!!!!!!!!!!!!! AndroidInApp Start");
		IABAndroid.init(ProductInfo.publicKey);
        DontDestroyOnLoad(gameObject);

        // Listen to all events
        IABAndroidManager.billingSupportedEvent += billingSupportedEvent;
        IABAndroidManager.purchaseSignatureVerifiedEvent += purchaseSignatureVerifiedEvent;
        IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
        IABAndroidManager.purchaseCancelledEvent += purchaseCancelledEvent;
        IABAndroidManager.purchaseRefundedEvent += purchaseRefundedEvent;
        IABAndroidManager.purchaseFailedEvent += purchaseFailedEvent;
        IABAndroidManager.transactionsRestoredEvent += transactionsRestoredEvent;
        IABAndroidManager.transactionRestoreFailedEvent += transactionRestoreFailedEvent;
	}

    protected void OnEnable()
    {
    }

    /// <summary>
    /// The events are static, so each subscription made in Start needs a matching removal here, or
    /// the static event keeps referencing this destroyed component.
    /// </summary>
    protected void OnDisable()
    {
        print("!!!!!!!!!!!!!!!!!!!!!!!! AndroidInApp OnDisabled");
        // Remove all event handlers
        IABAndroidManager.billingSupportedEvent -= billingSupportedEvent;
        IABAndroidManager.purchaseSignatureVerifiedEvent -= purchaseSignatureVerifiedEvent;
        IABAndroidManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        IABAndroidManager.purchaseCancelledEvent -= purchaseCancelledEvent;
        IABAndroidManager.purchaseRefundedEvent -= purchaseRefundedEvent;
        IABAndroidManager.purchaseFailedEvent -= purchaseFailedEvent;
        IABAndroidManager.transactionsRestoredEvent -= transactionsRestoredEvent;
        IABAndroidManager.transactionRestoreFailedEvent -= transactionRestoreFailedEvent;
    }

    private void billingSupportedEvent(bool isSupported)
    {
        Debug.Log("billingSupportedEvent: " + isSupported);
    }

    private void purchaseSignatureVerifiedEvent(string signedData, string signature)
    {
        Debug.Log("purchaseSignatureVerifiedEvent. signedData: " + signedData + ", signature: " + signature);
    }

    private void purchaseSucceededEvent(string productId)
    {
        Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!purchaseSucceededEvent: " + productId);
        // GetPackageByAndroidID throws UnityException when no package matches, so an unknown
        // product ID stops the handler before the flag or the UI changes.
        PackageInfo pack = ProductInfo.Instance.GetPackageByAndroidID(productId);
        // Setting true stores the device-bound marker in PlayerPrefs. When this package is
        // packages[0], AndroidAdMob's checkBilling poll sees it and drops the banner.
        pack.Purchased = true;
        UIPanelManager.instance.MoveBack();
        MessageBox.Find().Show("Thank you for your purchase!", "OK", () =>
        {
            // The index is looked up when OK is pressed and becomes the current package, so the
            // Levels panel opens on the pack just bought.
            int packIndex = System.Array.IndexOf(ProductInfo.Instance.packages, pack);
            App.CurrentPackageIndex = packIndex;
            UIPanelManager.instance.BringIn("Levels");
        });
    }

    private void purchaseCancelledEvent(string productId)
    {
        Debug.Log("purchaseCancelledEvent: " + productId);
        // Setting false deletes the stored key, so Purchased falls back to isPrepurchased.
        ProductInfo.Instance.GetPackageByAndroidID(productId).Purchased = false;
        UIPanelManager.instance.MoveBack();
        MessageBox.Find().Show("Your purchase has been canceled.", "OK", null);
    }

    private void purchaseRefundedEvent(string productId)
    {
        Debug.Log("purchaseRefundedEvent: " + productId);
        // A refund revokes the package the same way a cancel does, by deleting its stored marker.
        ProductInfo.Instance.GetPackageByAndroidID(productId).Purchased = false;
        UIPanelManager.instance.MoveBack();
        MessageBox.Find().Show("Your purchase has been refunded.", "OK", null);
    }

    private void purchaseFailedEvent(string productId)
    {
        Debug.Log("purchaseFailedEvent: " + productId);
        ProductInfo.Instance.GetPackageByAndroidID(productId).Purchased = false;
        UIPanelManager.instance.MoveBack();
        MessageBox.Find().Show("Your purchase has been failed.", "OK", null);
    }

    private void transactionsRestoredEvent()
    {
        Debug.Log("transactionsRestoredEvent");
    }

    private void transactionRestoreFailedEvent(string error)
    {
        Debug.Log("transactionRestoreFailedEvent: " + error);
    }
}
