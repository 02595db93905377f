/*
 * Forwards hard hits from a rider body part against layer 10 to its Rider.
 */
using UnityEngine;

public class Bone : MonoBehaviour {
    public Rider rider;

    protected void Start () {
        useGUILayout = false;
    }

    protected void OnCollisionEnter(Collision coll) {
        if (rider && coll.gameObject.layer == Const.Land) {
            // Only a squared impact force above 6 (about 2.45) reaches the rider.
            if (coll.impactForceSum.sqrMagnitude > 6) {
                rider.OnBoneCollision(coll);
            }
        }
    }
}
