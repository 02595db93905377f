// Stand-in for the Android ads plugin: keeps one banner, printing each step; screen density 1.
using UnityEngine;

/// <summary>
/// Ad calls only print to the host log; no ad is requested or shown.
/// </summary>
public enum AdMobAndroidAd { Banner }

public static class AdMobAndroid
{
	public static string banner;

	public static void init(string publisherId) { Host.Write("Ads: init " + publisherId); }
	public static void setTestDevices(string[] devices) { }
	public static float getScreenDensity() { return 1; }

	public static void createBanner(AdMobAndroidAd type, float x, float y)
	{
		banner = type + " at " + x + ", " + y;
		Host.Write("Ads: banner " + banner);
	}

	public static void refreshAd()
	{
		if (banner != null)
			Host.Write("Ads: banner refreshed");
	}

	public static void destroyBanner()
	{
		banner = null;
		Host.Write("Ads: banner removed");
	}
}
