/*
 * Opens the Google Play page for the configured Android package ID through the market: scheme.
 */
using UnityEngine;

public class GameLinkButton : MonoBehaviour
{
    public string androidID;
    public string iosID;

    public void Execute()
    {
        Application.OpenURL(string.Format("market://details?id={0}", androidID));
    }
}
