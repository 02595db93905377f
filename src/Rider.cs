/*
 * Drives the rider ragdoll. While riding, each physics step turns the tilt input, clamped to
 * -1..1, into torque on the bike and target angles for feet, knees and hips, and each frame aims
 * the head at a look point. A bone hit or a call to Fall switches once to a loose ragdoll that
 * slows time, breaks the joints to the bike and lets body parts collide. Cries are throttled by a
 * shared crying flag, and Jump pushes the body down, then the arms up.
 */
using UnityEngine;
using System.Collections;

public class Rider : MonoBehaviour
{
	public float tilt;
	
	public Transform head;
	public Transform lookPoint;
	
	public Bike bike;
	
	public PhysicMaterial material;
	
	public CharacterJoint[] hips;
	public CharacterJoint[] knees;
	public HingeJoint[] foots;
	public Rigidbody[] arms;
	
	bool firstPass;
	bool falled;
	
	
	public AudioClip[] cries;
	public AudioClip[] pain;
	public AudioClip[] starts;
	public AudioClip[] hit;
	
	bool crying;
	
	public Rigidbody root;
	
	AudioSource headAudio;
	
	void Start()
	{
		useGUILayout = false;
		
		createBones();
		createHeadAudio();
		
		StartCoroutine(cryAction(starts));
	}
	
	void createHeadAudio()
	{
		headAudio = head.gameObject.AddComponent<AudioSource>();
	}
	
	public void Cry()
	{
		StartCoroutine(cryAction(cries));
	}
	
	/// <summary>
	/// Colliders on layer 8 get a Bone that points back to this rider, and every collider gets the
	/// shared physics material. All pairs of the rider's own colliders ignore each other, so the
	/// posed body does not push itself apart.
	/// </summary>
	void createBones()
	{
		foreach (var coll in gameObject.GetComponentsInChildren<Collider>())
		{
			if (coll.gameObject.layer == Const.Rider)
			{
				var bone = coll.gameObject.AddComponent<Bone>();
				bone.rider = this;
			}
			coll.material = material;
		}
		
		foreach (var body in gameObject.GetComponentsInChildren<Rigidbody>())
		{
			body.drag = 0.1f;
		}
				
		var colls = gameObject.GetComponentsInChildren<Collider>();
		foreach (var coll1 in colls)
		{
			foreach (var coll2 in colls)
			{
				if (coll1 != coll2)
				{
					Physics.IgnoreCollision(coll2, coll1);
				}
			}
		}
	}
	
	void Update()
	{
		if (!firstPass)
		{
			updateHead();
		}
		else
		{
			firstPass = true;
		}
	}
	
	void FixedUpdate()
	{
		if (!falled)
		{
			updatePose();
		}
	}
	
	void updateHead()
	{
		if (!falled)
		{
			var direction = lookPoint.position - head.position;
			direction = -direction;
			head.rotation = Quaternion.LookRotation(direction, -Vector3.right);
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.DrawLine(head.position, lookPoint.position);
	}
	
	/// <summary>
	/// The first bone hit triggers the fall. Impacts with summed force above 2 also play a pain
	/// cry, unless one is already playing, and a random hit sound at the first contact point.
	/// </summary>
	public void OnBoneCollision(Collision coll)
	{
		if (!falled)
		{
			Fall();
		}
		var force = coll.impactForceSum.magnitude;
		
		if (!crying && force > 2)
		{
			StartCoroutine(cryAction(pain));
		}
		if (force > 2)
		{
			SoundQueue.PlayClipAtPoint(hit[Random.Range(0, hit.Length)], coll.contacts[0].point);
		}
	}
	
	public void Fall()
	{
		if (!falled)
		{
			falled = true;
			
			// Time stays at 0.7 after a fall; this class never restores it.
			Time.timeScale = 0.7f;

			removeJoints();
			
			bike.Fall();
			
			StartCoroutine(cryAction(pain));
			
			// All parts move to layer 8 and self-collision is turned back on, so the limp body
			// collides with itself. Each part also gets a random torque.
			foreach (var body in gameObject.GetComponentsInChildren<Rigidbody>())
			{
				body.gameObject.layer = Const.Rider;
			}
			
			var colls = gameObject.GetComponentsInChildren<Collider>();
			foreach (var coll1 in colls)
			{		
				foreach (var coll2 in colls)
				{
					if (coll1 != coll2)
					{
						Physics.IgnoreCollision(coll2, coll1, false);
					}
				}
				
				coll1.rigidbody.AddTorque(Random.insideUnitSphere * 2, ForceMode.Acceleration);
			}
		}
	}
	
	/// <summary>
	/// Only joints whose connected body is on layer 9 are removed. At most one of them, picked with
	/// a 1 in 6 chance per joint, is destroyed after a random 0.4 to 0.7 seconds, so the rider
	/// stays attached briefly. The rest go at once.
	/// </summary>
	void removeJoints()
	{
		var oneDelayed = false;
		
		foreach (var joint in GetComponentsInChildren<Joint>())
		{
			if (joint.connectedBody.gameObject.layer == Const.Bike)
			{
				if (!oneDelayed && Random.Range(0, 6) == 4)
				{
					Destroy(joint, Random.Range(0.4f, 0.7f));
					oneDelayed = true;
				}
				else
				{
					Destroy(joint);
				}
			}
		}
	}
	
	/// <summary>
	/// The crying flag blocks new cries for 0.3 seconds after one starts. When effects are off,
	/// nothing plays and the flag is left unchanged.
	/// </summary>
	IEnumerator cryAction(AudioClip[] clips)
	{
		if (!crying && Effects.GetEnabled())
		{
			crying = true;
			
			Effects.PlayClipAtPoint(clips, head.position);
			
			yield return new WaitForSeconds(0.3f);
			
			crying = false;
		}
	}
	
	/// <summary>
	/// Tilt is mapped to 0..1, so -1 gives 0, 0 gives 0.5 and 1 gives 1. For tilt 0.5, tiltValue is
	/// 0.75: the bike gets 15 torque about X, the feet target -12.5, the knees -45 and the hips 10.
	/// The second torque works against angular velocity as damping.
	/// </summary>
	void updatePose()
	{
		var tiltValue = (Mathf.Min(Mathf.Max(tilt, -1), 1) + 1) / 2;
        Rigidbody body = bike.rigidbody;
        body.AddTorque(new Vector3(Mathf.Lerp(-30, 30, tiltValue), 0, 0), ForceMode.Acceleration);
        body.AddTorque(-body.angularVelocity * 10, ForceMode.Acceleration);
		
		foreach (var foot in foots)
		{
			var spring = foot.spring;
			
			var springAngle = Mathf.Lerp(25, -25, tiltValue);
			
			spring.targetPosition = springAngle;
			foot.spring = spring;
		}
		
		var kneeAngle = Mathf.Lerp(-90, -30, tiltValue);
		foreach (var knee in knees)
		{
			var limit = knee.lowTwistLimit;
			
			limit.limit = kneeAngle;
			limit.damper = 10f;
			limit.spring = 0f;
			
			
			knee.lowTwistLimit = limit;
		}
		
		var hipAngle = Mathf.Lerp(-20, 20, tiltValue);
		foreach (var hip in hips)
		{
			var limit = hip.lowTwistLimit;
			limit.limit = hipAngle;
			hip.lowTwistLimit = limit;
		}
	}
	
	bool jumping;
	
	public void Jump()
	{
		if (!jumping)
		{
			StartCoroutine(jump());
		}
	}
	
	/// <summary>
	/// For 0.1 seconds of physics steps every body is pushed down at 60, then for 0.2 seconds the
	/// arms are pulled up at 250. A fall ends either phase. The flag stays set one more second, so
	/// Jump calls in that time are ignored.
	/// </summary>
	IEnumerator jump()
	{
		if (!jumping)
		{
			jumping = true;
			
			float time = 0;
			
			while (time < 0.1f && !falled)
			{
				foreach (var rigidbody in GetComponentsInChildren<Rigidbody>())
				{
					rigidbody.AddForce(new Vector3(0, -60, 0), ForceMode.Acceleration);
				}
				
				time += Time.fixedDeltaTime;
				yield return new WaitForFixedUpdate();
			}
			
			time = 0;
			while (time < 0.2f && !falled)
			{
			
				foreach (var rigidbody in arms)
				{
					rigidbody.AddForce(new Vector3(0, 250, 0), ForceMode.Acceleration);
				}
				
				time += Time.fixedDeltaTime;
				yield return new WaitForFixedUpdate();
			}
			
			yield return new WaitForSeconds(1);
			
			jumping = false;
		}
	}
}
