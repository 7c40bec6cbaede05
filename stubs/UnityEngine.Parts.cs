// Stand-in for the Unity engine (UnityEngine): the components, assets and engine services the
// scripts call. They keep the state the scripts set and read; nothing is rendered or played.
// Unity is the host and is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	// Assets: blank placeholders for the art.
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class AudioClip : Object { }
	public class Font : Object { public Material material = new Material(); }
	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		// Host side: the offsets set per texture property.
		public readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public Material material
		{
			// Unlike Unity, where reading material gives the renderer its own copy of the shared
			// material, this stub returns the shared one itself and makes one only when none is
			// set. A colour change through one renderer therefore shows on every renderer that
			// shares that material.
			get { if (sharedMaterial == null) sharedMaterial = new Material(); return sharedMaterial; }
			set { sharedMaterial = value; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		// Host side: the points last set.
		public List<Vector3> points = new List<Vector3>();
		internal override void OnCopied() { points = new List<Vector3>(points); }
		public void SetVertexCount(int count)
		{
			while (points.Count > count) points.RemoveAt(points.Count - 1);
			while (points.Count < count) points.Add(Vector3.zero);
		}
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
	}

	public class MeshFilter : Component { public Mesh mesh = new Mesh(); }

	public class TextMesh : Component
	{
		public string text = "";
		public float characterSize = 1;
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public float minSize, maxSize;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Font font;
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class AnimationState
	{
		public float speed = 1;
		public float time;
		internal bool playing;
	}

	public class Animation : Behaviour, IEnumerable
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		internal override void OnCopied()
		{
			states = states.ToDictionary(p => p.Key, p => new AnimationState { speed = p.Value.speed, time = p.Value.time, playing = p.Value.playing });
		}

		public AnimationState this[string name]
		{
			get { AnimationState s; if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState(); return s; }
		}

		public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
		// With no name: the object's default clip.
		public bool Play() { return Play(""); }
		/// <summary>
		/// Unlike Unity, which returns false when the object has no clip of that name, this stub
		/// makes a state for any name, marks it as the only one playing and always returns true.
		/// The indexer likewise creates a state for an unknown name.
		/// </summary>
		public bool Play(string name)
		{
			foreach (AnimationState s in states.Values) s.playing = false;
			this[name].playing = true;
			return true;
		}
		public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.playing; }
		public void Stop() { foreach (AnimationState s in states.Values) s.playing = false; }
		public void Rewind() { foreach (AnimationState s in states.Values) s.time = 0; }

		// Host side: the name of the clip playing now, or null.
		public string Playing { get { return states.Where(p => p.Value.playing).Select(p => p.Key).FirstOrDefault(); } }

		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.Values)
				if (s.playing) s.time += dt * s.speed;
		}
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public float volume = 1;
		// Host side: how often it played.
		public int plays;
		public void Play() { plays++; }
		public void PlayOneShot(AudioClip clip) { plays++; }
		public void Stop() { }
	}

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	// A box with a centre and size, in the object's space, axis-aligned in the world.
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal virtual Vector3 HalfSize { get { return size * 0.5f; } }

		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center), s = transform.localScale, h = HalfSize;
			for (Transform p = transform.parent; p != null; p = p.parent) s = Vector3.Scale(s, p.localScale);
			h = new Vector3(Math.Abs(h.x * s.x), Math.Abs(h.y * s.y), Math.Abs(h.z * s.z));
			min = c - h; max = c + h;
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 min, max;
			Bounds(out min, out max);
			// As in Unity, a ray that starts inside a collider does not hit it.
			Vector3 o0 = ray.origin;
			if (o0.x >= min.x && o0.x <= max.x && o0.y >= min.y && o0.y <= max.y && o0.z >= min.z && o0.z <= max.z) return false;
			float t0 = 0, t1 = distance;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
				float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
				if (a > b) { float t = a; a = b; b = t; }
				t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
				if (t0 > t1) return false;
			}
			hitInfo.point = ray.origin + ray.direction * t0;
			hitInfo.distance = t0;
			hitInfo.collider = this;
			return true;
		}
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2;
		internal override Vector3 HalfSize { get { return new Vector3(radius, Math.Max(height * 0.5f, radius), radius); } }

		// Moves by motion; the downward part stops on a collider below.
		public CollisionFlags Move(Vector3 motion)
		{
			// Unity's Move stops motion against colliders in every direction and can report Sides
			// and Above. This stub checks only downward motion, so it returns only None or Below,
			// and sideways or upward moves pass through anything.
			CollisionFlags flags = CollisionFlags.None;
			Vector3 pos = transform.position;
			if (motion.y < 0)
			{
				Vector3 min, max;
				Bounds(out min, out max);
				Vector3 foot = new Vector3(pos.x + motion.x, min.y + 0.01f, pos.z + motion.z);
				RaycastHit hit;
				if (Physics.Cast(new Ray(foot, Vector3.up * -1), out hit, -motion.y + 0.01f, this))
				{
					motion.y = -(hit.distance - 0.01f);
					if (motion.y > 0) motion.y = 0;
					flags = CollisionFlags.Below;
				}
			}
			transform.position = pos + motion;
			return flags;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Cast(new Ray(origin, direction), out hitInfo, distance, null);
		}

		internal static bool Cast(Ray ray, out RaycastHit hitInfo, float distance, Collider skip)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			foreach (GameObject go in Host.Scene().Where(g => g.activeSelf).ToArray())
				foreach (Collider c in go.components.OfType<Collider>())
				{
					RaycastHit h;
					if (c != skip && c.enabled && !c.destroyed && c.Raycast(ray, out h, distance) && (!any || h.distance < hitInfo.distance))
					{ hitInfo = h; any = true; }
				}
			return any;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		// The first active camera tagged "MainCamera".
		public static Camera main
		{
			get { return Host.Scene().Where(g => g.activeSelf && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = (float)Screen.width / Screen.height;
			if (Math.Abs(p.z) < 1e-5f) p.z = 1e-5f;
			return new Vector3(0.5f + p.x / (p.z * tan * aspect) * 0.5f, 0.5f + p.y / (p.z * tan) * 0.5f, p.z);
		}
	}

	public class GUIStyleState { public Color textColor = Color.white; }
	public class GUIStyle
	{
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
	}

	// Draws nothing; Button answers true for a tap the host queued inside its rect.
	public static class GUI
	{
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, Texture image, GUIStyle style) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Host.TakeTap(position); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch { public TouchPhase phase; }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	// The host sets these (Host.cs); the scripts read them.
	public static class Input
	{
		public static Vector3 acceleration;
		public static DeviceOrientation deviceOrientation;
		public static bool multiTouchEnabled;
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static HashSet<string> keysDown = new HashSet<string>();
		internal static List<Touch> touches = new List<Touch>();

		/// <summary>
		/// An axis with no value set gives 0 here. Unity throws an ArgumentException for an axis
		/// name that is not set up in its input settings.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		// A device has no mouse buttons; the scripts read them only in the editor.
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetKeyDown(string name) { return keysDown.Contains(name); }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Screen
	{
		public static int width = 960, height = 640;
	}

	public static class Time
	{
		public static float deltaTime, time, realtimeSinceStartup, timeScale = 1;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class AsyncOperation { public bool isDone; }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Application
	{
		public static bool isEditor;
		public static string loadedLevelName = "";
		public static void LoadLevel(string name) { Host.QueueLoad(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Host.QueueLoad(name); }
		public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL: " + url); }
		public static void Quit() { Console.WriteLine("Application.Quit"); Host.quitRequested = true; }
	}

	// Kept in a file, so that a second run sees the first run's saves.
	public static class PlayerPrefs
	{
		// Host side: where the file is; tests point it at their own.
		public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt";
		static Dictionary<string, string> cache;
		static string cachePath;

		static Dictionary<string, string> Data()
		{
			if (cache == null || cachePath != path)
			{
				cachePath = path;
				cache = new Dictionary<string, string>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) cache[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
			}
			return cache;
		}

		static void Save() { File.WriteAllLines(path, Data().Select(p => p.Key + "\t" + p.Value)); }
		/// <summary>
		/// Each set rewrites the whole file at once. Unity keeps changes in memory and writes them
		/// on PlayerPrefs.Save or when the application quits.
		/// </summary>
		static void Set(string key, string value) { Data()[key] = value; Save(); }
		static string Get(string key) { string v; return Data().TryGetValue(key, out v) ? v : null; }

		public static bool HasKey(string key) { return Data().ContainsKey(key); }
		public static void DeleteKey(string key) { if (Data().Remove(key)) Save(); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static int GetInt(string key, int defaultValue = 0) { int v; return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { float v; return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
	}

	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }
	public static class QualitySettings { public static QualityLevel currentLevel = QualityLevel.Good; }

	public enum iPhoneGeneration { Unknown, iPhone, iPhone3G, iPhone3GS, iPodTouch1Gen, iPodTouch2Gen, iPodTouch3Gen, iPad1Gen, iPhone4, iPodTouch4Gen }
	public static class iPhoneSettings
	{
		public static iPhoneGeneration generation = iPhoneGeneration.Unknown;
		public static bool screenCanDarken = true;
	}
	public static class iPhoneKeyboard
	{
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
	}

	// Android's Java bridge: says on standard output what was asked.
	public class AndroidJavaObject
	{
		protected string className;
		public void CallStatic(string methodName, params object[] args)
		{
			Console.WriteLine("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { this.className = className; }
	}
}
