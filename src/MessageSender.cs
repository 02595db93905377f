/*
 * Execute sends the configured method name and value up the hierarchy, ignoring a missing
 * receiver.
 */
using UnityEngine;

public class MessageSender : MonoBehaviour {
	public string methodName;
	public object value;
	// Use this for initialization
	protected void Start () {
		useGUILayout = false;
	}

	public void Execute () {
		SendMessageUpwards (methodName, value, SendMessageOptions.DontRequireReceiver);
	}
}
