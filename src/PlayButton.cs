/*
 * With a single package, selects package 0 and opens Levels directly; otherwise opens the Packages
 * panel.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour {
	public void Execute () {
		if (ProductInfo.Instance.packages.Length == 1) {
			App.CurrentPackageIndex = 0;
			UIPanelManager.instance.BringIn("Levels");
		}
		else
			UIPanelManager.instance.BringIn("Packages");
	}
}
