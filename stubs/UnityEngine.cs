// Stand-in for the Unity engine (UnityEngine): the members the game's scripts call, with Unity's
// behaviour for objects, the script lifecycle, scenes, frames and time, coroutines, assets and
// PlayerPrefs. The host (host/) drives it frame by frame through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class Object
	{
		string mName;
		internal bool destroyed, destroyPending;

		public string name {
			get { return this is Component c ? c.gameObject.name : mName; }
			set { if (this is Component c) c.gameObject.name = value; else mName = value; }
		}

		// Unity's null: a destroyed object compares equal to null and converts to false.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		/// <summary>
		/// Equals is plain reference equality here, so a destroyed object's Equals(null) is false,
		/// unlike Unity, whose Equals treats a destroyed object as null just as == does.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		internal Object RawCopy() { return (Object)MemberwiseClone(); }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component).gameObject;
			go.Root.keep = true;
		}

		/// <summary>
		/// Only a GameObject can be copied here: passing a component throws InvalidCastException,
		/// unlike Unity, which clones the component's object and returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Instantiate((GameObject)original); }

		public static Object FindObjectOfType(Type type)
		{
			return Engine.All().Where(go => go.activeInHierarchy).Select(go => go.GetComponent(type)).FirstOrDefault(c => c != null);
		}

		public static T[] FindObjectsOfType<T>()
		{
			return Engine.All().Where(go => go.activeInHierarchy).SelectMany(go => go.components.Where(c => !c.destroyed).OfType<T>()).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keep, inRoots;

		// Joins the current scene.
		public GameObject(string name) : this(name, true) { }

		GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			if (inScene) Engine.AddRoot(this);
		}

		// A prefab: not in any scene (no lifecycle, not found by Find), for Instantiate to copy.
		public static GameObject Prefab(string name) { return new GameObject(name, false); }

		internal GameObject Root { get { return transform.parent == null ? this : transform.parent.gameObject.Root; } }
		internal bool InScene { get { return Root.inRoots && !destroyed; } }

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.Refresh(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			Engine.Refresh(this);
			return c;
		}

		public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public Component GetComponent(string typeName)
		{
			return components.FirstOrDefault(c => {
				for (Type t = c.GetType(); t != null; t = t.BaseType) {
					if (t.Name == typeName) return !c.destroyed;
				}
				return false;
			});
		}

		public void SendMessage(string methodName) { Engine.Send(this, methodName, false, null, true); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, true, value, true); }

		// "Name" or a path "A/B" (B a child of A); active objects only.
		public static GameObject Find(string path)
		{
			string[] parts = path.Split('/');
			foreach (GameObject go in Engine.All()) {
				if (!go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.gameObject.name == parts[i]) {
					t = t.parent;
					i--;
				}
				if (i < 0) return go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// Any tag string is accepted here, so a tag that is not defined gives an empty array,
			// unlike Unity, which throws.
			return Engine.All().Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string typeName) { return gameObject.GetComponent(typeName); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		public bool enabled {
			get { return mEnabled; }
			set {
				if (mEnabled == value) return;
				mEnabled = value;
				if (gameObject != null) Engine.Refresh(gameObject);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;

		public Coroutine StartCoroutine(string methodName) { return Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName, false, null, false)); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation;

		public Transform parent {
			get { return mParent; }
			set {
				if (mParent != null) mParent.children.Remove(this);
				else Engine.RemoveRoot(gameObject);
				// Setting parent keeps the local position, scale and rotation, so the world
				// position moves with the new parent, unlike Unity, which keeps the world values
				// and changes the local ones.
				mParent = value;
				if (value != null) value.children.Add(this);
				else Engine.AddRoot(gameObject);
				Engine.Refresh(gameObject);
			}
		}

		public Vector3 lossyScale { get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); } }

		// World position: the parent's world position plus the parent's lossy scale times the local one.
		public Vector3 position {
			// The parents' rotations take no part here, unlike Unity, where they turn the local
			// offset.
			get { return mParent == null ? localPosition : mParent.position + Vector3.Scale(mParent.lossyScale, localPosition); }
			set {
				if (mParent == null) {
					localPosition = value;
					return;
				}
				Vector3 s = mParent.lossyScale, d = value - mParent.position;
				localPosition = new Vector3(s.x == 0 ? d.x : d.x / s.x, s.y == 0 ? d.y : d.y / s.y, s.z == 0 ? d.z : d.z / s.z);
			}
		}

		// A direct child, active or not.
		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.gameObject.name == name && !c.destroyed); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// The frame loop, the scenes and the object lists behind the stand-in.
	/// </summary>
	public static class Engine
	{
		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int building;
		internal static string pendingLevel;

		/// <summary>Exceptions thrown by scripts: logged, counted, and the frame goes on.</summary>
		public static int ExceptionCount;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Clears every object and the clock, and reads the saved PlayerPrefs again.</summary>
		public static void Reset(string prefsPath)
		{
			Quit();
			pendingDestroy.Clear();
			coroutines.Clear();
			pendingLevel = null;
			ExceptionCount = 0;
			Time.time = 0f;
			Time.deltaTime = 0f;
			PlayerPrefs.Open(prefsPath);
		}

		/// <summary>As the app quits: OnApplicationQuit, then every object is destroyed.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in Behaviours()) {
				if (mb.live) Call(mb, "OnApplicationQuit", false, null);
			}
			foreach (GameObject go in roots.ToList()) DestroyNow(go);
		}

		/// <summary>Builds objects; Awake and OnEnable run once the whole build is done.</summary>
		public static void Build(Action build)
		{
			building++;
			try {
				build();
			} finally {
				building--;
			}
			foreach (GameObject go in roots.ToList()) Refresh(go);
		}

		public static void LoadNow(string level)
		{
			Action build;
			if (!scenes.TryGetValue(level, out build)) {
				Debug.LogError("Level '" + level + "' couldn't be loaded");
				return;
			}
			foreach (GameObject go in roots.Where(r => !r.keep).ToList()) DestroyNow(go);
			Build(build);
		}

		public static IEnumerable<GameObject> Roots { get { return roots.ToList(); } }

		internal static void AddRoot(GameObject go)
		{
			go.inRoots = true;
			roots.Add(go);
		}

		internal static void RemoveRoot(GameObject go)
		{
			go.inRoots = false;
			roots.Remove(go);
		}

		// Every object of the scene, parents before children, in creation order.
		internal static IEnumerable<GameObject> All()
		{
			var list = new List<GameObject>();
			foreach (GameObject root in roots) Collect(root, list);
			return list;
		}

		static void Collect(GameObject go, List<GameObject> list)
		{
			if (go.destroyed) return;
			list.Add(go);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, list);
		}

		/// <summary>One frame; true when it ended by loading a scene.</summary>
		public static bool Step(float dt)
		{
			Time.deltaTime = dt;
			Time.time += dt;
			StartPending();
			// Only Update runs each frame here; LateUpdate and FixedUpdate are never called,
			// unlike Unity.
			foreach (MonoBehaviour mb in Behaviours()) {
				if (mb.live && mb.started) Call(mb, "Update", false, null);
			}
			foreach (Coroutine co in coroutines.ToList()) {
				// A coroutine ends once its owner is no longer live, and live needs enabled, so
				// disabling the script alone stops its coroutines here, unlike Unity, where only
				// deactivating or destroying the object does.
				if (co.owner == null || !co.owner.live) {
					coroutines.Remove(co);
				} else if (Time.time >= co.resumeAt) {
					Resume(co);
				}
			}
			foreach (Object obj in pendingDestroy.ToList()) DestroyNow(obj);
			pendingDestroy.Clear();
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadNow(level);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Start for every live script that has not started; a frame does this before its Updates,
		/// so input, which comes during the Updates, never reaches a script before its Start.
		/// </summary>
		public static void StartPending()
		{
			foreach (MonoBehaviour mb in Behaviours()) {
				if (mb.live && !mb.started) {
					mb.started = true;
					Call(mb, "Start", false, null);
				}
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			return All().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
		}

		// Awake when an object is first active in the scene, then OnEnable/OnDisable as it goes live or not.
		internal static void Refresh(GameObject go)
		{
			if (building > 0 || !go.InScene) return;
			bool active = go.activeInHierarchy;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) {
				if (mb.destroyed) continue;
				if (active && !mb.awoken) {
					mb.awoken = true;
					Call(mb, "Awake", false, null);
				}
				bool live = active && mb.enabled && mb.awoken && !mb.destroyed && !mb.destroyPending;
				if (live != mb.live) {
					mb.live = live;
					Call(mb, live ? "OnEnable" : "OnDisable", false, null);
				}
			}
			foreach (Transform child in go.transform.children.ToList()) Refresh(child.gameObject);
		}

		internal static void Destroy(Object obj)
		{
			if ((object)obj == null || obj.destroyed || obj.destroyPending) return;
			obj.destroyPending = true;
			pendingDestroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = (Component)obj;
				c.gameObject.components.Remove(c);
				Dispose(c);
				return;
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			else RemoveRoot(go);
			DisposeTree(go);
		}

		static void DisposeTree(GameObject go)
		{
			foreach (Component c in go.components.ToList()) Dispose(c);
			foreach (Transform child in go.transform.children.ToList()) DisposeTree(child.gameObject);
			go.destroyed = true;
		}

		static void Dispose(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken) {
				if (mb.live) Call(mb, "OnDisable", false, null);
				mb.live = false;
				Call(mb, "OnDestroy", false, null);
			}
			c.destroyed = true;
		}

		// Copies the hierarchy with its components and field values; references inside it point to the copies.
		internal static GameObject Instantiate(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, map);
			copy.name = original.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>()) {
				for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object value = f.GetValue(c) as Object;
						Object mapped;
						if ((object)value != null && map.TryGetValue(value, out mapped)) f.SetValue(c, mapped);
					}
				}
			}
			AddRoot(copy);
			Refresh(copy);
			return copy;
		}

		static GameObject Copy(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = GameObject.Prefab(src.name);
			go.tag = src.tag;
			go.active = src.active;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			go.transform.localRotation = src.transform.localRotation;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				// MemberwiseClone copies every field, private ones included, and shares lists and
				// arrays with the original, unlike Unity, which copies only serialized fields and
				// gives the clone its own lists.
				Component copy = (Component)c.RawCopy();
				MonoBehaviour mb = copy as MonoBehaviour;
				if (mb != null) mb.awoken = mb.started = mb.live = false;
				copy.destroyPending = false;
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children) {
				Copy(child.gameObject, map).transform.parent = go.transform;
			}
			return go;
		}

		// Calls the named method, public or private, on every MonoBehaviour of the object.
		public static void Send(GameObject go, string methodName, bool hasValue, object value, bool requireReceiver)
		{
			bool received = false;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) {
				if (Find(mb.GetType(), methodName) == null) continue;
				received = true;
				Call(mb, methodName, hasValue, value);
			}
			if (!received && requireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver! (" + go.name + ")");
		}

		static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType) {
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			}
			methods[key] = m;
			return m;
		}

		// Invokes a script method; an IEnumerator result starts as a coroutine; exceptions are logged and counted.
		internal static object Call(MonoBehaviour mb, string name, bool hasValue, object value, bool startRoutine = true)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			if (ps.Length == 1) {
				Type pt = ps[0].ParameterType;
				if (!hasValue) args[0] = ps[0].HasDefaultValue ? ps[0].DefaultValue : null;
				else args[0] = value is IConvertible && pt != typeof(object) && !pt.IsInstanceOfType(value) ? Convert.ChangeType(value, pt, CultureInfo.InvariantCulture) : value;
			}
			try {
				object result = m.Invoke(mb, args);
				return startRoutine && result is IEnumerator ? StartCoroutine(mb, (IEnumerator)result) : result;
			} catch (TargetInvocationException e) {
				ExceptionCount++;
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			// A coroutine starts and takes its first step even when its owner is inactive, unlike
			// Unity, which refuses with an error; Step drops it on the next frame.
			if (routine == null) return null;
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Resume(co);
			return co;
		}

		static void Resume(Coroutine co)
		{
			try {
				if (!co.routine.MoveNext()) {
					coroutines.Remove(co);
					return;
				}
			} catch (Exception e) {
				ExceptionCount++;
				Debug.LogError(e);
				coroutines.Remove(co);
				return;
			}
			// Any yielded value but WaitForSeconds, a Coroutine included, waits only until the
			// next frame, unlike Unity, which waits for a yielded coroutine to finish.
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.resumeAt = Time.time + (wait != null ? wait.seconds : 0.0001f);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
	}

	public enum SystemLanguage { English, Japanese }
	public enum RuntimePlatform { Android, IPhonePlayer }

	public static class Application
	{
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static readonly List<string> openedURLs = new List<string>();

		// At the end of the frame: the old scene goes (but for DontDestroyOnLoad objects) and the named one is built.
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Debug.Log("OpenURL: " + url);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Screen size and dpi are fixed here, unlike Unity, which reports the device's own.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
		public static float dpi { get { return 320f; } }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in phone"; } }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>
		/// max itself is never returned here, since NextDouble stays below 1, unlike Unity, whose
		/// float Range may return max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0f) { }
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public void Set(float newX, float newY, float newZ) { x = newX; y = newY; z = newZ; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
	}

	// Rotations here are only ever about the axes by Euler angles; the angles are kept as they are.
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a); }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true after Play until Stop, as no sound plays to run out, unlike Unity,
		/// where it turns false when a clip that does not loop ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public string state = "";
		public void Play(string stateName) { state = stateName; }
	}

	// Assets under Resources/ beside the program: tables (.csv/.txt), sprites (one file each in a
	// folder named after the sheet) and sounds (.wav).
	public static class Resources
	{
		static string Dir { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path)
		{
			foreach (string ext in new[] { ".csv", ".txt" }) {
				string file = Path.Combine(Dir, path + ext);
				if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object
		{
			// Every type but AudioClip goes through the text lookup, so Load<Sprite> gives null
			// here, unlike Unity, which loads the sprite.
			if (typeof(T) != typeof(AudioClip)) return Load(path) as T;
			return File.Exists(Path.Combine(Dir, path + ".wav")) ? new AudioClip { name = Path.GetFileName(path) } as T : null;
		}

		public static T[] LoadAll<T>(string path) where T : Object, new()
		{
			string dir = Path.Combine(Dir, path);
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => new T { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
		}
	}

	// Values kept in one file, written by Save and read back at the next start.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		internal static void Open(string path)
		{
			file = path;
			values = File.Exists(path)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
				: new Dictionary<string, string>();
		}

		public static void SetString(string key, string value) { values[key] = value; }

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void DeleteKey(string key) { values.Remove(key); }

		/// <summary>
		/// Nothing saves on quit here: values set without Save are lost when Reset reads the file
		/// again, unlike Unity, which also writes the preferences as the application quits.
		/// </summary>
		public static void Save()
		{
			if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(values));
		}
	}

	// No network is reached from here: a request ends at once with an error.
	public class WWW
	{
		public string error = "no network in the stand-in";
		public string text = "";
		public WWW(string url, byte[] postData, Hashtable headers) { Debug.Log("WWW: " + url + " (no network)"); }
		public static string EscapeURL(string s, Encoding e) { return System.Web.HttpUtility.UrlEncode(s, e); }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is dropped, so AddComponent never adds the required component here, unlike
		/// Unity, which adds it.
		/// </summary>
		public RequireComponent(Type type) { }
	}
}
