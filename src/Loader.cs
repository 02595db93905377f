/*
 * Startup screen that downloads an asset bundle, cached under downloadVersion, showing progress in
 * a bar, then loads the main scene asynchronously with a slowly filling bar. The message is shown
 * after 5 seconds unless loading finishes or fails first; Escape quits.
 */
using UnityEngine;
using System.Collections;

public class Loader : MonoBehaviour {
    const int downloadVersion = 25;
	public UIProgressBar bar;
	public SpriteText text;
	public SpriteText message;
	// Use this for initialization
	protected void Start () {
        Screen.sleepTimeout = 0;
		string uri = ProductInfo.Instance.assetBundleUrl;
		StartCoroutine (loadAssets(uri));
		StartCoroutine ("showMessage");
	}

	public void QuitApp () {
		Application.Quit ();
	}

	IEnumerator showMessage () {
		message.gameObject.SetActiveRecursively (false);
		yield return new WaitForSeconds (5);
		message.gameObject.SetActiveRecursively (true);
	}

	IEnumerator loadAssets(string url)
	{
        text.Text = "Download levels...";
        // Changing downloadVersion makes the cache miss, so the bundle is downloaded again.
        WWW download = WWW.LoadFromCacheOrDownload(url, downloadVersion);
		StartCoroutine (updateUI(download));
		text.Text = "Download levels...";
		yield return download;
		// On error the coroutine ends here; updateUI shows the error text and the main scene is
		// never loaded.
		if (download.error != null) {
			message.gameObject.SetActiveRecursively (false);
			StopCoroutine ("showMessage");
			yield break;
		}
        text.Text = "Done!";
		message.gameObject.SetActiveRecursively (false);
		StopCoroutine ("showMessage");
		AssetBundle bundle = download.assetBundle;
		AsyncOperation async = Application.LoadLevelAsync (ProductInfo.Instance.mainScene);
		StartCoroutine (openMenu(async));
	    yield return async;
	}

	IEnumerator openMenu (AsyncOperation oper) {
		bar.Value = 0;
		text.Text = "Wait a moment, please...";
		while (!oper.isDone) {
			// Adds 1/600 every 0.2 seconds, so the bar fills after about two minutes, whatever the
			// real load progress.
			bar.Value += (1.0f/60/10);
			text.Text = "Wait a moment, please...";
			yield return new WaitForSeconds (0.2f);
		}
	}

	IEnumerator updateUI (WWW www) {
		while (www.error == null) {
			if (www.isDone) yield break;
			bar.Value = www.progress;
			yield return new WaitForSeconds (0.5f);
		}
		if (www.error != null) {
			text.Text = www.error;
		}
    }
	void Update () {
        if (Input.GetKey(KeyCode.Escape))
            Application.Quit();
	}
}
