/*
 * On every collision, plays a random hit clip at the first contact when the relative speed is
 * above 3, then resets the detector.
 */
using UnityEngine;

public class WheelHit : MonoBehaviour
{
	public AudioClip[] hit;
	public RotationDetector detector;

	protected void Start ()
	{
		useGUILayout = false;
	}

	protected void OnCollisionEnter (Collision coll)
	{
		if (coll.relativeVelocity.magnitude > 3.0f)
		{
			SoundQueue.PlayClipAtPoint (hit[Random.Range (0, hit.Length)], coll.contacts[0].point);
		}
		
		detector.Reset ();
	}
}
