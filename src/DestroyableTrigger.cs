/*
 * On trigger contact, starts the target's Die coroutine by name and then removes this trigger.
 */
using UnityEngine;

public class DestroyableTrigger : MonoBehaviour {
	public Destroyable target;
	protected void OnTriggerEnter (Collider coll) {
		if (target) {
			print ("OnTriggerEnter");
			target.StartCoroutine ("Die");
			Destroy (gameObject);
		}
	}
}
