// Stand-in for the Unity engine's cameras, rendering, sound, particles, animation and GUI. Nothing
// is drawn or heard: cameras do their real projections, sounds and animations print what plays,
// emitters count what they emit, meshes keep their arrays and GUILayout keeps its labels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Camera builds rays and screen points from its transform, field of view and the Screen size.
	/// The other classes keep state that callers read back, or pass what happens to Host through
	/// Write and Labels.
	/// </summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, orthographicSize = 5, nearClipPlane = 0.3f;
		public bool orthographic;
		public int cullingMask = -1;

		public static Camera[] allCameras
		{
			get { return Host.SceneObjects().Where(g => g.activeSelf).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToArray(); }
		}
		public static Camera main { get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera"); } }

		float aspect { get { return (float)Screen.width / Screen.height; } }
		float halfHeight { get { return orthographic ? orthographicSize : (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Ray ViewportPointToRay(Vector3 point)
		{
			var local = new Vector3((point.x * 2 - 1) * halfHeight * aspect, (point.y * 2 - 1) * halfHeight, 1);
			var rotation = transform.rotation;
			if (orthographic)
				return new Ray(transform.position + rotation * new Vector3(local.x, local.y, nearClipPlane), rotation * Vector3.forward);
			return new Ray(transform.position + rotation * (local * nearClipPlane), rotation * local);
		}

		public Ray ScreenPointToRay(Vector3 point) { return ViewportPointToRay(new Vector3(point.x / Screen.width, point.y / Screen.height, 0)); }

		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			var local = Quaternion.Inverse(transform.rotation) * (point - transform.position);
			float scale = orthographic ? 1 : local.z;
			return new Vector3((local.x / (scale * halfHeight * aspect) + 1) * 0.5f * Screen.width, (local.y / (scale * halfHeight) + 1) * 0.5f * Screen.height, local.z);
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] Material instance;
		public Material material
		{
			get
			{
				if (instance == null)
					instance = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
				return instance;
			}
			set { instance = sharedMaterial = value; }
		}
		public bool isVisible { get { return enabled && gameObject.activeSelf; } }
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh
		{
			// Unity's mesh getter duplicates the shared mesh on first use, so edits stay on this
			// filter. This stub returns the shared mesh itself, creating a new one only when none
			// is set.
			get { return sharedMesh ?? (sharedMesh = new Mesh { name = name }); }
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, playOnAwake = true;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			if (clip)
				Host.Write("Sound " + clip.name + (volume * AudioListener.volume > 0 ? "" : " (silent)"));
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			if (clip)
				Host.Write("Sound " + clip.name + " at " + position);
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission = 1, maxEmission = 1;
		public Vector3 localVelocity;
		public int particleCount;
		/// <summary>
		/// Legacy Unity emits a random count between minEmission and maxEmission. This stub always
		/// adds maxEmission rounded, and at least 1.
		/// </summary>
		public void Emit() { particleCount += Mathf.Max(1, Mathf.RoundToInt(maxEmission)); }
	}

	public class ParticleAnimator : Component
	{
		bool destructs;
		/// <summary>Destroys the object a second after its last particles, taken as a second's life.</summary>
		public bool autodestruct
		{
			get { return destructs; }
			set { destructs = value; if (value) Destroy(gameObject, 1); }
		}
	}

	public class AnimationClip : Object
	{
		public float length = 1;
	}

	[Serializable]
	public class AnimationState
	{
		public string name;
		public float length;
		public bool enabled;
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationState[] states = new AnimationState[0];
		public string queued;

		public void AddClip(AnimationClip clip, string newName) { states = states.Append(new AnimationState { name = newName, length = clip.length }).ToArray(); }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		/// <summary>
		/// fadeLength is ignored: the named state is enabled and the others are disabled at once,
		/// where Unity fades over that time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength)
		{
			foreach (var s in states)
				s.enabled = s.name == animation;
			queued = null;
			Host.Write(name + " plays " + animation);
		}
		public void CrossFadeQueued(string animation) { queued = animation; }
	}

	public static class Shader
	{
		public static int globalMaximumLOD;
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void Label(string text) { Host.Labels.Add(text); }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
