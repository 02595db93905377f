/*
 * Drives a dirt particle emitter and a small push force from a wheel's collisions, and tracks
 * contact through inContact. Enter and Stay call updateDirt, which places the emitter at the first
 * contact and only emits above relative speed 2. Exit and OnDisable stop the emission.
 */
using UnityEngine;

public class Wheel : MonoBehaviour
{
	private const int traceCount = 100;
	
	public ParticleEmitter dirt;
	public bool inContact;
	
	private Transform dirtTransform;
	private Transform _transform;
	private Rigidbody _rigidbody; 
	
	protected void Start ()
	{
		useGUILayout = false;
		
		_rigidbody = rigidbody;
		dirtTransform = dirt.transform;
		_transform = transform;
		
		dirt.emit = false;
	}
	
	protected void OnDisable ()
	{
		if (dirt)
		    dirt.emit = false;
	}
	
	protected void OnCollisionEnter (Collision coll)
	{
		updateDirt (coll);
		inContact = true;
	}
	
	protected void OnCollisionStay (Collision coll)
	{
		updateDirt (coll);
		
		// The unit force is split across the contacts: with 4 contacts, each one adds 0.25 along
		// its normal.
		float invCount = 1.0f/coll.contacts.Length;
		
		foreach (ContactPoint contact in coll.contacts)
		{
			// Normals at 120 degrees or more from the velocity get no push.
			if (Vector3.Angle (_rigidbody.velocity, contact.normal) < 120.0f)
			{
			   _rigidbody.AddForce (contact.normal*invCount);
			}
		}
		
		inContact = true;
    }
	
	protected void OnCollisionExit (Collision collision)
	{
		dirt.emit = false;
		inContact = false;
	}
	
	private void updateDirt (Collision coll)
	{
		float magnitude = coll.relativeVelocity.magnitude;
		
		if (magnitude > 2.0f)
		{
			ContactPoint contact = coll.contacts[0];
			dirtTransform.position = contact.point;
			dirtTransform.rotation = Quaternion.LookRotation (_transform.position - contact.point, Vector3.left);
			dirt.emit = true;
			dirt.localVelocity = new Vector3 (magnitude, 0, 0);
		}
	    else
	   	    dirt.emit = false;
    }
}
