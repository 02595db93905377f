using UnityEngine;
using System.Collections;

/// <summary>
/// Button that opens the OpenFeint dashboard when executed. Every 2 seconds it checks
/// OpenFeintController.IsActive, then either restores its original local position and enables the
/// button, or moves it to (1000, -1000, 1000) and disables it.
/// </summary>
public class OpenFeintLauncher : MonoBehaviour {
	UIButton button;
	// Use this for initialization
	protected void Start () {
		useGUILayout = false;
		button = GetComponent<UIButton>();
		StartCoroutine (checkStatus());
	}

	public void Execute () {
		if (OpenFeintController.Instance) {
			OpenFeintController.Instance.Dashboard();
		}
	}
	IEnumerator checkStatus () {
		Vector3 originalPos = transform.localPosition;
		while (true) {
			if (OpenFeintController.IsActive) {
				transform.localPosition = originalPos;
				button.enabled = true;
			}
			else {
				transform.localPosition = new Vector3(1000, -1000, 1000);
				button.enabled = false;		
			}
			yield return new WaitForSeconds (2);
		}
	}
}
