// Stand-in for the Unity engine (UnityEngine): objects, components, the transform hierarchy and
// behaviours, as Unity 3 runs them. Unity is the host and is not rebuilt; the frame loop, scene
// loading and input belong to Host (UnityEngine.Host.cs), which the scripts never call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (!Dead(obj)) Host.ScheduleDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (go != null) { while (go.transform.parent != null) go = go.transform.parent.gameObject; go.keep = true; }
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject src = original is Component ? ((Component)(Object)original).gameObject : original as GameObject;
			if (src == null) throw new ArgumentException("Instantiate: nothing to copy");
			var map = new Dictionary<Object, Object>();
			GameObject copy = Clone(src, null, map);
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			foreach (var pair in map)
				if (pair.Value is Component) Remap((Component)pair.Value, map);
			Host.Created(copy);
			return (T)map[original];
		}

		static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(parent == null ? src.name + "(Clone)" : src.name, false);
			go.tag = src.tag;
			go.activeSelf = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			if (parent != null) go.transform.SetParentLocal(parent);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				// Every field of the component is copied here, private and unserialized ones
				// included; Unity's Instantiate copies only serialized fields, so in Unity the
				// other fields of a copy start at their initial values.
				var cc = (Component)MemberwiseCloneOf(c);
				cc.gameObject = go;
				cc.OnCopied();
				go.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in src.transform.children.ToArray())
				if (!child.gameObject.destroyed) Clone(child.gameObject, go.transform, map);
			return go;
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static object MemberwiseCloneOf(object o) { return memberwiseClone.Invoke(o, null); }

		// References that pointed inside the original now point at the copies.
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (System.Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					Object mapped;
					if (v is Object && map.TryGetValue((Object)v, out mapped)) f.SetValue(c, mapped);
					else if (v is Array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
					{
						var arr = (Array)((Array)v).Clone();
						for (int i = 0; i < arr.Length; i++)
						{
							var e = arr.GetValue(i) as Object;
							if (e != null && map.TryGetValue(e, out mapped)) arr.SetValue(mapped, i);
						}
						f.SetValue(c, arr);
					}
				}
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool prefab, keep;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool register)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (register) Host.Register(this);
		}

		// Unity 3: per object, not inherited from the parent.
		public bool active
		{
			get { return activeSelf; }
			set { activeSelf = value; if (value) Host.AwakeNow(this); }
		}

		public GameObject gameObject { get { return this; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(System.Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Host.Added(c);
			return c;
		}

		public Component GetComponent(System.Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		internal IEnumerable<GameObject> Tree(bool activeOnly)
		{
			if (destroyed || (activeOnly && !activeSelf)) yield break;
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject go in child.gameObject.Tree(activeOnly)) yield return go;
		}

		public Component GetComponentInChildren(System.Type type) { return GetComponentsInChildren(type).FirstOrDefault(); }
		public Component[] GetComponentsInChildren(System.Type type)
		{
			return Tree(true).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren(typeof(T)).Cast<T>().ToArray(); }

		public void SetActiveRecursively(bool state) { foreach (GameObject go in Tree(false).ToArray()) go.active = state; }

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			bool found = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) found |= Host.Call((MonoBehaviour)c, methodName, value, true);
			// A missing receiver is only logged as a plain message here, while Unity, which
			// requires a receiver by default, logs it as an error.
			if (!found) Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			// Only an exact name is matched here; Unity's GameObject.Find also accepts a hierarchy
			// path with names separated by slashes.
			return Host.Scene().FirstOrDefault(g => g.activeSelf && g.name == name);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.Scene().Where(g => g.activeSelf && g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		GameObject owner;
		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } }
		public bool active { get { return owner.active; } set { owner.active = value; } }
		public Animation animation { get { return owner.animation; } }
		public AudioSource audio { get { return owner.audio; } }
		public GUIText guiText { get { return owner.guiText; } }
		public GUITexture guiTexture { get { return owner.guiTexture; } }
		public Renderer renderer { get { return owner.renderer; } }

		public Component GetComponent(System.Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public Component[] GetComponentsInChildren(System.Type type) { return owner.GetComponentsInChildren(type); }

		// A copy made by Instantiate takes its own containers here.
		internal virtual void OnCopied() { }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal override void OnCopied() { children = new List<Transform>(); }

		internal void SetParentLocal(Transform p)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
		}

		// Setting the parent keeps the world position and rotation, as in Unity.
		public Transform parent
		{
			get { return parentTransform; }
			// Only the world position and rotation are kept here; Unity's setter also keeps the
			// world scale by adjusting localScale, which this stub leaves unchanged.
			set { Vector3 pos = position; Quaternion rot = rotation; SetParentLocal(value); position = pos; rotation = rot; }
		}


		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentTransform != null) p = parentTransform.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public void Translate(Vector3 translation) { position = position + TransformDirection(translation); }
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position, Vector3.up); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool awoken, started;
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object waiting;
		internal float waitUntil;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal override void OnCopied() { awoken = false; started = false; }

		public static void print(object message) { Debug.Log(message); }

		public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
	}
}
