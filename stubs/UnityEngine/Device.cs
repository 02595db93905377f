// Stand-in for the Unity engine's device and player side: time, input, screen, system
// information, the application, player preferences, resources, downloads, logging and the
// Android bridge. The host sets what a device would report.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Write(message == null ? "Null" : message.ToString()); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 with no setter in this stub, while Unity's fixedDeltaTime defaults to 0.02
		/// but can be set.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float time { get; internal set; }
		public static float timeScale { get; set; }
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		internal static void Reset() { deltaTime = time = realtimeSinceStartup = 0; timeScale = 1; frameCount = 0; }
	}

	public enum KeyCode { Space, Return, Escape, Pause, UpArrow, DownArrow, LeftArrow, RightArrow }
	public enum TouchPhase { Began, Moved, Stationary, Ended }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum ScreenOrientation { Unknown, LandscapeLeft, LandscapeRight }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public class Gyroscope
	{
		public Vector3 gravity;
	}

	public static class Input
	{
		public static Touch[] touches { get; internal set; }
		public static int touchCount { get { return touches.Length; } }
		public static Vector3 acceleration { get; set; }
		/// <summary>
		/// Always false here, so gyro is never backed by a sensor; Unity reports whether the device
		/// has one.
		/// </summary>
		public static bool isGyroAvailable { get { return false; } }
		public static Gyroscope gyro { get; private set; }
		public static DeviceOrientation deviceOrientation { get; set; }
		public static bool GetKey(KeyCode key) { return Host.held.Contains(key.ToString()); }
		public static bool GetKey(string name) { return Host.held.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return Host.pressed.Contains(key.ToString()); }
		public static bool GetKeyDown(string name) { return Host.pressed.Contains(name); }
		internal static void Reset()
		{
			touches = new Touch[0];
			acceleration = new Vector3(0, 0, -1);
			gyro = new Gyroscope();
			deviceOrientation = DeviceOrientation.LandscapeLeft;
		}
	}

	public static class Screen
	{
		public static int width { get; set; }
		public static int height { get; set; }
		public static float sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; }
		public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortrait, autorotateToPortraitUpsideDown;
	}

	public static class iPhoneKeyboard
	{
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get; set; }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string deviceUniqueIdentifier { get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); } }
		/// <summary>
		/// The graphics fields give 0 in this stub, where Unity reports the device's own values.
		/// </summary>
		public static int graphicsDeviceID { get { return 0; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static int graphicsPixelFillrate { get { return 0; } }
		public static string processorType { get { return RuntimeInformation.ProcessArchitecture + " x" + Environment.ProcessorCount; } }
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		public static SystemLanguage systemLanguage { get; set; }
		public static bool isEditor { get { return false; } }
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Host.RequestLoad(name, null); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var operation = new AsyncOperation();
			Host.RequestLoad(name, operation);
			return operation;
		}
		public static void Quit() { Host.Write("Application quits"); Host.Quit(); }
		/// <summary>
		/// Only prints the URL; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Host.Write("Open URL " + url); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Prefs live in this JSON file, relative to the current directory, where Unity uses the
		/// platform's own store; nothing reaches the file until Save is called.
		/// </summary>
		const string file = "PlayerPrefs.json";
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) : new Dictionary<string, object>();
				return values;
			}
		}
		internal static void Clear(bool all) { values = all ? new Dictionary<string, object>() : null; }
		public static int GetInt(string key) { object v; return Values.TryGetValue(key, out v) && !(v is string) ? Convert.ToInt32(v) : 0; }
		public static float GetFloat(string key) { object v; return Values.TryGetValue(key, out v) && !(v is string) ? Convert.ToSingle(v) : 0; }
		public static string GetString(string key) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void Save() { File.WriteAllText(file, JsonConvert.SerializeObject(Values)); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class AssetBundle : Object { }

	public static class Resources
	{
		/// <summary>
		/// Looks first in the host's registered prefabs, then for a .json file (ScriptableObject
		/// types) or a .txt file (TextAsset), and gives null for anything else; Unity loads any
		/// asset type built into a Resources folder.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			Object registered;
			if (Host.prefabs.TryGetValue(path, out registered))
				return typeof(Component).IsAssignableFrom(type) ? ((GameObject)registered).GetComponent(type) : registered;
			string file = Path.Combine(Host.ResourcesFolder ?? Path.Combine(AppContext.BaseDirectory, "Resources"), path);
			if (typeof(ScriptableObject).IsAssignableFrom(type) && File.Exists(file + ".json"))
			{
				var asset = (Object)JsonConvert.DeserializeObject(File.ReadAllText(file + ".json"), type);
				asset.name = path;
				return asset;
			}
			if (type == typeof(TextAsset) && File.Exists(file + ".txt"))
				return new TextAsset { name = path, text = File.ReadAllText(file + ".txt") };
			return null;
		}
	}

	/// <summary>Downloads a URL, seen by the game at frame starts: an http one in the background,
	/// a file one (relative to the program's folder) read 1 KB a frame, as a slow link would.</summary>
	public class WWW
	{
		const int chunk = 1024;
		volatile bool finished;
		string failure;
		Stream file;
		MemoryStream data = new MemoryStream();
		long length = -1;
		public float progress { get; private set; }
		public string error { get; private set; }
		public bool isDone { get; private set; }

		public WWW(string url)
		{
			Host.downloads.Add(this);
			if (url.StartsWith("http://") || url.StartsWith("https://"))
			{
				Task.Run(() => Fetch(url));
				return;
			}
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			try
			{
				file = File.OpenRead(Path.IsPathRooted(path) ? path : Path.Combine(AppContext.BaseDirectory, path));
				length = file.Length;
			}
			catch (Exception e)
			{
				failure = e.Message;
				finished = true;
			}
		}

		/// <summary>
		/// The version is ignored and nothing is cached, so each call downloads again, unlike
		/// Unity.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public AssetBundle assetBundle
		{
			get
			{
				if (error != null)
					throw new UnityException("The download failed: " + error);
				// Gives an empty bundle named levels once done, whatever bytes came down; Unity
				// builds the bundle from the downloaded data.
				return isDone ? new AssetBundle { name = "levels" } : null;
			}
		}

		/// <summary>Called by the host at the start of each frame.</summary>
		internal bool Advance()
		{
			if (file != null)
			{
				var buffer = new byte[chunk];
				int read = file.Read(buffer, 0, chunk);
				data.Write(buffer, 0, read);
				if (read == 0)
				{
					file.Dispose();
					file = null;
					finished = true;
				}
			}
			lock (data)
				if (length > 0)
					progress = (float)data.Length / length;
			if (finished)
			{
				error = failure;
				progress = failure == null ? 1 : progress;
				isDone = true;
			}
			return isDone;
		}

		async Task Fetch(string url)
		{
			try
			{
				var response = await new HttpClient().GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
				response.EnsureSuccessStatusCode();
				length = response.Content.Headers.ContentLength ?? -1;
				using (var stream = await response.Content.ReadAsStreamAsync())
				{
					var buffer = new byte[16384];
					int read;
					while ((read = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
						lock (data)
							data.Write(buffer, 0, read);
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			finished = true;
		}
	}

	/// <summary>Java objects as named fields and named call results; the host fills them.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public Dictionary<string, object> fields = new Dictionary<string, object>();
		public T Get<T>(string name) { return (T)fields[name]; }
		/// <summary>
		/// Returns the value the host stored under the method's name; Unity calls the Java method
		/// through JNI.
		/// </summary>
		public T Call<T>(string method) { return (T)fields[method]; }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public static Dictionary<string, AndroidJavaObject> classes = new Dictionary<string, AndroidJavaObject>();

		public AndroidJavaClass(string className)
		{
			AndroidJavaObject statics;
			if (classes.TryGetValue(className, out statics))
				fields = statics.fields;
		}
		public T GetStatic<T>(string name) { return Get<T>(name); }

		/// <summary>The player's activity with a device configuration that has a d-pad (navigation 2)
		/// and a closed slider (navigationHidden 2).</summary>
		internal static void Reset()
		{
			var configuration = new AndroidJavaObject();
			configuration.fields["navigation"] = 2;
			configuration.fields["navigationHidden"] = 2;
			var resources = new AndroidJavaObject();
			resources.fields["getConfiguration"] = configuration;
			var activity = new AndroidJavaObject();
			activity.fields["getResources"] = resources;
			var player = new AndroidJavaObject();
			player.fields["currentActivity"] = activity;
			classes.Clear();
			classes["com.unity3d.player.UnityPlayer"] = player;
		}
	}
}
