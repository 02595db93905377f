// Stand-in for the Unity engine's object model: objects, game objects, components, behaviours,
// transforms and coroutines. The frame loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Objects compare equal to null once destroyed. Each game object keeps an ordered list of
	/// components, with its Transform added first. Creation, activation, messages, coroutines,
	/// Invoke and timed destruction are passed to Host, which drives them from its frame loop.
	/// Transform keeps local values and derives world position, rotation and scale through its
	/// parent chain.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int nextId;
		int id = ++nextId;
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public int GetInstanceID() { return id; }

		static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (!Alive(a) || !Alive(b))
				return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && !Alive(this); }
		public override int GetHashCode() { return id; }

		public static Object Instantiate(Object original) { return Host.Copy(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Copy(original, position, rotation); }
		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (obj) Host.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			if (go)
				go.transform.root.gameObject.kept = true;
		}
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			return Host.SceneObjects().Where(g => g.activeSelf).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).ToArray();
		}
	}

	public class ScriptableObject : Object { }

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool prefab;
		internal bool kept;
		internal bool visible;
		public int layer;
		public string tag = "Untagged";
		public bool isStatic;

		public GameObject(string name)
		{
			this.name = name;
			prefab = Host.buildingPrefab;
			Host.objects.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool active { get { return activeSelf; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Host.Added(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().Where(c => !c.destroyed).ToArray(); }
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var list = new List<T>();
			Collect(transform, list);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, List<T> list) where T : Component
		{
			if (t.gameObject.activeSelf)
				list.AddRange(t.gameObject.GetComponents<T>());
			foreach (Transform child in t.children)
				Collect(child, list);
		}

		public void SetActiveRecursively(bool state)
		{
			Host.SetActive(this, state);
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.SetActiveRecursively(state);
		}

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		/// <summary>
		/// options is not passed on to Host.Call. In Unity, RequireReceiver makes a message that no
		/// component handles report an error.
		/// </summary>
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToArray())
				Host.Call(b, method, value);
		}
		public void SendMessageUpwards(string method, object value, SendMessageOptions options)
		{
			for (var t = transform; t != null; t = t.parent)
				t.gameObject.SendMessage(method, value, options);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		/// <summary>
		/// Only the getter is overridden, so setting a component's name stores it on the component
		/// while reads still return the object's name. In Unity, setting a component's name renames
		/// its GameObject.
		/// </summary>
		public override string name { get { return gameObject.name; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessageUpwards(string method, SendMessageOptions options) { gameObject.SendMessageUpwards(method, null, options); }
		public void SendMessageUpwards(string method, object value, SendMessageOptions options) { gameObject.SendMessageUpwards(method, value, options); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (awoken && gameObject.activeSelf && this is MonoBehaviour)
					Host.Call((MonoBehaviour)this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public bool useGUILayout = true;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.Run(this, routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			var routine = Host.Call(this, methodName, null, false) as IEnumerator;
			return routine == null ? null : Host.Run(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Host.Stop(this, co => co.name == methodName); }
		public void StopAllCoroutines() { Host.Stop(this, co => !co.invoke); }
		public void Invoke(string methodName, float time)
		{
			Host.Run(this, Later(methodName, time), null).invoke = true;
		}
		IEnumerator Later(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Host.Call(this, methodName, null);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return parentTransform ? parentTransform.TransformPoint(localPosition) : localPosition; }
			set { localPosition = parentTransform ? parentTransform.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return parentTransform ? parentTransform.rotation * localRotation : localRotation; }
			set { localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
		}
		public Vector3 eulerAngles { set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentTransform ? Vector3.Scale(parentTransform.lossyScale, localScale) : localScale; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Transform root { get { return parentTransform ? parentTransform.root : this; } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				SetParent(value);
				position = p;
				rotation = r;
				Vector3 ps = value ? value.lossyScale : Vector3.one;
				localScale = new Vector3(Divide(s.x, ps.x), Divide(s.y, ps.y), Divide(s.z, ps.z));
			}
		}
		static float Divide(float a, float b) { return b == 0 ? a : a / b; }

		internal void SetParent(Transform value)
		{
			if (parentTransform)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value)
				value.children.Add(this);
		}

		public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }
		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 d = Quaternion.Inverse(rotation) * (point - position), s = lossyScale;
			return new Vector3(Divide(d.x, s.x), Divide(d.y, s.y), Divide(d.z, s.z));
		}
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForFixedUpdate : YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal bool invoke, done;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float resumeAt;
		internal int frame;
	}
}
