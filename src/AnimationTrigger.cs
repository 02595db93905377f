/*
 * On the first trigger entry, makes the girl wave, then removes this script.
 */
using UnityEngine;

public class AnimationTrigger : MonoBehaviour {
    public Girl girl;

    protected void OnTriggerEnter(Collider collider) {
        girl.Waved();
        Destroy(this);
    }
}
