/*
 * Captures the starting world rotation and reapplies it after each frame's updates, so the object
 * keeps that orientation while its parent turns.
 */
using UnityEngine;

public class RotationKeeper : MonoBehaviour
{
	private Quaternion rotation;
	private Transform _transform;
	
	void Start()
	{
		useGUILayout = false;
		_transform = transform;
		rotation = _transform.rotation;
	}
	
	void LateUpdate()
	{		
		_transform.rotation = rotation;
	}
}
