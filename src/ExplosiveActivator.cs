/*
 * On each trigger entry, waits sleepTimer seconds, explodes the target if it still exists, then
 * destroys this activator.
 */
using UnityEngine;
using System.Collections;

public class ExplosiveActivator : MonoBehaviour {
	public Explosive target;
	public float sleepTimer = 5;
	protected IEnumerator OnTriggerEnter (Collider coll) {
		yield return new WaitForSeconds (sleepTimer);
		if (target)
			target.Explode ();
		Destroy (gameObject);
	}
}
