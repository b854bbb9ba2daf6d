// Stand-in for the Unity 4 engine's object model (UnityEngine.Object, GameObject, Component,
// MonoBehaviour, Transform) and its frame loop. Nothing is drawn; the scripts' own logic runs for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None, HideInHierarchy, HideInInspector, DontSave, NotEditable, HideAndDontSave }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		public string name;
		public HideFlags hideFlags;
		internal bool destroyed;

		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		public static void Destroy(Object o)
		{
			if (o == null || o.destroyed) return;
			o.destroyed = true;
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (go != null) {
				Engine.objects.Remove(go);
				foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
				foreach (Component comp in go.components) comp.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			} else if (c != null) {
				c.gameObject.components.Remove(c);
			}
		}

		/// <summary>Copies a GameObject with its transform values and components.</summary>
		public static Object Instantiate(Object original)
		{
			// Unlike Unity, which clones the whole hierarchy from any Object, this stub needs a
			// GameObject and copies only that object's own components, shallowly by
			// MemberwiseClone, with no children.
			GameObject src = (GameObject)original;
			GameObject go = new GameObject(src.name + "(Clone)");
			go.active = src.active;
			go.tag = src.tag;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components) {
				if (c is Transform) continue;
				Component copy = (Component)c.MemberwiseClone();
				copy.gameObject = go;
				MonoBehaviour mb = copy as MonoBehaviour;
				if (mb != null) mb.started = mb.awoken = false;
				go.Attach(copy);
			}
			return go;
		}
	}

	public class GameObject : Object
	{
		internal bool active = true;
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		/// <summary>
		/// Deactivating calls no OnDisable here, unlike Unity; only activation reaches the scripts,
		/// through Wake.
		/// </summary>
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (activeInHierarchy) Wake(this);
		}

		static void Wake(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) mb.Wake();
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.active) Wake(child.gameObject);
		}

		internal void Attach(Component c)
		{
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				Engine.scripts.Add(mb);
				if (activeInHierarchy) mb.Wake();
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			Attach(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			T[] found = GetComponents<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponents<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T t) found.Add(t);
			return found.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		/// <summary>Calls the named method, public or private, on every script of this object.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray()) {
				MethodInfo m = Engine.Find(c.GetType(), methodName);
				if (m == null || c.destroyed) continue;
				received = true;
				Engine.Call(c, m, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			List<T> found = new List<T>();
			Collect(gameObject, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found) where T : class
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, found);
		}

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }

		// Unity 4's shortcuts to a sibling component.
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal float until;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;
		internal bool started, awoken;

		internal void Wake()
		{
			if (!awoken) {
				awoken = true;
				Engine.Call(this, "Awake");
			}
			if (enabled) Engine.Call(this, "OnEnable");
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = this, routine = routine };
			if (Engine.Step(co)) Engine.coroutines.Add(co);
			return co;
		}

		public void StopAllCoroutines() { Engine.coroutines.RemoveAll(co => co.owner == this); }
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform mParent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return mParent; }
			// Unlike Unity's parent setter, which keeps the world position, rotation and scale,
			// this one keeps the local values, so the world pose moves with the new parent.
			set {
				if (mParent != null) mParent.children.Remove(this);
				mParent = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			p = localPosition + localRotation * Vector3.Scale(localScale, p);
			return mParent == null ? p : mParent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (mParent != null) p = mParent.InverseTransformPoint(p);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
			set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
			set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}
	}

	/// <summary>
	/// The host's side of the engine: the scene's objects and scripts, and one frame of the loop.
	/// </summary>
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frame;
		internal static int pendingLevel = -1;
		/// <summary>Builds the objects of level n; registered by the host.</summary>
		public static Action<int> levelLoader;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = type; m == null && t != null; t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && mi.GetParameters().Length < 2) { m = mi; break; }
				methods[key] = m;
			}
			return m;
		}

		internal static object Call(object target, string name)
		{
			MethodInfo m = Find(target.GetType(), name);
			return m == null ? null : Call(target, m, null);
		}

		/// <summary>A script's exception is logged as an error and the frame goes on, as in the engine.</summary>
		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try {
				return m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
				return null;
			}
		}

		/// <summary>Advances a coroutine to its next yield; false once it has ended.</summary>
		internal static bool Step(Coroutine co)
		{
			try {
				if (!co.routine.MoveNext()) return false;
			} catch (Exception e) {
				Debug.LogError(e.GetType().Name + ": " + e.Message);
				return false;
			}
			WaitForSeconds w = co.routine.Current as WaitForSeconds;
			co.frame = frame;
			co.until = Time.time + (w == null ? 0 : w.seconds);
			return true;
		}

		/// <summary>Runs one frame: Start, Update, coroutines, LateUpdate and OnGUI.</summary>
		public static void Frame(float deltaTime)
		{
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				foreach (GameObject go in objects.ToArray()) Object.Destroy(go);
				scripts.Clear();
				coroutines.Clear();
				Application.loadedLevel = level;
				levelLoader(level);
			}
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			scripts.RemoveAll(s => s.destroyed);
			MonoBehaviour[] all = scripts.ToArray();
			foreach (MonoBehaviour s in all) {
				if (s.live && !s.started) {
					s.started = true;
					IEnumerator routine = Call(s, "Start") as IEnumerator;
					if (routine != null) s.StartCoroutine(routine);
				}
			}
			Run(all, "Update");
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) coroutines.Remove(co);
				else if (co.frame < frame && Time.time >= co.until && !Step(co)) coroutines.Remove(co);
			}
			Run(all, "LateUpdate");
			GUI.BeginFrame();
			Run(all, "OnGUI");
			GUI.EndFrame();
		}

		static void Run(MonoBehaviour[] all, string name)
		{
			foreach (MonoBehaviour s in all) {
				MethodInfo m = Find(s.GetType(), name);
				if (m != null && s.started && s.live) Call(s, m, null);
			}
		}
	}
}
