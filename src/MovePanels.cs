/*
 * At start, shifts each listed panel's world position by the same translation.
 */
using UnityEngine;

public class MovePanels : MonoBehaviour {
	public UIPanel[] panels;
	public Vector3 translation;
	// Use this for initialization
	protected void Start () {
		useGUILayout = false;
		foreach (UIPanel p in panels)
			p.transform.position += translation;
	}
}
