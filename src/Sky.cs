/*
 * Turns the sky object each frame to match the main camera, which is cached in Start. It also
 * exposes the enabled state of the separate sky camera, and Find returns the first Sky in the
 * scene.
 */
using UnityEngine;

public class Sky : MonoBehaviour
{
	public Camera skyCamera;
	
	Transform mainCamera;
	Transform _transform;
	
	public static Sky Find ()
	{
		return (Sky) FindObjectOfType(typeof(Sky));
	}
	
    // Use this for initialization
    void Start ()
	{
		_transform = transform;
		mainCamera = Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		_transform.rotation = mainCamera.rotation;
	}
	
	void Awake () 
	{
	}
	
	public bool cameraEnabled
	{
		set { skyCamera.enabled = value; }
		get { return skyCamera.enabled; }
	}
}
