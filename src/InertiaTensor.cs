/*
 * Overwrites the attached rigidbody's inertia tensor with the inspector value at start.
 */
using UnityEngine;

public class InertiaTensor : MonoBehaviour {
	public Vector3 inertiaTensor;
	// Use this for initialization
	protected void Start () {
		useGUILayout = false;
		rigidbody.inertiaTensor = inertiaTensor;
	}
}
