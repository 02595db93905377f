/*
 * Holds a target, a cached transform and an offset but defines no behaviour.
 */
using UnityEngine;

public class Offset : MonoBehaviour {
	public Transform target;
	Transform _transform;
	Vector3 offset;
}
