// Stand-in for the Unity engine's physics: no solver. Rigidbodies turn forces and torques into
// velocities each fixed step; box colliders answer ray and sphere queries; contacts come from the
// host as Collision values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public class PhysicMaterial : Object { }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public Vector3 inertiaTensor = Vector3.one;
		public float drag, angularDrag = 0.05f, maxAngularVelocity = 7;
		public RigidbodyConstraints constraints;
		[NonSerialized] Vector3 acceleration, angularAcceleration;
		[NonSerialized] bool sleeping;

		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
		}

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		/// <summary>
		/// The mode is ignored and there is no mass, so both modes add the vector as it stands,
		/// unlike Unity, where ForceMode.Force divides it by the rigidbody's mass.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			sleeping = false;
			acceleration += force;
		}

		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			sleeping = false;
			if (mode == ForceMode.Force)
				torque = new Vector3(torque.x / inertiaTensor.x, torque.y / inertiaTensor.y, torque.z / inertiaTensor.z);
			angularAcceleration += torque;
		}

		public void AddExplosionForce(float force, Vector3 position, float radius)
		{
			Vector3 away = transform.position - position;
			if (away.magnitude <= radius)
				AddForce(away.normalized * force * (1 - away.magnitude / radius));
		}

		public void Sleep() { sleeping = true; velocity = angularVelocity = Vector3.zero; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }

		internal void Step(float dt)
		{
			if (!sleeping)
			{
				// No gravity is added here, unlike Unity, where a rigidbody with the default
				// useGravity gains downward velocity every step.
				velocity = (velocity + acceleration * dt) * Mathf.Max(0, 1 - drag * dt);
				angularVelocity = (angularVelocity + angularAcceleration * dt) * Mathf.Max(0, 1 - angularDrag * dt);
				if (angularVelocity.magnitude > maxAngularVelocity)
					angularVelocity = angularVelocity.normalized * maxAngularVelocity;
				velocity = Free(velocity, 2);
				angularVelocity = Free(angularVelocity, 16);
			}
			acceleration = angularAcceleration = Vector3.zero;
		}

		Vector3 Free(Vector3 v, int xFlag)
		{
			int c = (int)constraints;
			return new Vector3((c & xFlag) != 0 ? 0 : v.x, (c & xFlag * 2) != 0 ? 0 : v.y, (c & xFlag * 4) != 0 ? 0 : v.z);
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity, impactForceSum;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public PhysicMaterial material;

		public virtual bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			return false;
		}
		internal virtual float Distance(Vector3 point) { return float.MaxValue; }
	}

	/// <summary>A box given by centre and size in the object's frame, taken as world-aligned.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
			s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			min = c - s;
			max = c + s;
		}

		public override bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			Vector3 min, max;
			Bounds(out min, out max);
			float near = float.MinValue, far = float.MaxValue;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				float o = Get(ray.origin, i), d = Get(ray.direction, i);
				if (Mathf.Abs(d) < 1e-8f)
				{
					if (o < Get(min, i) || o > Get(max, i))
						return false;
					continue;
				}
				float t1 = (Get(min, i) - o) / d, t2 = (Get(max, i) - o) / d;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > near) { near = t1; axis = i; }
				far = Mathf.Min(far, t2);
			}
			if (near > far || near < 0 || near > distance)
				return false;
			float side = Get(ray.direction, axis) > 0 ? -1 : 1;
			var normal = axis == 0 ? new Vector3(side, 0, 0) : axis == 1 ? new Vector3(0, side, 0) : new Vector3(0, 0, side);
			hit = new RaycastHit { point = ray.GetPoint(near), normal = normal, distance = near, collider = this };
			return true;
		}

		internal override float Distance(Vector3 point)
		{
			Vector3 min, max;
			Bounds(out min, out max);
			return (Vector3.Max(min, Vector3.Min(max, point)) - point).magnitude;
		}

		static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
	}

	public static class Physics
	{
		public static HashSet<KeyValuePair<Collider, Collider>> ignored = new HashSet<KeyValuePair<Collider, Collider>>();

		static IEnumerable<Collider> Colliders()
		{
			return Host.SceneObjects().Where(g => g.activeSelf).SelectMany(g => g.GetComponents<Collider>());
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			var hits = new List<RaycastHit>();
			foreach (var c in Colliders())
			{
				RaycastHit hit;
				if (c.Raycast(ray, out hit, distance))
					hits.Add(hit);
			}
			return hits.ToArray();
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) { return RaycastAll(new Ray(origin, direction), float.MaxValue); }

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			var hits = RaycastAll(ray, distance).OrderBy(h => h.distance);
			hit = hits.FirstOrDefault();
			return hits.Any();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders().Where(c => c.Distance(position) <= radius).ToArray();
		}

		public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore)
		{
			// The pair is stored in the order given, so (b, a) is a different entry from (a, b);
			// in Unity, ignoring the collision of two colliders works both ways.
			var pair = new KeyValuePair<Collider, Collider>(a, b);
			if (ignore)
				ignored.Add(pair);
			else
				ignored.Remove(pair);
		}
	}

	public struct JointSpring
	{
		public float targetPosition;
	}

	public struct SoftJointLimit
	{
		public float limit, spring, damper;
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 axis = Vector3.right, anchor;
	}

	public class HingeJoint : Joint
	{
		public JointSpring spring;
	}

	public class CharacterJoint : Joint
	{
		public SoftJointLimit lowTwistLimit, highTwistLimit, swing1Limit, swing2Limit;
	}
}
