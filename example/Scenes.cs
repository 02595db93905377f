// The game's scenes and prefabs, built in code as the engine would load them: the "Loader" scene,
// the main menu (MenuScene.cs) and the level scene (LevelScene.cs) for every level in ProductInfo.
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	public const int GuiLayer = 30;

	/// <summary>Reads the options, then registers every scene and prefab with the host.</summary>
	public static void Configure(string[] args)
	{
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			string value = args[i + 1];
			switch (args[i])
			{
				case "--language": Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), value, true); break;
				case "--device": SystemInfo.deviceModel = value; break;
				case "--screen":
					var size = value.Split('x');
					Screen.width = int.Parse(size[0]);
					Screen.height = int.Parse(size[1]);
					break;
				case "--resources": Host.ResourcesFolder = value; break;
				default: throw new ArgumentException("Unknown option " + args[i]);
			}
		}
		Host.RegisterScene("Loader", BuildLoader);
		Host.RegisterScene(ProductInfo.Instance.mainScene, MenuScene.Build);
		foreach (var level in ProductInfo.Instance.packages.SelectMany(p => p.levels).Where(l => !l.IsFake()))
			Host.RegisterScene(level.name, LevelScene.Build);
		Host.RegisterPrefab("App", () => Obj("App").AddComponent<App>().gameObject);
		LevelScene.RegisterPrefabs();
	}

	static void BuildLoader()
	{
		var cam = Camera("UICamera", "UICamera", true);
		var loader = Obj("Loader", cam).AddComponent<Loader>();
		loader.bar = Obj("Bar", loader.gameObject).AddComponent<UIProgressBar>();
		loader.text = Label(loader.gameObject, "Text", "");
		loader.message = Label(loader.gameObject, "Message", "Levels are downloading. It can take a few minutes.");
		Obj("App").AddComponent<App>();
		Obj("OpenFeint").AddComponent<OpenFeintController>();
		Obj("Billing").AddComponent<AndroidInApp>();
		Obj("Ads").AddComponent<AndroidAdMob>();
	}

	// Building blocks ---------------------------------------------------------------------------

	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		if (parent)
		{
			go.layer = parent.layer;
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static GameObject Obj(string name, Component parent, float x = 0, float y = 0, float z = 0)
	{
		return Obj(name, parent.gameObject, x, y, z);
	}

	/// <summary>A camera: the UI one (orthographic, sees only the GUI layer) far from the level,
	/// or a perspective one that sees everything else.</summary>
	public static Camera Camera(string name, string tag, bool ui)
	{
		var go = Obj(name, (GameObject)null, 0, ui ? 1000 : 2, ui ? 0 : -10);
		go.tag = tag;
		var cam = go.AddComponent<Camera>();
		cam.orthographic = ui;
		cam.cullingMask = ui ? 1 << GuiLayer : ~(1 << GuiLayer);
		if (ui)
			go.layer = GuiLayer;
		return cam;
	}

	public static SpriteText Label(GameObject parent, string name, string text, float x = 0, float y = 0)
	{
		var label = Obj(name, parent, x, y).AddComponent<SpriteText>();
		label.Text = text;
		return label;
	}

	/// <summary>A button whose press calls method on target, with its text and a box to touch.</summary>
	public static T Button<T>(GameObject parent, string name, string text, MonoBehaviour target, string method, float x = 0, float y = 0) where T : UIButton
	{
		var go = Obj(name, parent, x, y);
		go.AddComponent<SpriteText>().Text = text;
		Box(go, new Vector3(1, 0.5f, 0.1f));
		var button = go.AddComponent<T>();
		button.target = target;
		button.methodToInvoke = method;
		return button;
	}

	public static UIButton Button(GameObject parent, string name, string text, MonoBehaviour target, string method, float x = 0, float y = 0)
	{
		return Button<UIButton>(parent, name, text, target, method, x, y);
	}

	/// <summary>A button with a MessageSender that sends method, with value, up from the button.</summary>
	public static UIButton Sender(GameObject parent, string name, string text, string method, object value = null, float x = 0, float y = 0)
	{
		var go = Obj(name, parent, x, y);
		var sender = go.AddComponent<MessageSender>();
		sender.methodName = method;
		sender.value = value;
		go.AddComponent<SpriteText>().Text = text;
		var button = go.AddComponent<UIButton>();
		button.target = sender;
		button.methodToInvoke = "Execute";
		return button;
	}

	public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		go.AddComponent<MeshRenderer>();
		return box;
	}

	public static AudioClip Clip(string name) { return new AudioClip(name); }

	public static AudioClip[] Clips(string name, int count)
	{
		return Enumerable.Range(1, count).Select(i => Clip(name + i)).ToArray();
	}
}
