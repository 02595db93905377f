/*
 * Shows an AdMob banner on Android only while ads are enabled and the first package is unpaid, and
 * removes its object otherwise. Start decides whether the object lives, then sets up the plugin,
 * places the banner and starts two endless coroutines. One refreshes the ad every 120 seconds. The
 * other polls every 5 seconds and tears down the banner and the object once packages[0] reads as
 * purchased.
 */
using System.Collections;
using UnityEngine;

public class AndroidAdMob : MonoBehaviour
{
    protected void Start()
    {
        if (!ProductInfo.Instance.isAd)
        {
            Destroy(gameObject);
            return;
        }

        print("!!!!!!!! check ads");

        // packages[0] is the package whose purchase removes ads, and this check applies only when
        // billing is enabled.
        if (ProductInfo.Instance.isBilling && ProductInfo.Instance.packages[0].Purchased)
        {
            print("not ads");
            Destroy(gameObject);
            return;
        }
        print("is ads");
        // The object is kept across scene loads so the banner and its coroutines survive level
        // changes.
        DontDestroyOnLoad(gameObject);

        AdMobAndroid.init(ProductInfo.Instance.adPublisherId);
        AdMobAndroid.setTestDevices(
               new string[] {
                               "6D13FA054BC989C5AC41900EE14B0C1B"
                               , "123456678"
                               , "3BAB93112BBB08713B6D6D0A09EDABA1"
                            });

        float scale = AdMobAndroid.getScreenDensity();
        // The banner's x is measured back from the right edge in density-scaled units: at width
        // 800 and density 1.5, x is 800 - 481.5 = 318.5 and y is 1.5.
        AdMobAndroid.createBanner(AdMobAndroidAd.Banner, Screen.width - 321 * scale, 1 * scale);

        StartCoroutine(refresh());
        StartCoroutine(checkBilling());
    }

    private IEnumerator refresh()
    {
        while (true)
        {
            AdMobAndroid.refreshAd();
            yield return new WaitForSeconds(120);
        }
    }

    private IEnumerator checkBilling()
    {
        while (true)
        {
            if (ProductInfo.Instance.isBilling && ProductInfo.Instance.packages[0].Purchased)
            {
                // The banner is removed through the plugin explicitly, since destroying this
                // object does not call destroyBanner.
                AdMobAndroid.destroyBanner();
                Destroy(gameObject);
                print("remove ads");
            }
            yield return new WaitForSeconds(5);
        }
    }
}
