/*
 * Holds one app's build-wide settings as a ScriptableObject asset loaded from Resources: ad and
 * billing switches, store links and the level packages. Instance loads the asset on first use and
 * keeps it across scene loads. Packages are looked up by store ID, and Clear resets all stored
 * progress.
 */
using System;
using UnityEngine;

/// <summary>
/// Информация об конкретном приложении
/// </summary>
[Serializable]
public class ProductInfo : ScriptableObject
{
	public const string productInfoPath = "ProductInfo";
	private static ProductInfo instance;
	public const string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	public string bundleID;
    public bool isBilling;
    public bool isAd;
    public string adPublisherId;
	public string openFeintID;
    public bool isOpenFeint = true;
    public bool showGamesLink = true;

    public string fullVersionLink;

	public PackageInfo[] packages;

	public string mainScene;

    public string assetBundleUrl;

	public static ProductInfo Instance
	{
		get
		{
			if (instance == null)
			{
				// Needs a ProductInfo asset of this type in a Resources folder.
				instance = (ProductInfo)Resources.Load(productInfoPath, typeof(ProductInfo));
				DontDestroyOnLoad(instance);
			}
			return instance;
		}
	}

	public bool isDemo
	{
		// A build counts as a demo whenever a full-version link is filled in.
		get { return !string.IsNullOrEmpty(fullVersionLink); }
	}

	public PackageInfo GetPackageByAndroidID(string androidID)
	{
		// Matching ignores case and surrounding whitespace; the first matching package wins, and
		// no match throws UnityException.
		androidID = androidID.ToLower().Trim();
		foreach (PackageInfo package in packages)
		{
			if (package.androidID.ToLower().Trim() == androidID)
			{
				return package;
			}
		}
		throw new UnityException("Package with ID = " + androidID + " not found");
	}

    public PackageInfo GetPackageByIosID(string iosID)
    {
        iosID = iosID.ToLower().Trim();
        foreach (PackageInfo package in packages)
        {
            if (package.iosID.ToLower().Trim() == iosID)
            {
                return package;
            }
        }
        throw new UnityException("Package with ID = " + iosID + " not found");
    }

	/// <summary>
	/// Resets the progress of every level and pack, but leaves purchase flags untouched.
	/// </summary>
	public void Clear()
	{
		foreach (PackageInfo package in packages)
		{
			package.Clear();
		}
	}
}
