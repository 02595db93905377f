/*
 * Drives the bike's rigidbody from its public throttle and drag fields. While the bike is upright,
 * FixedUpdate either brakes the wheels or turns throttle into rear-wheel torque, and it makes the
 * rider cry after two seconds in the air at speed. Fall is one-way: it removes every child body's
 * constraints, strips the Wheel scripts, enables Hit and tells the controller. Update keeps the
 * exhaust emission in step with throttle.
 */
using UnityEngine;
using System.Linq;

public class Bike : MonoBehaviour {
    public float tilt = 0;
    public float throttle = 0;
    public bool drag = false;
    public Rider rider;
    public ParticleEmitter exhaust;
    public Rigidbody frontWheel;
    public Rigidbody rearWheel;
    public Rigidbody rearFork;
    public AudioClip throttleClip;

    private AudioSource throttleSource;
    /// <summary>
    /// Only Fall sets this, and nothing clears it. After that, FixedUpdate does nothing and Update
    /// holds throttle at 0.
    /// </summary>
    private bool falled = false;
    private float realThrottle = 0;
    private float throttleRandom = 1;
    /// <summary>
    /// Seconds that drag has been held. It resets to 0 as soon as drag is released.
    /// </summary>
    private float dragTime = 0f;
    private Rigidbody _rigidbody;
    /// <summary>
    /// Countdown, in seconds, of fast airborne motion before the rider cries.
    /// </summary>
    private float fallTime = 0;

    protected void Start() {
        useGUILayout = false;
        print(this.gameObject.GetInstanceID());
        _rigidbody = rigidbody;
        // Unity caps angular velocity by default. Raising the cap to 100 rad/s lets the wheels
        // spin fast.
        rearWheel.maxAngularVelocity = 100;
        if (frontWheel) {
            frontWheel.maxAngularVelocity = 100;
        }

        throttleSource = this.gameObject.AddComponent<AudioSource>();
        throttleSource.clip = throttleClip;
        throttleSource.pitch = 0.2f;
        throttleSource.loop = true;
        updateSoundEngine();
        // A low centre of mass and a larger inertia about x, the axis the wheel torque turns on,
        // make the body harder to flip. Fall resets both values.
        _rigidbody.centerOfMass = new Vector3(0f, -0.6f, 0);
        _rigidbody.inertiaTensor = new Vector3(6f, 1f, 1f);
        _rigidbody.drag = 0;
        // Hit stays off until Fall enables it.
        GetComponent<Hit>().enabled = false;
    }

    protected void OnDrawGizmos() {
        Gizmos.DrawSphere(transform.TransformPoint(rigidbody.centerOfMass), 0.05f);
        Gizmos.DrawRay(transform.position, Vector3.forward * 300);
    }

    protected void FixedUpdate() {
        if (!falled) {
            if (drag) {
                dragTime += Time.deltaTime;
                // After half a second of braking, a wheel that has nearly stopped (squared angular
                // speed under 0.3) is locked outright. Before that, the huge angular drag only
                // slows it.
                if (dragTime > 0.5f) {
                    if (rearWheel.angularVelocity.sqrMagnitude < 0.3f) {
                        rearWheel.freezeRotation = true;
                    }
                    if (frontWheel && frontWheel.angularVelocity.sqrMagnitude < 0.3f) {
                        frontWheel.freezeRotation = true;
                    }
                }

                rearWheel.angularDrag = 10000;
                if (frontWheel) {
                    frontWheel.angularDrag = 10000;
                }
            } else {
                dragTime = 0f;
                rearWheel.angularDrag = 0.05f;
                if (frontWheel) {
                    frontWheel.angularDrag = 0.05f;
                    // Assigning constraints here also clears any freezeRotation lock set while
                    // braking. The wheels may turn only about x and cannot leave the bike's plane.
                    frontWheel.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionX;
                }
                rearWheel.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionX;

                realThrottle = Mathf.Lerp(realThrottle, throttle, Time.fixedDeltaTime * 3);

                if (throttle > 0) {
                    // Example: throttle 0.5 adds 100 units of torque about x each fixed step. An
                    // angular drag of 15 limits the spin under power, while a drag of 5 lets a
                    // coasting wheel slow down.
                    rearWheel.AddTorque(new Vector3(throttle * 200f, 0, 0));
                    rearWheel.angularDrag = 15;
                } else {
                    rearWheel.angularDrag = 5;
                }
            }
            // Rear-wheel contact, or a speed of 2 or less, resets the timer. Two seconds in the
            // air above that speed triggers Cry, and the timer then restarts at 2.
            if (rearWheel.GetComponent<Wheel>().inContact || _rigidbody.velocity.magnitude <= 2f) {
                fallTime = 2;
            } else {
                fallTime -= Time.deltaTime;
                if (fallTime < 0) {
                    fallTime = 2;
                    rider.Cry();
                }
            }
        }
    }

    protected void OnDisable () {
        throttle = 0f;
    }

    protected void Update() {
        if (falled) {
            throttle = 0;
        }
        updateExhaust();
        updateSoundEngine();
    }

    private void updateExhaust() {
        // At idle the exhaust emits at least 5 particles at speed 1.5. Full throttle (1) gives 30
        // particles at speed 3.
        exhaust.minEmission = Mathf.Max(5f, throttle * 30f);
        exhaust.maxEmission = exhaust.minEmission;
        exhaust.localVelocity = new Vector3(0, 0, Mathf.Max(1.5f, throttle * 3f));
    }

    public void Fall() {
        if (!falled) {
            falled = true;
            GetComponent<Hit>().enabled = true;
            foreach (Rigidbody r in GetComponentsInChildren<Rigidbody>()) {
                // Every child body, wheels included, loses its constraints so the wreck can tumble
                // freely.
                r.constraints = RigidbodyConstraints.None;
                Destroy(r.GetComponent<Wheel>());
            }
            throttle = 0;
            _rigidbody.centerOfMass = new Vector3(0f, 0 , 0);
            _rigidbody.inertiaTensor = new Vector3(1f, 1f, 1f);
            // The falled guard means the controller is told only once.
            Controller.sharedController.Fall();
        }
    }

    private void updateSoundEngine() {
        throttleSource.volume = 0;
    }
}
