/*
 * Collectible pickup that, on any trigger contact, reports to the shared controller, plays its
 * clip, bursts a detached particle copy and destroys itself. While visible, it bobs around the
 * position recorded in Start.
 */
using UnityEngine;
using System.Collections;

public class Bonus : MonoBehaviour {
	public AudioClip clip;
	public ParticleEmitter emitterSource;
	Vector3 origin;
	bool taken;

	Transform _transform;
	// Use this for initialization
	protected void Start () {
		_transform = transform;
		origin = _transform.position;
	}
	
	public void Apply () {
		if (taken)
			return;
		// Set before the effects so repeated calls before the object is destroyed return early.
		taken = true;
		Controller.sharedController.OnBonus ();
		Effects.PlayClipAtPoint (clip, _transform.position);
		ParticleEmitter e = (ParticleEmitter)Instantiate (emitterSource, _transform.position, Quaternion.identity);
		e.Emit ();
		e.Detach ();
		Destroy (gameObject);
		
	}
	protected void OnTriggerEnter (Collider coll) {
		Apply ();
	}

	protected void OnBecameVisible () {
		StartCoroutine (animate());
	}

	protected void OnBecameInvisible () {
		StopAllCoroutines ();
	}

	IEnumerator animate () {
		while (true) {
			// Bobs 0.3 units at 2 radians per second and turns 50 degrees of yaw per second.
			_transform.position = origin + new Vector3 (0, Mathf.Sin (Time.time * 2) * 0.3f, 0);
			_transform.eulerAngles = new Vector3 (0, Time.time * 50, 0);
			yield return new WaitForEndOfFrame ();
		}
	}
}
