/*
 * While its object is on screen, counts ended touches whose ray hits this collider. The fifth hit
 * sends OnCheat to the object and removes this script.
 */
using UnityEngine;
using System.Collections;

public class Cheater : MonoBehaviour {
    private int count = 0;

    protected void OnBecameVisible() {
        StartCoroutine(check());
    }

    protected void OnBecameInvisible() {
        // Leaving the screen stops checking, but the hit count is kept.
        StopAllCoroutines();
    }

    private IEnumerator check() {
        print("start check");
        Collider coll = collider;
        Camera camera = Camera.main;
        while (camera && coll) {
            foreach (Touch touch in Input.touches) {
                if (touch.phase == TouchPhase.Ended) {
                    Ray ray = camera.ScreenPointToRay(touch.position);
                    // The ray start is moved 5 units back toward the camera, so a collider near
                    // the near plane can still be hit.
                    ray.origin -= ray.direction.normalized * 5;
                    RaycastHit hit;
                    if (coll.Raycast(ray, out hit, 200)) {
                        print("count++");
                        count++;
                        if (count == 5) {
                            gameObject.SendMessage("OnCheat", SendMessageOptions.DontRequireReceiver);
                            Destroy(this);
                        }
                    }
                    // After any ended touch, hit or not, waits 0.2 seconds before reading touches
                    // again.
                    yield return new WaitForSeconds(0.2f);
                }
            }
            yield return new WaitForEndOfFrame();
        }
        print("end check");
        yield break;
    }
}
