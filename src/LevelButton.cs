/*
 * Level selector button: setting levelIndex refreshes its lock overlay and star row from the
 * current package's level data, and pressing it sends LevelButtonPressed up the hierarchy.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {
	int _levelIndex;
	public int levelIndex {
		get {
			return _levelIndex;
		}
		set {
			_levelIndex = value;
			checkLock ();
			updateStars ();
		}
	}

	public Renderer[] stars;
	public Material takenMaterial;
	public Material untakenMaterial;
	public GameObject lockObject;
	// Use this for initialization
	protected void Start () {
		useGUILayout = false;
		checkLock ();
	}
	public void OnPressed () {
		SendMessageUpwards ("LevelButtonPressed", this, SendMessageOptions.DontRequireReceiver);
	}

	void checkLock () {
		// Locked when the level has no name, lies more than one past the last passed level, or is
		// past the demo levels of an unpurchased package; with PassedLevel 2, index 3 is open and
		// 4 locked.
		if (string.IsNullOrEmpty (App.CurrentPackage.levels [levelIndex].name) || 
			(levelIndex > App.CurrentPackage.PassedLevel + 1) || 
			(!App.CurrentPackage.Purchased && levelIndex >= App.CurrentPackage.demoLevelCount))
			lockObject.SetActiveRecursively (true);
		else
			lockObject.SetActiveRecursively (false);
	}

	void updateStars () {
		LevelInfo info = App.CurrentPackage.levels [_levelIndex];
		for (int i = 0; i < stars.Length; i++) {
			Renderer star = stars [i];
			if (info.BonusCount == 0) {
				star.enabled = false;
			} else {
				star.enabled = true;
				if (i < info.TakedBonusCount)
					star.material = takenMaterial;
				else
					star.material = untakenMaterial;
			}
		}
	}

}
