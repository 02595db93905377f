/*
 * On the first trigger entry, saves a checkpoint, bursts particles and plays a sound.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {
    public ParticleEmitter emitter;
    public AudioClip clip;

    protected void Start() {
        emitter.emit = false;
        useGUILayout = false;
    }

    protected void OnTriggerEnter(Collider coll) {
        // Without a controller nothing happens, and the checkpoint stays armed.
        if (Controller.sharedController) {
            Controller.sharedController.CheckpointSave(this);
            emitter.Emit();
            // Unparenting the emitter stops its burst from following this object. Removing the
            // script means the checkpoint fires only once.
            emitter.transform.parent = null;
            Effects.PlayClipAtPoint(clip, transform.position);
            Destroy(this);
        }
    }
}
