// The player's side of the example: typed commands that run frames, hold keys and touches, press
// controls, send contacts and print the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Turns one typed line into calls on Host and on scene objects. Argument errors come back as
/// "Error:" lines instead of ending the run.
/// </summary>
public static class Commands
{
	/// <summary>Runs one command line; false once the run has ended.</summary>
	public static bool Run(string line)
	{
		// Everything from '#' onward is dropped and the rest is split on spaces and tabs with
		// empty entries removed. For example, "frames  3 # wait" becomes ["frames", "3"].
		int hash = line.IndexOf('#');
		var words = (hash >= 0 ? line.Substring(0, hash) : line).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		// A blank or comment-only line runs nothing but still reports whether the host is running.
		if (words.Length == 0)
			return Host.Running;
		try
		{
			Execute(words[0], words.Skip(1).ToArray());
		}
		catch (Exception e)
		{
			// Only errors that bad input produces are reported and swallowed: a missing argument
			// (IndexOutOfRangeException), a non-number (FormatException), or an unknown name or
			// command (ArgumentException). Any other exception leaves Run.
			if (!(e is ArgumentException || e is FormatException || e is IndexOutOfRangeException))
				throw;
			Host.Write("Error: " + e.Message);
		}
		return Host.Running;
	}

	static void Execute(string command, string[] args)
	{
		switch (command)
		{
			// Without a count, one frame runs.
			case "frames": Host.Frames(Int(args, 0, 1)); break;
			case "key":
				// When the first word is "joystick", the key name is the first three words and the
				// frame count follows them; otherwise it is one word. For example, "key space 4"
				// holds "space" and runs 4 frames.
				int words = args[0] == "joystick" ? 3 : 1;
				Host.Hold(string.Join(" ", args.Take(words)), Int(args, words, 1));
				// The same count goes to Hold and to Frames, so the key stays held for exactly the
				// frames run here.
				Host.Frames(Int(args, words, 1));
				break;
			case "tap":
				// The object must carry an AutoSpriteControlBase. The press goes straight to its
				// OnInput with a PRESS event, with no touch position, and then one frame runs.
				var control = Active(args[0]).GetComponent<AutoSpriteControlBase>();
				if (!control)
					throw new ArgumentException(args[0] + " is no control");
				control.OnInput(new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.PRESS });
				Host.Frame();
				break;
			case "touch":
				var target = Active(args[0]);
				// The first camera whose culling mask includes the target's layer projects it.
				// GUI-layer objects therefore land where the UI camera draws them, and everything
				// else lands where the main camera draws it.
				var cam = UnityEngine.Camera.allCameras.First(c => (c.cullingMask & (1 << target.layer)) != 0);
				Host.Touch(cam.WorldToScreenPoint(target.transform.position), Vector2.zero, Int(args, 1, 1));
				Host.Frames(Int(args, 1, 1));
				break;
			case "drag":
				// The touch starts at the screen centre, using integer halves: a 1024x768 screen
				// gives (512, 384). It moves by the given amount along x only.
				Host.Touch(new Vector2(Screen.width / 2, Screen.height / 2), new Vector2(Float(args, 0), 0), Int(args, 1, 1));
				Host.Frames(Int(args, 1, 1));
				break;
			// Only the y part of the acceleration varies; z stays -1.
			case "tilt": Input.acceleration = new Vector3(0, Float(args, 0), -1); break;
			case "slide":
				var configuration = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity")
					.Call<AndroidJavaObject>("getResources").Call<AndroidJavaObject>("getConfiguration");
				// Only "open" gives 1; any other word gives 2.
				configuration.fields["navigationHidden"] = args[0] == "open" ? 1 : 2;
				break;
			case "trigger":
				// With no second name, the bike's collider is sent (see Other).
				Active(args[0]).SendMessage("OnTriggerEnter", Other(args, 1, true), SendMessageOptions.DontRequireReceiver);
				Host.Frame();
				break;
			case "hit":
				var hit = Active(args[0]);
				float force = Float(args, 1);
				// The force becomes both the impact force and the relative velocity, straight up.
				// With no third name, the ground's collider is used.
				hit.SendMessage("OnCollisionEnter", Contact(hit, Other(args, 2, false), new Vector3(0, force, 0)), SendMessageOptions.DontRequireReceiver);
				Host.Frame();
				break;
			case "contact":
				var body = Active(args[0]);
				var ground = Other(args, 3, false);
				// The whole hierarchy holding the named body is moved, and the first Rigidbody
				// under that root gets the matching velocity.
				var carried = body.transform.root;
				var bike = carried.GetComponentsInChildren<Rigidbody>().FirstOrDefault();
				int frames = Int(args, 1, 1);
				// dz is the z step per frame. With dz 0.1 and a frame time of 0.02, the velocity
				// is 0.1 / 0.02 = 5 along z.
				float dz = args.Length > 2 ? Float(args, 2) : 0;
				for (int i = 0; i < frames && Host.Running; i++)
				{
					var contact = Contact(body, ground, Vector3.zero);
					contact.relativeVelocity = new Vector3(0, 0, dz / Host.FrameTime);
					if (bike)
						bike.velocity = contact.relativeVelocity;
					// The first frame sends OnCollisionEnter and later frames send
					// OnCollisionStay. If the host stops running, the loop ends early.
					body.SendMessage(i == 0 ? "OnCollisionEnter" : "OnCollisionStay", contact, SendMessageOptions.DontRequireReceiver);
					carried.position += new Vector3(0, 0, dz);
					Host.Frame();
				}
				// OnCollisionExit is sent even when no frame ran (a count of 0) or the loop ended
				// early.
				body.SendMessage("OnCollisionExit", Contact(body, ground, Vector3.zero), SendMessageOptions.DontRequireReceiver);
				break;
			// Only "on" counts as true; any other word sends false.
			case "pause": Host.Broadcast("OnApplicationPause", args[0] == "on"); break;
			case "focus": Host.Broadcast("OnApplicationFocus", args[0] == "on"); break;
			// Enum.Parse here is case-sensitive, so an unknown name becomes an "Error:" line.
			case "orient": Input.deviceOrientation = (DeviceOrientation)Enum.Parse(typeof(DeviceOrientation), args[0]); break;
			case "turn":
				var turned = Active(args[0]).transform;
				for (int i = 0; i < Int(args, 2, 1) && Host.Running; i++)
				{
					// The turn is about the world x axis because the new rotation is multiplied in
					// front. For example, "turn Bike 10 9" turns 90 degrees over 9 frames.
					turned.rotation = Quaternion.AngleAxis(Float(args, 1), Vector3.right) * turned.rotation;
					Host.Frame();
				}
				break;
			case "show": Show(args.Length > 0 ? args[0] : null); break;
			case "inspect": Inspect(Active(args[0])); break;
			case "quit": Application.Quit(); break;
			default: throw new ArgumentException("Unknown command " + command);
		}
	}

	/// <summary>
	/// A missing argument gives the default; a present one must parse, in the invariant culture.
	/// </summary>
	static int Int(string[] args, int index, int otherwise) { return args.Length > index ? int.Parse(args[index], CultureInfo.InvariantCulture) : otherwise; }
	/// <summary>
	/// No default here: a missing argument throws IndexOutOfRangeException, which Run reports.
	/// </summary>
	static float Float(string[] args, int index) { return float.Parse(args[index], CultureInfo.InvariantCulture); }

	/// <summary>The active object NAME, or with NAME@N the Nth of that name, in the order show lists them.</summary>
	static GameObject Active(string name)
	{
		int at = name.LastIndexOf('@');
		// '@' at index 0 is not a separator, so such a name is looked up whole. "Star@2" becomes
		// Host.Find("Star", 2).
		int n = at > 0 ? int.Parse(name.Substring(at + 1), CultureInfo.InvariantCulture) : 1;
		var go = Host.Find(at > 0 ? name.Substring(0, at) : name, n);
		if (!go)
			throw new ArgumentException("No active object " + name);
		return go;
	}

	/// <summary>The collider of the named object, or of the bike (triggers) or the ground (hits).</summary>
	static Collider Other(string[] args, int index, bool bike)
	{
		if (args.Length > index)
			return Active(args[index]).collider;
		if (bike)
		{
			var found = (Bike)UnityEngine.Object.FindObjectOfType(typeof(Bike));
			if (!found)
				throw new ArgumentException("No bike in this scene");
			return found.collider;
		}
		// Hits without a named object go against the object named "Ground", which must be active.
		return Active("Ground").collider;
	}

	/// <summary>A contact on the ground under the object.</summary>
	static Collision Contact(GameObject go, Collider other, Vector3 impact)
	{
		// The contact sits at the object's position with an upward normal, as if it rested on flat
		// ground.
		var contact = new ContactPoint { point = go.transform.position, normal = Vector3.up, thisCollider = go.GetComponent<Collider>(), otherCollider = other };
		return new Collision { collider = other, impactForceSum = impact, relativeVelocity = impact, contacts = new[] { contact } };
	}

	static void Show(string under)
	{
		Host.Write("Scene " + Application.loadedLevelName);
		// A named object lists only its own subtree, with the paths prefixed by its parent's name.
		var roots = under == null ? Host.SceneRoots() : new[] { Active(under).transform };
		foreach (var root in roots)
			Show(root, root.parent ? root.parent.name + "/" : "");
		foreach (var label in Host.Labels)
			Host.Write("  label: " + label);
		Host.Write(string.Format(CultureInfo.InvariantCulture, "  orientation {0}, sleep {1}, LOD {2}, time scale {3}, volume {4}",
			Screen.orientation, Screen.sleepTimeout, Shader.globalMaximumLOD, Time.timeScale, AudioListener.volume));
	}

	static void Show(Transform t, string path)
	{
		var go = t.gameObject;
		// An inactive object hides its whole subtree.
		if (!go.active)
			return;
		// The path collects names joined by '/', for example "Menu/main/Play".
		path += go.name;
		string line = path;
		var sprite = go.GetComponent<SpriteText>();
		if (sprite)
			line += " \"" + sprite.Text + "\"" + ColorText(sprite.color);
		var mesh = go.GetComponent<TextMesh>();
		if (mesh)
			line += " \"" + mesh.text + "\"";
		var control = go.GetComponent<AutoSpriteControlBase>();
		// A control is listed as disabled if its flag is off, its component is disabled, or it is
		// a UIButton in the DISABLED state.
		if (control && (!control.controlIsEnabled || !control.enabled || (control is UIButton && ((UIButton)control).state == UIButton.CONTROL_STATE.DISABLED)))
			line += " disabled";
		var bar = go.GetComponent<UIProgressBar>();
		if (bar)
			line += " value " + bar.Value.ToString("0.00", CultureInfo.InvariantCulture);
		var renderer = go.GetComponent<Renderer>();
		if (renderer && !renderer.enabled)
			line += " hidden";
		else if (renderer)
			line += (renderer.material.name == null ? "" : " " + renderer.material.name) + ColorText(renderer.material.color);
		Host.Write("  " + line);
		foreach (Transform child in t)
			Show(child, path + "/");
	}

	static string ColorText(Color c)
	{
		if (c == Color.white)
			return "";
		// White prints nothing, red and gray print their names, and any other colour prints
		// through Color's own text.
		return c == Color.red ? " red" : c == Color.gray ? " gray" : " " + c;
	}

	static void Inspect(GameObject go)
	{
		foreach (var c in go.GetComponents<Component>())
		{
			Host.Write(c.GetType().Name);
			// The walk starts at the component's own type and climbs base types until
			// MonoBehaviour, Behaviour or Component. DeclaredOnly makes each member print once, at
			// the level that declares it.
			for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					Host.Write("  " + f.Name + " = " + Text(f.GetValue(c)));
				// Only readable properties without indexes are printed; a getter that throws is
				// skipped through the TargetInvocationException that wraps it.
				foreach (var p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
				{
					object value;
					try { value = p.GetValue(c); }
					catch (TargetInvocationException) { continue; }
					Host.Write("  " + p.Name + " = " + Text(value));
				}
			}
		}
	}

	static string Text(object value)
	{
		var array = value as Array;
		if (array != null)
			return "[" + string.Join(", ", array.Cast<object>().Select(Text)) + "]";
		var obj = value as UnityEngine.Object;
		// The cast to object gets past UnityEngine.Object's own null test, so a destroyed object
		// still reaches this branch and prints as "null (destroyed)".
		if ((object)obj != null)
			return obj ? obj.name : "null (destroyed)";
		return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
	}
}
