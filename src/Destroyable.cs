/*
 * Breakable object that dies when a collision from a masked layer pushes hard enough along the
 * contact normal. Die waits the optional timer, strips child colliders, spawns particles from each
 * emitter template, plays a death clip and destroys the object; the died flag lets it run once.
 */
using UnityEngine;
using System.Collections;

public class Destroyable : MonoBehaviour {
	public float timer = 0;
	public ParticleEmitter[] emitters;
	public AudioClip[] dieClips;
	bool died;
	public float impactForceSum = 1f;
	public LayerMask mask = -1;
	// Use this for initialization
	protected void Start () {
	
	}

	protected void OnCollisionEnter (Collision collision) {
		// Shifting 1 by the layer gives that layer's bit; a positive AND with the mask means the
		// layer is selected.
		if ((1 << collision.gameObject.layer & mask.value) > 0) {
			Vector3 force = Vector3.Project (collision.impactForceSum, collision.contacts[0].normal);
			print ("collision " + force);
			// Squared lengths are compared, so with impactForceSum 1 any projected force longer
			// than 1 starts Die.
			if (force.sqrMagnitude > impactForceSum * impactForceSum)
				StartCoroutine (Die());
		}
	}
	
	public IEnumerator Die () {
		if (!died) {
			died = true;
			if (timer > 0)
				yield return new WaitForSeconds (timer);
			Transform trans = transform;
			trans.parent = null;
			foreach (Collider c in gameObject.GetComponentsInChildren<Collider>())
				Destroy (c);
			foreach (ParticleEmitter emitter in emitters) {
				MeshFilter emitterFilter = emitter.GetComponent<MeshFilter>();
				// Templates with a MeshFilter get one copy per child mesh, shaped like that mesh;
				// the others spawn once at the object's position and keep emitting.
				if (emitterFilter) {
					foreach (MeshFilter f in gameObject.GetComponentsInChildren<MeshFilter>()) {
						ParticleEmitter e = (ParticleEmitter)Instantiate (emitter);
						Transform t = e.transform;
						t.parent = f.transform;
						t.localScale = Vector3.one;
						t.localPosition = Vector3.zero;
						t.localRotation = Quaternion.identity;
						MeshFilter fi = e.GetComponent<MeshFilter>();
						fi.sharedMesh = f.sharedMesh;
						e.Emit ();
						e.emit = false;
						e.Detach ();
					}
				}
				else {
					ParticleEmitter e = (ParticleEmitter)Instantiate (emitter);
					Transform t = e.transform;
					t.position = trans.position;
					e.emit = true;
				}
			}
			Effects.PlayClipAtPoint (dieClips, trans.position);
			Destroy (gameObject);
		}
	}
}
