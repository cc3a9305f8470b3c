// Stand-in for the game engine's UnityEngine namespace, not the engine: only the members the
// game's scripts call, on a plain frame loop with box-only 2D physics, and Engine, the handle
// through which the start builds the scenes, presses the screen and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo ("tests")]

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;
	}

	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 1/60 s, unlike Unity, where it is the measured length of the last frame.
		/// </summary>
		public static float deltaTime => 1 / 60f;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();
		public static int Range (int min, int max) => random.Next (min, max);
		/// <summary>
		/// Never returns max, unlike Unity's float Range, which includes it.
		/// </summary>
		public static float Range (float min, float max) => min + (float)random.NextDouble () * (max - min);
	}

	public static class Input
	{
		/// <summary>
		/// The button number is ignored, unlike Unity, which tracks each mouse button separately.
		/// </summary>
		public static bool GetMouseButtonDown (int button) => Engine.held && Engine.pressFrame == Engine.frame;
		public static bool GetMouseButton (int button) => Engine.held;
	}

#pragma warning disable 660, 661
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Dead (Object o) => o is null || o.destroyed;
		public static bool operator == (Object a, Object b) => Dead (a) ? Dead (b) : (object)a == (object)b;
		public static bool operator != (Object a, Object b) => !(a == b);

		public static Object Instantiate (Object original)
		{
			var prefab = (GameObject)original;
			// Only the object and its own components are copied, not its children, unlike Unity,
			// which clones the whole hierarchy.
			var clone = new GameObject (prefab.name) { tag = prefab.tag, active = prefab.active };
			clone.components.Clear ();
			clone.components.AddRange (prefab.components.Select (c => c.Clone (clone)));
			return clone;
		}

		public static void Destroy (Object o)
		{
			// The object counts as destroyed at once, unlike Unity, which destroys it only after
			// the current update loop.
			o.destroyed = true;
			if (o is GameObject g) {
				g.components.ForEach (c => c.destroyed = true);
				// Children stay in the scene and keep running, unlike Unity, which destroys them
				// with their parent.
				Engine.objects.Remove (g);
			}
		}

		public static Object FindObjectOfType (Type type) =>
			Engine.objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).FirstOrDefault (type.IsInstanceOfType);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public Transform transform => GetComponent<Transform> ();
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive (bool value) => active = value;
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public T AddComponent<T> () where T : Component => (T)AddComponent (typeof (T));

		public Component AddComponent (Type type)
		{
			var c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public static GameObject Find (string name) => Engine.objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();

		internal Component Clone (GameObject owner)
		{
			var c = (Component)MemberwiseClone ();
			c.gameObject = owner;
			return c;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent { get; private set; }
		public void SetParent (Transform parent) => this.parent = parent;
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void Invoke (string methodName, float time) => Engine.Step (this, Repeat (methodName, time, 0));
		public void InvokeRepeating (string methodName, float time, float repeatRate) => Engine.Step (this, Repeat (methodName, time, repeatRate));
		public void StartCoroutine (string methodName) => Engine.Step (this, (IEnumerator)Engine.Call (this, methodName));

		IEnumerator Repeat (string methodName, float time, float repeatRate)
		{
			yield return new WaitForSeconds (time);
			while (true) {
				Engine.Call (this, methodName);
				if (repeatRate <= 0)
					yield break;
				yield return new WaitForSeconds (repeatRate);
			}
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Sprite : Object { }

	public class Camera : Component
	{
		public float aspect;
		/// <summary>
		/// Takes the first active Camera, unlike Unity, which looks for one tagged MainCamera.
		/// </summary>
		public static Camera main => (Camera)Object.FindObjectOfType (typeof (Camera));
	}

	public class Animator : Component
	{
		public string state;
		public void Play (string stateName) => state = stateName;
	}

	public class Animation : Component
	{
		public bool isPlaying;
		public void Play () => isPlaying = true;
	}

	public class AudioSource : Component
	{
		public void Play () => Console.WriteLine ("sound: " + gameObject.name);
	}

	public class Rigidbody2D : Component
	{
		/// <summary>
		/// There is no gravity, mass or drag here, unlike a default Unity body, which falls;
		/// velocity changes only through AddForce or direct assignment.
		/// </summary>
		public Vector2 velocity;

		public void AddForce (Vector2 force)
		{
			velocity.x += force.x * Time.deltaTime;
			velocity.y += force.y * Time.deltaTime;
		}
	}

	public class Collider2D : Component
	{
		public Vector2 size;
		public bool isTrigger;
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();

		// The start registers a prefab: it leaves the scene and is only cloned.
		public static void Add (string path, GameObject prefab)
		{
			Engine.objects.Remove (prefab);
			prefabs[path] = prefab;
		}

		/// <summary>
		/// The type argument is ignored, and only objects registered through Add can be loaded,
		/// unlike Unity, which loads assets from Resources folders.
		/// </summary>
		public static Object Load (string path, Type systemTypeInstance) => prefabs.GetValueOrDefault (path);
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> keys;
		static string file;

		static Dictionary<string, object> Keys {
			get {
				// Keys live in a text file under persistentDataPath and are written on every set,
				// unlike Unity, which uses platform storage and writes on quit or Save.
				string path = Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt");
				if (file != path) {
					file = path;
					keys = new Dictionary<string, object> ();
					foreach (var line in File.Exists (path) ? File.ReadAllLines (path) : new string[0]) {
						string[] part = line.Split ('\t');
						keys[part[0]] = part[1] == "int" ? int.Parse (part[2]) : part[2];
					}
				}
				return keys;
			}
		}

		static void Set (string key, object value)
		{
			Keys[key] = value;
			Save ();
		}

		static void Save ()
		{
			Directory.CreateDirectory (Application.persistentDataPath);
			File.WriteAllLines (file, keys.Select (k => k.Key + (k.Value is int ? "\tint\t" : "\tstring\t") + k.Value));
		}

		public static bool HasKey (string key) => Keys.ContainsKey (key);
		public static int GetInt (string key) => Keys.GetValueOrDefault (key) is int i ? i : 0;
		public static string GetString (string key) => Keys.GetValueOrDefault (key) as string ?? "";
		public static void SetInt (string key, int value) => Set (key, value);
		public static void SetString (string key, string value) => Set (key, value);

		public static void DeleteAll ()
		{
			Keys.Clear ();
			Save ();
		}
	}

	public static class Application
	{
		public static string persistentDataPath = Path.Combine (Environment.CurrentDirectory, "save");
		/// <summary>
		/// Always Android, unlike Unity, which reports the real platform.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static void LoadLevel (int index) => Engine.level = index;
		public static void Quit () => Engine.quit = true;
		public static void OpenURL (string url) => Console.WriteLine ("open: " + url);

		// As on a phone, the screenshot is written at the end of the frame.
		public static void CaptureScreenshot (string filename) => Engine.screenshot = filename;
	}

	// The phone's share sheet, plain: an object records the calls made on it, and startActivity
	// prints the intent's.
	public class AndroidJavaObject
	{
		readonly string className;
		readonly object[] args;
		readonly List<string> calls = new List<string> ();

		public AndroidJavaObject (string className, params object[] args)
		{
			this.className = className;
			this.args = args;
		}

		public T Call<T> (string methodName, params object[] args)
		{
			calls.Add (methodName + "(" + string.Join (", ", args) + ")");
			return methodName == "exists" ? (T)(object)File.Exists ((string)this.args[0]) : (T)(object)this;
		}

		public void Call (string methodName, params object[] args)
		{
			if (methodName == "startActivity")
				Console.WriteLine ("share: " + string.Join (", ", ((AndroidJavaObject)args[0]).calls));
		}

		public override string ToString () => className + "(" + string.Join (", ", args) + ")";
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base (className) { }
		public T GetStatic<T> (string fieldName) => typeof (T) == typeof (string) ? (T)(object)fieldName : (T)(object)new AndroidJavaObject (fieldName);
		public T CallStatic<T> (string methodName, params object[] args) => (T)(object)new AndroidJavaObject (methodName, args);
	}

	// What the engine does each frame, for the start to drive: 60 frames a second; behaviours of
	// active objects get Start once, then Update; then the Invoke and coroutine timers, then the
	// physics; at the end of the frame a screenshot asked for is written, and a level asked for by
	// LoadLevel replaces the scene.
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject> ();
		public static Action<int> loader;
		public static bool quit;
		internal static int level = -1, frame, pressFrame;
		internal static bool held;
		internal static string screenshot;
		static readonly List<(MonoBehaviour owner, float due, IEnumerator routine)> timers = new List<(MonoBehaviour, float, IEnumerator)> ();
		static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)> ();

		static float time => frame * Time.deltaTime;

		public static void Press (bool down)
		{
			held = down;
			pressFrame = frame + 1;
		}

		public static void Run (float seconds)
		{
			for (int i = 0; i < Math.Round (seconds / Time.deltaTime) && !quit; i++)
				Frame ();
		}

		public static void Frame ()
		{
			frame++;
			StartAll ();
			foreach (var b in Behaviours ())
				Call (b, "Update");
			foreach (var t in timers.Where (t => t.due <= time + 0.001f).ToList ()) {
				timers.Remove (t);
				if (t.owner != null)
					Step (t.owner, t.routine);
			}
			Physics ();
			if (screenshot != null) {
				Directory.CreateDirectory (Application.persistentDataPath);
				File.WriteAllBytes (Path.Combine (Application.persistentDataPath, screenshot), new byte[0]);
				screenshot = null;
			}
			if (level >= 0) {
				int next = level;
				level = -1;
				objects.ToList ().ForEach (Object.Destroy);
				timers.Clear ();
				contacts.Clear ();
				loader (next);
				StartAll ();
			}
		}

		static List<MonoBehaviour> Behaviours () =>
			objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();

		static void StartAll ()
		{
			foreach (var b in Behaviours ().Where (b => !b.started)) {
				b.started = true;
				Call (b, "Start");
			}
		}

		internal static object Call (MonoBehaviour b, string method, params object[] args) =>
			b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (b, args);

		internal static void Step (MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext ())
				timers.Add ((owner, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), routine));
		}

		static void Send (GameObject target, string message, object arg)
		{
			foreach (var b in target.components.OfType<MonoBehaviour> ().ToList ())
				Call (b, message, arg);
		}

		// A Rigidbody2D's velocity moves its object; each body is checked against every other
		// box. A trigger overlap sends OnTriggerEnter2D to both sides once; a solid box stops the
		// body at its surface and sends OnCollisionEnter2D, then OnCollisionExit2D when it leaves.
		static void Physics ()
		{
			var colliders = objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<Collider2D> ()).ToList ();
			foreach (var body in colliders.Where (c => c.GetComponent<Rigidbody2D> () != null)) {
				var rb = body.GetComponent<Rigidbody2D> ();
				body.transform.position.x += rb.velocity.x * Time.deltaTime;
				body.transform.position.y += rb.velocity.y * Time.deltaTime;
				foreach (var other in colliders.Where (c => c.gameObject != body.gameObject)) {
					if (body == null)
						break;
					if (other == null)
						continue;
					Vector3 a = body.transform.position, b = other.transform.position;
					bool solid = !body.isTrigger && !other.isTrigger;
					float reachY = (body.size.y + other.size.y) / 2;
					if (Math.Abs (a.x - b.x) > (body.size.x + other.size.x) / 2 || Math.Abs (a.y - b.y) > reachY) {
						if (contacts.Remove ((body, other)) && solid)
							Both ("OnCollisionExit2D");
						continue;
					}
					if (solid) {
						// Overlap is resolved only up or down, unlike Unity, which separates along
						// the shortest way out.
						body.transform.position.y = a.y > b.y ? b.y + reachY : b.y - reachY;
						rb.velocity.y = 0;
					}
					if (contacts.Add ((body, other)))
						Both (solid ? "OnCollisionEnter2D" : "OnTriggerEnter2D");

					void Both (string message)
					{
						Send (body.gameObject, message, solid ? new Collision2D { gameObject = other.gameObject } : other);
						Send (other.gameObject, message, solid ? new Collision2D { gameObject = body.gameObject } : body);
					}
				}
			}
		}
	}
}
