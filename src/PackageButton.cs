using UnityEngine;

/// <summary>
/// Package selector button: setting packageIndex shows the lock overlay unless that package is
/// purchased, and pressing it sends PackageButtonPressed up the hierarchy.
/// </summary>
public class PackageButton : MonoBehaviour {
	int _packageIndex;
	public int packageIndex {
		get {
			return _packageIndex;
		}
		set {
			_packageIndex = value;
			checkLock ();
		}
	}
	public GameObject lockObject;
	// Use this for initialization
	protected void Start () {
		useGUILayout = false;
		checkLock ();
	}
	public void OnPressed () {
		SendMessageUpwards ("PackageButtonPressed", this, SendMessageOptions.DontRequireReceiver);
	}
	
	void checkLock () {
		if (!ProductInfo.Instance.packages [packageIndex].Purchased)
			lockObject.SetActiveRecursively (true);
		else
			lockObject.SetActiveRecursively (false);
	}
}
