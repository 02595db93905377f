// Stand-in for the Unity engine's player loop: the host side that registers scenes and prefabs,
// feeds input, runs frames (messages, coroutines, Instantiate, Destroy, scene loads) and keeps
// the log that the engine's prints go to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 0.02f;
		public static TextWriter Log = Console.Out;
		public static List<string> Errors = new List<string>();
		public static List<string> Labels = new List<string>();
		public static string ResourcesFolder;
		public static bool Running = true;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static bool buildingPrefab;
		static List<Component> deferred;
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Action, int>> posted = new List<KeyValuePair<Action, int>>();
		internal static List<WWW> downloads = new List<WWW>();
		static string pendingScene;
		static AsyncOperation pendingOperation;
		static int pendingFrame;
		static float fixedTime;
		static int frame;
		internal static Dictionary<string, int> keys = new Dictionary<string, int>();
		internal static HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>(), fresh = new HashSet<string>();
		class HostTouch { public Vector2 position, delta; public int frames, age; }
		static List<HostTouch> hostTouches = new List<HostTouch>();

		public static void Reset(bool clearPrefs = true)
		{
			foreach (var go in SceneObjects())
				if (!go.transform.parent)
					DestroyNow(go);
			objects.Clear(); destroys.Clear(); prefabs.Clear(); scenes.Clear(); coroutines.Clear(); posted.Clear(); downloads.Clear();
			keys.Clear(); held.Clear(); pressed.Clear(); fresh.Clear(); hostTouches.Clear(); Errors.Clear(); Labels.Clear();
			pendingScene = null; deferred = null; ResourcesFolder = null; fixedTime = 0; frame = 0; Running = true;
			Time.Reset();
			Physics.ignored.Clear();
			AudioListener.volume = 1;
			Shader.globalMaximumLOD = 0;
			Screen.sleepTimeout = 0;
			Input.Reset();
			Screen.width = 800; Screen.height = 480;
			SystemInfo.deviceModel = "PC";
			Application.systemLanguage = SystemLanguage.English;
			Application.loadedLevel = -1;
			AndroidJavaClass.Reset();
			PlayerPrefs.Clear(clearPrefs);
		}

		public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		/// <summary>Builds a prefab: objects made inside build stay out of the scene until copied.</summary>
		public static GameObject RegisterPrefab(string path, Func<GameObject> build)
		{
			var go = Prefab(build);
			prefabs[path] = go;
			return go;
		}

		public static GameObject Prefab(Func<GameObject> build)
		{
			buildingPrefab = true;
			try { return build(); }
			finally { buildingPrefab = false; }
		}

		/// <summary>Runs an action at the start of a later frame, as a plug-in's callback would come.</summary>
		public static void Post(Action action, int frames = 1) { posted.Add(new KeyValuePair<Action, int>(action, frame + frames)); }

		public static void Write(string line) { Log.WriteLine(line); }

		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.prefab && !g.destroyed).ToArray(); }

		public static Transform[] SceneRoots() { return SceneObjects().Where(g => !g.transform.parent).Select(g => g.transform).ToArray(); }

		/// <summary>The Nth active object of that name, in the order of the scene's tree, as show lists them.</summary>
		public static GameObject Find(string name, int n = 1) { return SceneRoots().SelectMany(Listed).Where(g => g.name == name).Skip(n - 1).FirstOrDefault(); }

		static IEnumerable<GameObject> Listed(Transform t)
		{
			if (!t.gameObject.activeSelf)
				return Enumerable.Empty<GameObject>();
			return new[] { t.gameObject }.Concat(t.children.SelectMany(Listed));
		}

		public static void Hold(string key, int frames) { keys[key] = Math.Max(1, frames); fresh.Add(key); }
		public static void Touch(Vector2 position, Vector2 delta, int frames) { hostTouches.Add(new HostTouch { position = position, delta = delta, frames = Math.Max(1, frames) }); }

		public static void LoadScene(string name)
		{
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0)
				throw new UnityException("Scene '" + name + "' is not registered");
			foreach (var go in SceneObjects())
				if (!go.transform.root.gameObject.kept)
					DestroyNow(go);
			Application.loadedLevel = index;
			Application.loadedLevelName = name;
			Build(scenes[index].Value);
			if (pendingOperation != null)
				pendingOperation.isDone = true;
			pendingOperation = null;
		}

		internal static void RequestLoad(string name, AsyncOperation operation)
		{
			pendingScene = name;
			pendingOperation = operation;
			pendingFrame = frame;
		}

		/// <summary>Runs build, then wakes what it made, as a scene load or a copy does.</summary>
		static void Build(Action build)
		{
			var outer = deferred;
			var list = deferred = new List<Component>();
			try { build(); }
			finally { deferred = outer; }
			foreach (var c in list)
				Wake(c);
		}

		internal static void Added(Component c)
		{
			if (c.gameObject.prefab)
				return;
			if (deferred != null)
				deferred.Add(c);
			else
				Wake(c);
		}

		static void Wake(Component c)
		{
			var source = c as AudioSource;
			if (source != null && source.playOnAwake && source.clip && c.gameObject.activeSelf)
				source.Play();
			var b = c as MonoBehaviour;
			if (b == null || b.awoken || b.destroyed || !c.gameObject.activeSelf)
				return;
			b.awoken = true;
			Call(b, "Awake", null);
			if (b.enabled && !b.destroyed)
				Call(b, "OnEnable", null);
		}

		internal static void SetActive(GameObject go, bool state)
		{
			if (go.activeSelf == state)
				return;
			go.activeSelf = state;
			if (go.prefab || (deferred != null && !state))
				return;
			foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (state)
				{
					if (!b.awoken)
						Wake(b);
					else if (b.enabled)
						Call(b, "OnEnable", null);
				}
				else
				{
					if (b.awoken && b.enabled)
						Call(b, "OnDisable", null);
					Stop(b, co => true);
				}
			}
		}

		// Messages ------------------------------------------------------------------------------

		static Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			MethodInfo[] found;
			string key = type.FullName + ":" + name;
			if (!methods.TryGetValue(key, out found))
			{
				var list = new List<MethodInfo>();
				for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod));
				methods[key] = found = list.ToArray();
			}
			return found;
		}

		/// <summary>Calls a message handler by name, of any access, with or without the value; a
		/// handler that returns IEnumerator is started as a coroutine unless start is false.</summary>
		public static object Call(MonoBehaviour b, string name, object value, bool start = true)
		{
			if (b.destroyed)
				return null;
			var candidates = Methods(b.GetType(), name);
			var m = candidates.FirstOrDefault(c => c.GetParameters().Length == 1 && value != null && c.GetParameters()[0].ParameterType.IsInstanceOfType(value))
				?? candidates.FirstOrDefault(c => c.GetParameters().Length == 0)
				?? candidates.FirstOrDefault(c => value == null && !c.GetParameters()[0].ParameterType.IsValueType);
			if (m == null)
				return null;
			object result;
			try { result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { Fail(b, name, e.InnerException); return null; }
			if (start && result is IEnumerator)
				Run(b, (IEnumerator)result, null);
			return result;
		}

		static void Fail(MonoBehaviour b, string where, Exception e)
		{
			string line = e.GetType().Name + ": " + e.Message + " (" + b.GetType().Name + "." + where + ")";
			Errors.Add(line + "\n" + e.StackTrace);
			Write(line);
		}

		/// <summary>Sends a message, with its value, to every active behaviour of the scene.</summary>
		public static void Broadcast(string message, object value = null)
		{
			foreach (var go in SceneObjects())
				if (go.activeSelf)
					foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
						if (b.enabled && b.awoken && b.started != (message == "Start"))
						{
							b.started = true;
							Call(b, message, value);
						}
		}

		public static void Quit()
		{
			if (!Running)
				return;
			Broadcast("OnApplicationQuit");
			Running = false;
		}

		// Coroutines ----------------------------------------------------------------------------

		internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var co = new Coroutine { owner = owner, name = name };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var co in coroutines)
				if (co.owner == (object)owner && which(co))
					co.done = true;
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				var top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Fail(co.owner, co.name ?? "coroutine", e); co.done = true; return; }
				if (co.done)
					return;
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
						co.done = true;
					continue;
				}
				if (top.Current is IEnumerator)
				{
					co.stack.Push((IEnumerator)top.Current);
					continue;
				}
				co.wait = top.Current;
				co.frame = frame;
				if (co.wait is WaitForSeconds)
					co.resumeAt = Time.time + ((WaitForSeconds)co.wait).seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, string phase)
		{
			object w = co.wait;
			if (w is WaitForFixedUpdate)
				return phase == "fixed";
			if (w is WaitForEndOfFrame)
				return phase == "end";
			if (phase != "update")
				return false;
			if (w is WaitForSeconds)
				return Time.time >= co.resumeAt;
			if (w is Coroutine)
				return ((Coroutine)w).done;
			if (w is WWW)
				return ((WWW)w).isDone;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).isDone;
			return co.frame < frame;
		}

		static void Resume(string phase)
		{
			foreach (var co in coroutines.ToArray())
				if (!co.done && co.owner && co.owner.gameObject.activeSelf && Ready(co, phase))
					Step(co);
			coroutines.RemoveAll(co => co.done || !co.owner);
		}

		// Frames --------------------------------------------------------------------------------

		public static void Frames(int count)
		{
			for (int i = 0; i < count && Running; i++)
				Frame();
		}

		public static void Frame()
		{
			frame++;
			Time.frameCount = frame;
			// Real time advances a fixed 0.02 s each frame, not by the wall clock as in Unity.
			Time.realtimeSinceStartup += FrameTime;
			// Every frame lasts FrameTime scaled by timeScale, where Unity measures each frame's
			// real duration.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			ReadInput();
			downloads.RemoveAll(w => w.Advance());
			foreach (var action in posted.Where(p => p.Value <= frame).ToArray())
			{
				posted.Remove(action);
				action.Key();
			}
			Broadcast("Start");
			fixedTime += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				foreach (var go in SceneObjects())
					if (go.activeSelf)
						foreach (var body in go.GetComponents<Rigidbody>())
							body.Step(Time.fixedDeltaTime);
				Resume("fixed");
			}
			Time.deltaTime = frameDelta;
			Broadcast("Update");
			Resume("update");
			Broadcast("LateUpdate");
			UpdateVisibility();
			Labels.Clear();
			// OnGUI runs once a frame here; Unity calls it once for each GUI event, which can be
			// several times a frame.
			Broadcast("OnGUI");
			Resume("end");
			foreach (var d in destroys.ToArray())
				if (d.Value <= Time.time)
				{
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
			if (pendingScene != null && (pendingOperation == null || frame > pendingFrame))
			{
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
		}

		static void ReadInput()
		{
			held.Clear();
			pressed = new HashSet<string>(fresh);
			fresh.Clear();
			foreach (var k in keys.ToArray())
			{
				held.Add(k.Key);
				if (k.Value <= 1)
					keys.Remove(k.Key);
				else
					keys[k.Key] = k.Value - 1;
			}
			var touches = new List<Touch>();
			foreach (var t in hostTouches.ToArray())
			{
				var delta = t.age == 0 ? Vector2.zero : t.delta;
				t.position += delta;
				var phase = t.frames == 1 ? TouchPhase.Ended : t.age == 0 ? TouchPhase.Began : delta == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
				touches.Add(new Touch { position = t.position, deltaPosition = delta, phase = phase });
				t.age++;
				if (--t.frames == 0)
					hostTouches.Remove(t);
			}
			Input.touches = touches.ToArray();
		}

		static void UpdateVisibility()
		{
			foreach (var go in SceneObjects())
			{
				// An active object with any enabled renderer counts as seen; Unity asks whether a
				// camera renders it.
				bool now = go.activeSelf && go.components.OfType<Renderer>().Any(r => r.enabled);
				if (now != go.visible)
				{
					go.visible = now;
					go.SendMessage(now ? "OnBecameVisible" : "OnBecameInvisible");
				}
			}
		}

		// Instantiate and Destroy -----------------------------------------------------------------

		internal static Object Copy(Object original, Vector3? position, Quaternion? rotation)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = null;
			Build(() =>
			{
				copy = CloneTree(source, null, map, pairs);
				foreach (var p in pairs)
					CopyFields(p.Key, p.Value, map);
				copy.name = source.name + "(Clone)";
				if (position.HasValue)
				{
					copy.transform.position = position.Value;
					copy.transform.rotation = rotation.Value;
				}
			});
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			bool wasBuilding = buildingPrefab;
			buildingPrefab = false;
			var go = new GameObject(source.name) { layer = source.layer, tag = source.tag, isStatic = source.isStatic };
			buildingPrefab = wasBuilding;
			go.activeSelf = source.activeSelf;
			map[source] = go;
			var t = go.transform;
			map[source.transform] = t;
			t.SetParent(parent);
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			foreach (var c in source.components.Skip(1).Where(c => !c.destroyed).ToArray())
			{
				var clone = (Component)Activator.CreateInstance(c.GetType(), true);
				clone.gameObject = go;
				go.components.Add(clone);
				map[c] = clone;
				pairs.Add(new KeyValuePair<Component, Component>(c, clone));
				Added(clone);
			}
			foreach (Transform child in source.transform.children.ToArray())
				CloneTree(child.gameObject, t, map, pairs);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Behaviour)
				((Behaviour)to).enabled = ((Behaviour)from).enabled;
			// Copies every field that is not readonly or marked NonSerialized, private ones
			// included; Unity's Instantiate copies only public fields and those marked
			// SerializeField.
			for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly)
						continue;
					object value = f.GetValue(from);
					// Lists and other collections keep whatever the copy's constructor made, where
					// Unity would copy the items of a serialized List field.
					if (value is ICollection && !(value is Array))
						continue;
					f.SetValue(to, Map(value, map));
				}
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		/// <summary>Points a copied field at the copy's own objects; arrays and serializable plain
		/// objects are copied by value, as Unity serializes them.</summary>
		static object Map(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value is Object && map.TryGetValue(value, out mapped))
				return mapped;
			var array = value as Array;
			if (array == null)
				return value is string || value is Delegate || value == null || !value.GetType().IsClass || !value.GetType().IsDefined(typeof(SerializableAttribute), false) ? value : memberwiseClone.Invoke(value, null);
			var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
			for (int i = 0; i < array.Length; i++)
				copy.SetValue(Map(array.GetValue(i), map), i);
			return copy;
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			var go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (var c in go.components.ToArray())
					Remove(c);
				go.destroyed = true;
				go.transform.SetParent(null);
				objects.Remove(go);
			}
			else if (obj is Component)
			{
				Remove((Component)obj);
				((Component)obj).gameObject.components.Remove((Component)obj);
			}
			else
				obj.destroyed = true;
		}

		static void Remove(Component c)
		{
			var b = c as MonoBehaviour;
			if (b != null && b.awoken && !b.destroyed)
			{
				if (b.enabled && c.gameObject.activeSelf)
					Call(b, "OnDisable", null);
				Call(b, "OnDestroy", null);
				Stop(b, co => true);
			}
			c.destroyed = true;
		}
	}
}
