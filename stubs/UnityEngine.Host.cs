// Stand-in for the Unity engine (UnityEngine): the host side, which the scripts never call and the
// example program and tests use. It keeps the scene, runs the frames (Awake, Start, Update, Invoke,
// coroutines, OnGUI, Destroy at the end of the frame), loads scenes through registered builders,
// and passes input on. Unity is the host and is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		// Seconds a frame; Time.deltaTime is this times Time.timeScale.
		public static float frameStep = 1 / 30f;
		public static bool quitRequested;
		// The errors the scripts raised, logged as Unity logs them.
		public static List<Exception> errors = new List<Exception>();

		static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<float, Action>> invokes = new List<KeyValuePair<float, Action>>();
		static List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
		static List<Vector2> taps = new List<Vector2>();
		static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static string pendingLoad;
		static AsyncOperation pendingOperation;
		static int loading;

		// A world as new: no objects, time at 0, no input, no builders, a 960x640 device.
		public static void Reset()
		{
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); taps.Clear(); builders.Clear();
			pendingLoad = null; loading = 0; quitRequested = false; errors.Clear();
			Time.deltaTime = 0; Time.time = 0; Time.realtimeSinceStartup = 0; Time.timeScale = 1;
			Screen.width = 960; Screen.height = 640;
			Application.isEditor = false; Application.loadedLevelName = "";
			Input.axes.Clear(); Input.keysDown.Clear(); Input.touches.Clear();
			Input.acceleration = Vector3.zero; Input.deviceOrientation = DeviceOrientation.Unknown;
			Random.generator = new System.Random(1);
		}

		public static void Register(string sceneName, Action build) { builders[sceneName] = build; }

		// Objects created inside build get their Awake when it ends, after the fields are set.
		static void Build(Action build)
		{
			loading++;
			try { build(); }
			finally { loading--; }
			if (loading == 0) foreach (GameObject go in Scene().ToArray()) AwakeNow(go);
		}

		// Loads a scene now, as the first scene of a run is.
		public static void LoadLevel(string name)
		{
			foreach (GameObject go in Scene().ToArray())
			{
				GameObject root = go;
				while (root.transform.parent != null) root = root.transform.parent.gameObject;
				if (!root.keep) Kill(go);
			}
			Application.loadedLevelName = name;
			Action build;
			if (builders.TryGetValue(name, out build)) Build(build);
			else Debug.Log("Host: no scene named " + name);
		}

		// An object that is not in the scene: a prefab for Instantiate. It gets no Awake and no frames.
		public static GameObject Prefab(string name, Transform parent = null)
		{
			var go = new GameObject(name, false);
			go.prefab = true;
			if (parent != null) go.transform.SetParentLocal(parent);
			return go;
		}

		public static IEnumerable<GameObject> Scene() { return objects.Where(g => !g.destroyed); }
		public static T[] All<T>() where T : Component
		{
			return Scene().SelectMany(g => g.components).OfType<T>().Where(c => !c.destroyed).ToArray();
		}

		// Input for the next frame: a GUI tap (screen pixels from the top left), keys, touches.
		public static void Tap(float x, float y) { taps.Add(new Vector2(x, y)); }
		public static void Key(string name) { Input.keysDown.Add(name); }
		public static void Axis(string name, float value) { Input.axes[name] = value; }
		public static void Touch(TouchPhase phase) { Input.touches.Add(new Touch { phase = phase }); }

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++) Frame();
		}

		static bool Live(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeSelf && !b.gameObject.destroyed; }

		static void Frame()
		{
			Time.deltaTime = frameStep * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += frameStep;

			MonoBehaviour[] behaviours = Scene().SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
			foreach (MonoBehaviour b in behaviours)
				if (Live(b) && !b.started) { b.started = true; Call(b, "Start", null, false); }
			foreach (MonoBehaviour b in behaviours)
				if (Live(b) && b.started) Call(b, "Update", null, false);

			foreach (var due in invokes.Where(p => p.Key <= Time.time).ToArray()) { invokes.Remove(due); due.Value(); }

			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner.destroyed || co.owner.gameObject.destroyed || !co.owner.gameObject.activeSelf) { coroutines.Remove(co); continue; }
				if (Ready(co)) Step(co);
				if (co.done) coroutines.Remove(co);
			}

			foreach (Animation a in All<Animation>()) if (a.gameObject.activeSelf) a.Advance(Time.deltaTime);

			foreach (MonoBehaviour b in behaviours)
				if (Live(b) && b.started) Call(b, "OnGUI", null, false);
			taps.Clear();

			foreach (var due in destroys.Where(p => p.Key <= Time.time).ToArray()) { destroys.Remove(due); Kill(due.Value); }

			Input.keysDown.Clear(); Input.touches.Clear();

			if (pendingLoad != null)
			{
				string name = pendingLoad; AsyncOperation op = pendingOperation;
				pendingLoad = null;
				LoadLevel(name);
				op.isDone = true;
			}
		}

		internal static bool TakeTap(Rect r)
		{
			int i = taps.FindIndex(r.Contains);
			if (i < 0) return false;
			taps.RemoveAt(i);
			return true;
		}

		internal static AsyncOperation QueueLoad(string name)
		{
			pendingLoad = name;
			return pendingOperation = new AsyncOperation();
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour && loading == 0 && !c.gameObject.prefab && c.gameObject.activeSelf) Wake((MonoBehaviour)c);
		}

		// After Instantiate: the copies join the scene and wake.
		internal static void Created(GameObject copy)
		{
			GameObject[] tree = copy.Tree(false).ToArray();
			objects.AddRange(tree);
			if (loading == 0) foreach (GameObject go in tree) AwakeNow(go);
		}

		internal static void AwakeNow(GameObject go)
		{
			if (loading > 0 || go.prefab || go.destroyed || !go.activeSelf) return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) Wake(b);
		}

		static void Wake(MonoBehaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			Call(b, "Awake", null, false);
		}

		internal static void ScheduleDestroy(Object obj, float t) { destroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj)); }

		static void Kill(Object obj)
		{
			if (obj.destroyed) return;
			var c = obj as Component;
			if (c != null) { c.destroyed = true; c.gameObject.components.RemoveAll(x => ReferenceEquals(x, c)); return; }
			var go = (GameObject)obj;
			foreach (GameObject g in go.Tree(false).ToArray()) { g.destroyed = true; foreach (Component k in g.components) k.destroyed = true; }
			if (go.transform.parent != null) go.transform.parent.children.RemoveAll(x => ReferenceEquals(x, go.transform));
			objects.RemoveAll(g => g.destroyed);
		}

		internal static void AddInvoke(MonoBehaviour b, string methodName, float time)
		{
			invokes.Add(new KeyValuePair<float, Action>(Time.time + time, () => { if (!b.destroyed && !b.gameObject.destroyed) Call(b, methodName, null, true); }));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { routine = routine, owner = owner };
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			if (!co.routine.MoveNext()) { co.done = true; return; }
			co.waiting = co.routine.Current;
			var w = co.waiting as WaitForSeconds;
			if (w != null) co.waitUntil = Time.time + w.seconds;
		}

		static bool Ready(Coroutine co)
		{
			if (co.waiting is WaitForSeconds) return Time.time >= co.waitUntil;
			if (co.waiting is AsyncOperation) return ((AsyncOperation)co.waiting).isDone;
			if (co.waiting is Coroutine) return ((Coroutine)co.waiting).done;
			return true;
		}

		static readonly Dictionary<KeyValuePair<System.Type, string>, MethodInfo[]> methods = new Dictionary<KeyValuePair<System.Type, string>, MethodInfo[]>();

		// Finds a message by name, public or not, and calls it with 0 or 1 argument; a coroutine is started.
		internal static bool Call(MonoBehaviour b, string name, object value, bool message)
		{
			var key = new KeyValuePair<System.Type, string>(b.GetType(), name);
			MethodInfo[] found;
			if (!methods.TryGetValue(key, out found))
				methods[key] = found = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).ToArray();
			if (found.Length == 0) return false;
			MethodInfo method = found.FirstOrDefault(m => m.GetParameters().Length == (value == null ? 0 : 1)) ?? found[0];
			object[] args = new object[0];
			if (method.GetParameters().Length == 1)
			{
				System.Type t = method.GetParameters()[0].ParameterType;
				object arg = value;
				if (arg == null) arg = t.IsValueType ? Activator.CreateInstance(t) : null;
				else if (!t.IsInstanceOfType(arg) && arg is IConvertible) arg = t.IsEnum ? Enum.ToObject(t, Convert.ToInt32(arg)) : Convert.ChangeType(arg, t, System.Globalization.CultureInfo.InvariantCulture);
				args = new[] { arg };
			}
			object result;
			try { result = method.Invoke(b, args); }
			catch (TargetInvocationException e)
			{
				// As in Unity: the error is logged and the frame goes on.
				errors.Add(e.InnerException);
				Console.Error.WriteLine(e.InnerException.GetType().Name + " in " + b.GetType().Name + "." + name + ": " + e.InnerException.Message + "\n" + (e.InnerException.StackTrace ?? "").Split('\n')[0]);
				return true;
			}
			if (result is IEnumerator) StartCoroutine(b, (IEnumerator)result);
			return true;
		}
	}
}
