/*
 * After a 0.1 s delay, shows one pending prompt chosen by the App flags: the call-for-action panel
 * in demo builds, or else a purchase offer for the current package. Each flag is cleared before
 * its prompt is shown, so a prompt appears once each time its flag is set.
 */
using UnityEngine;

public class CallForAction : MonoBehaviour
{
    public UIPanelBase panel = null;

    protected void Start()
    {
        Invoke("showCallForAction", 0.1f);
    }

    private void showCallForAction()
    {
        if (ProductInfo.Instance.isDemo && App.showCallForAction)
        {
            App.showCallForAction = false;

            // The panel manager must be on this same object.
            UIPanelManager manager = GetComponent<UIPanelManager>();
            manager.BringIn(panel);
        }
        else if (App.showPurchase)
        {
            App.showPurchase = false;

            YesNoPanel.Find().Quest("Do you want to buy this levels pack?", (bool res) =>
            {
                UIPanelManager.instance.MoveBack();
                if (res)
                {
                    // Buys the current package by its Android ID; the result comes back through
                    // the billing event handlers.
                    IABAndroid.purchaseProduct(App.CurrentPackage.androidID);
                }
            });
        }
    }
}
