/*
 * Explosive that blows up on a hard hit. Exploding spawns steam, plays a clip, sends Fall to
 * colliders within 5 units and pushes their rigidbodies.
 */
using UnityEngine;
using System.Collections;

public class Explosive : MonoBehaviour {
	const float sqrFallForce = 16;
	public ParticleEmitter emitterSource;
	public AudioClip[] clips;
	public bool dontDie;
	bool failed;
	public float power = 1000;
	protected void Start () {
		gameObject.isStatic = false;
	}
	protected void OnCollisionEnter (Collision coll) {
		// A squared threshold of 16 means an impact force longer than 4 sets it off.
		if (coll.impactForceSum.sqrMagnitude > sqrFallForce)
			Explode ();
	}

	/// <summary>
	/// Named by the Fall message that Explode sends; the delay is random between 0.4 and 1 second,
	/// and the failed flag stops repeat messages from starting another.
	/// </summary>
	protected IEnumerator Fall () {
		if (!failed) {
			failed = true;
			yield return new WaitForSeconds (Random.Range(0.4f, 1.0f));
			Explode ();
		}
	}

	public void Explode () {
		Transform trans = transform;
		ParticleEmitter steam = (ParticleEmitter)Instantiate (emitterSource, trans.position, Quaternion.identity);
		steam.Emit ();
		steam.Detach ();
		
		Effects.PlayClipAtPoint (clips, trans.position);
		foreach (Collider coll in Physics.OverlapSphere (trans.position, 5)) {
			if (!dontDie)
				coll.SendMessageUpwards ("Fall", SendMessageOptions.DontRequireReceiver);
			if (coll.rigidbody)
				coll.rigidbody.AddExplosionForce (power, trans.position, 5);
		}
		Destroy (gameObject);
	}
}
