// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Events): not the engine,
// only the members that the scripts in src/ call, plus Engine, which lets a host run frames.
// State is static, as Unity's is.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Dead(Object o) { return o is null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return (Dead(a) && Dead(b)) || ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		/// <summary>
		/// The object is queued and destroyed at the end of Engine.Frame by Kill. Kill calls no
		/// OnDisable or OnDestroy, unlike Unity's Destroy.
		/// </summary>
		public static void Destroy(Object o) { Engine.doomed.Add(o); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, t => { t.position = position; t.rotation = rotation; }); }

		static Object Clone(Object original, Action<Transform> place)
		{
			var map = new Dictionary<Object, Object>();
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = Copy(source, map);
			copy.name = source.name + "(Clone)";
			place?.Invoke(copy.transform);
			Engine.Wake(copy, false);
			return map[original];
		}

		static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
		{
			var g = new GameObject(source.name) { activeSelf = source.activeSelf };
			var t = (RectTransform)g.transform;
			t.localPosition = source.transform.localPosition;
			t.rotation = source.transform.rotation;
			t.rect = ((RectTransform)source.transform).rect;
			map[source] = g;
			map[source.transform] = t;
			foreach (Component c in source.components.Skip(1)) {
				var k = (Component)Activator.CreateInstance(c.GetType(), true);
				// Only public instance fields are copied, and as they stand: a field pointing into
				// the source hierarchy still points at the original. Unity also copies serialized
				// private fields and points such references at the clone's own objects.
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					f.SetValue(k, f.GetValue(c));
				k.go = g;
				g.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in source.transform)
				Copy(child.gameObject, map).transform.SetParent(t, false);
			return g;
		}

		public static Object FindObjectOfType(Type type) { return Engine.Live<Component>().FirstOrDefault(type.IsInstanceOfType); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.Live<T>().ToArray(); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene = true;
		public readonly Transform transform = new RectTransform();
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject(string name)
		{
			this.name = name;
			transform.go = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value)
				return;
			// Deactivating calls no OnDisable here, unlike Unity. Activating goes through Wake for
			// OnEnable, and for Awake where it hasn't run yet.
			activeSelf = value;
			if (value)
				Engine.Wake(this, true);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// The new script is not woken here: Awake and OnEnable wait for the next Engine.Frame.
			// Unity calls them inside AddComponent when the object is active.
			var c = new T { go = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>()
		{
			// Inactive children are searched too, unlike Unity's default, which skips inactive
			// objects.
			T found = GetComponent<T>();
			foreach (Transform child in transform) {
				if (found != null)
					break;
				found = child.gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		/// <summary>Calls the method on every script of this object, private ones included.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
				received |= Engine.Call(b, methodName, value);
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform up;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent { get { return up; } set { SetParent(value); } }
		/// <summary>
		/// The world position is the parent's position plus localPosition, with no rotation or
		/// scale applied, unlike Unity's Transform.
		/// </summary>
		public Vector3 position {
			get { return up ? up.position + localPosition : localPosition; }
			set { localPosition = up ? value - up.position : value; }
		}

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 world = position;
			up?.children.Remove(this);
			up = p;
			p?.children.Add(this);
			if (worldPositionStays)
				position = world;
		}

		/// <summary>
		/// Matches only a direct child's name. Unity's Transform.Find also accepts a
		/// slash-separated path.
		/// </summary>
		public Transform Find(string n) { return children.FirstOrDefault(c => c.go.name == n); }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class RectTransform : Transform { public Rect rect; }
	/// <summary>
	/// A plain field here: changing it calls no OnEnable or OnDisable, unlike Unity.
	/// </summary>
	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;

		public void StartCoroutine(IEnumerator routine)
		{
			var r = new Engine.Routine { owner = this };
			r.stack.Push(routine);
			if (Engine.Step(r))
				Engine.routines.Add(r);
		}

		public void StopAllCoroutines() { Engine.routines.RemoveAll(r => r.owner == this); }
	}

	/// <summary>The host's side of the engine: the scene's objects, frames, keys and the console.</summary>
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly List<string> log = new List<string>();
		public static string nextScene;
		public static bool quit;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static float now;

		internal class Routine { public MonoBehaviour owner; public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public float wake; }

		public static void Print(string line) { log.Add(line); Console.WriteLine(line); }
		public static void Press(KeyCode key) { keys.Add(key); }

		/// <summary>Takes a prefab out of the scene: it is neither woken nor updated, only cloned.</summary>
		public static void Prefab(GameObject g)
		{
			g.inScene = false;
			objects.Remove(g);
			foreach (Transform child in g.transform)
				Prefab(child.gameObject);
		}

		/// <summary>Destroys every object of the scene, as loading a scene does.</summary>
		public static void Clear()
		{
			foreach (GameObject g in objects.ToArray())
				Kill(g);
			routines.Clear();
			doomed.Clear();
			keys.Clear();
			nextScene = null;
		}

		/// <summary>An empty scene, an empty console and queue, and prefs read again from their file.</summary>
		public static void Reset()
		{
			Clear();
			log.Clear();
			GA_Queue.Items.Clear();
			PlayerPrefs.Reload();
			quit = false;
		}

		internal static IEnumerable<T> Live<T>() { return objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()); }

		/// <summary>Awake, then OnEnable, for the scripts of each live, active object not yet awake.</summary>
		internal static void WakeAll()
		{
			foreach (GameObject g in objects.ToArray())
				Wake(g, false);
		}

		internal static void Wake(GameObject g, bool enable)
		{
			if (!g.inScene || !g.activeInHierarchy)
				return;
			foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>()) {
				if (!b.awake) {
					b.awake = true;
					Call(b, "Awake");
					Call(b, "OnEnable");
				}
				else if (enable)
					Call(b, "OnEnable");
			}
			foreach (Transform child in g.transform)
				Wake(child.gameObject, enable);
		}

		public static void Frame(float dt)
		{
			Time.deltaTime = dt;
			now += dt;
			WakeAll();
			Routine[] running = routines.ToArray();
			foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.enabled && !b.started).ToArray()) {
				b.started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.enabled && b.started).ToArray())
				if (!b.destroyed && b.gameObject.activeInHierarchy)
					Call(b, "Update");
			foreach (Rigidbody2D body in Live<Rigidbody2D>())
				body.Step(dt);
			foreach (Routine r in running)
				if (routines.Contains(r) && (!r.owner || !r.owner.gameObject.activeInHierarchy || (now >= r.wake && !Step(r))))
					routines.Remove(r);
			foreach (Object o in doomed.ToArray())
				Kill(o);
			doomed.Clear();
			keys.Clear();
		}

		static void Kill(Object o)
		{
			if (o is GameObject g) {
				foreach (Transform child in g.transform)
					Kill(child.gameObject);
				foreach (Component c in g.components)
					c.destroyed = true;
				g.transform.SetParent(null, false);
				objects.Remove(g);
			}
			else if (o is Component c)
				c.go.components.Remove(c);
			o.destroyed = true;
		}

		internal static bool Step(Routine r)
		{
			try {
				while (r.stack.Count > 0) {
					IEnumerator e = r.stack.Peek();
					if (!e.MoveNext())
						r.stack.Pop();
					else if (e.Current is IEnumerator nested)
						r.stack.Push(nested);
					else {
						if (e.Current is WaitForSeconds w)
							r.wake = now + w.seconds;
						return true;
					}
				}
			}
			catch (Exception x) {
				Report(x);
			}
			return false;
		}

		/// <summary>Invokes a script's method by name, private ones included; what it throws is logged.</summary>
		internal static bool Call(Component c, string name, object value = null)
		{
			MethodInfo m = null;
			for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			if (m == null)
				return false;
			try {
				m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			catch (TargetInvocationException x) {
				Report(x.InnerException);
			}
			return true;
		}

		internal static void Report(Exception x) { Print(x.GetType().Name + ": " + x.Message); }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time { public static float deltaTime; }
	public static class Input { public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); } }
	public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow }

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message?.ToString()); }
		public static void LogWarning(object message) { Engine.Print("Warning: " + message); }
		public static void LogError(object message) { Engine.Print("Error: " + message); }
	}

	public static class Application
	{
		public static void LoadLevel(string name) { Engine.nextScene = name; }
		public static void OpenURL(string url) { Engine.Print("OpenURL " + url); }
		public static void Quit() { Engine.Print("Quit"); Engine.quit = true; }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static float value { get { return (float)random.NextDouble(); } }
		public static int Range(int min, int max) { return random.Next(min, max); }
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Clamp01(float v) { return v < 0 ? 0 : v > 1 ? 1 : v; }
		public static float Floor(float v) { return (float)Math.Floor(v); }
		public static int FloorToInt(float v) { return (int)Math.Floor(v); }
		public static int CeilToInt(float v) { return (int)Math.Ceiling(v); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		/// <summary>
		/// Uses a fixed tolerance of 1e-5. Unity scales its tolerance with the larger magnitude, so
		/// large values compare differently.
		/// </summary>
		public static bool Approximately(float a, float b) { return Math.Abs(a - b) < 1e-5f; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 Reflect(Vector3 direction, Vector3 normal)
		{
			return direction - normal * (2 * (direction.x * normal.x + direction.y * normal.y + direction.z * normal.z));
		}
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class HideInInspector : Attribute { }
	public class NotConvertedAttribute : Attribute { }

	public class TextAsset : Object { public string text; }

	public static class Resources
	{
		/// <summary>Reads path.* from the Resources folder beside the build as a TextAsset.</summary>
		public static Object Load(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
		}
	}

	/// <summary>Kept in memory; Save writes them to a plain file in the working directory.</summary>
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				return values ?? (values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>());
			}
		}

		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void Save() { File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + p.Value)); }
		internal static void Reload() { values = null; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, because clips here have no length. In Unity it turns
		/// false when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; PlayOneShot(clip); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { if (!mute) Engine.Print("audio: " + c?.name); }
	}

	public class SpriteRenderer : Component { public Color color = new Color(1, 1, 1, 1); }

	public class CanvasRenderer : Component
	{
		public float alpha = 1;
		public void SetAlpha(float a) { alpha = a; }
		public float GetAlpha() { return alpha; }
	}

	public enum ForceMode2D { Force, Impulse }

	/// <summary>Moved by gravity and its forces each frame while not kinematic; no collisions.</summary>
	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public Vector2 velocity;
		public float mass = 1, gravityScale = 1;
		Vector2 force;

		public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse)
				velocity = velocity + f * (1 / mass);
			else
				force = force + f;
		}

		internal void Step(float dt)
		{
			if (!isKinematic) {
				velocity = velocity + (force * (1 / mass) + new Vector2(0, -9.81f * gravityScale)) * dt;
				// The body moves once per Engine.Frame using that frame's dt. Unity moves bodies
				// on its fixed physics timestep.
				transform.position = transform.position + (Vector3)(velocity * dt);
			}
			force = new Vector2();
		}
	}

	public class Collider2D : Behaviour { }

	/// <summary>A real HTTP GET in the background; a URL with no scheme gets http://.</summary>
	public class WWW
	{
		static readonly HttpClient http = new HttpClient();
		readonly Task<string> task;

		public WWW(string url) { task = http.GetStringAsync(url.Contains("://") ? url : "http://" + url); }

		/// <summary>Waits up to one frame's time for the reply, so game time keeps pace with the network.</summary>
		public bool isDone {
			get {
				((IAsyncResult)task).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(Time.deltaTime));
				return task.IsCompleted;
			}
		}
		public string error { get { return task.Exception?.GetBaseException().Message; } }
		public string text { get { return task.IsCompletedSuccessfully ? task.Result : null; } }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		event UnityAction listeners;
		public void AddListener(UnityAction call) { listeners += call; }
		public void Invoke() { listeners?.Invoke(); }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text = ""; }
	public class Button : Behaviour { public Events.UnityEvent onClick = new Events.UnityEvent(); }
}
