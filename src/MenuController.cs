/*
 * Menu scene setup: starts menu music, clears the saved checkpoint and resets time scale to 1.
 * Each frame the screen follows the device between the two landscape orientations, and music stops
 * when disabled.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {
	public AudioClip music;

	// Use this for initialization
	protected void Start () {
		print (gameObject.name);
		useGUILayout = false;
		Music.PlayMusic (music);
		Controller.checkpointInfo = null;
		Time.timeScale = 1.0f;
	}
	
	// Update is called once per frame
	protected void Update () {
		if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
			Screen.orientation = ScreenOrientation.LandscapeRight;
		else if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
			Screen.orientation = ScreenOrientation.LandscapeLeft;
	}

	protected void OnDisable () {
		Music.PlayMusic (null);
	}
}
