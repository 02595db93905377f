/*
 * Spins the rigidbody about y from touch drags, and applies a small constant torque when no finger
 * is down.
 */
using UnityEngine;

public class InputRotation : MonoBehaviour
{
    private Rigidbody body;

	// Use this for initialization
    protected void Start()
    {
        body = rigidbody;
        useGUILayout = false;
	}
	
	protected void FixedUpdate()
    {
		foreach (Touch t in Input.touches)
		{
            if (t.phase == TouchPhase.Moved)
            {
				// A horizontal drag of 20 pixels gives a torque of 1.
				body.AddTorque(new Vector3(0, t.deltaPosition.x / 20, 0));
			}
            // Only the first touch is read, and any touch, moving or not, skips the idle torque
            // below.
            return;
		}
		
		body.AddTorque(new Vector3(0, -0.01f, 0));
	}
}
