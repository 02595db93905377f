/*
 * Keeps its body asleep until the first collision. It then waits timer seconds, applies a fixed
 * angular acceleration for two seconds and sleeps the body again.
 */
using UnityEngine;
using System.Collections;

public class CatapultAngular : MonoBehaviour {
    public Vector3 moment;
    public float timer = 1;
    private bool active;

    private void Start() {
        rigidbody.Sleep();
    }

    protected IEnumerator OnCollisionEnter(Collision coll) {
        // active is never reset, so the catapult fires only once.
        if (!active) {
            active = true;
            yield return new WaitForSeconds(timer);
            StartCoroutine(applyMoment());
        }
    }

    private IEnumerator applyMoment() {
        float time = 2;
        Rigidbody body = rigidbody;
        body.WakeUp();
        while (time > 0) {
            body.AddTorque(moment, ForceMode.Acceleration);
            time -= Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        body.Sleep();
    }
}
