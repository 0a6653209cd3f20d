// Stand-in for the Unity engine's core: objects, the hierarchy, the life cycle, coroutines, time, input,
// scenes, PlayerPrefs and Resources. It draws nothing. Engine is the stand-in's own door for the host:
// build and load a scene, run a frame, press and release a key.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;
		public virtual string name { get => objectName; set => objectName = value; }

		/// <summary>
		/// This stub ignores rotation, while Unity applies it to the clone.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> clones = new Dictionary<Object, Object> ();
			GameObject clone = Engine.Clone (source, null, clones);
			foreach (Component component in clones.Values.OfType<Component> ()) {
				foreach (FieldInfo field in Engine.Fields (component.GetType ())) {
					if (field.GetValue (component) is Object reference && clones.TryGetValue (reference, out Object copy)) {
						field.SetValue (component, copy);
					}
				}
			}
			clone.transform.position = position;
			Engine.Wake (clone);
			return original is GameObject ? clone : clones [original];
		}

		internal Object Copy () => (Object)MemberwiseClone ();
	}

	public class HideInInspector : Attribute { }

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool active = true;
		internal bool destroyed;
		internal List<Component> components = new List<Component> ();
		public Transform transform { get; }

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform ();
			Attach (transform);
			Engine.objects.Add (this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value)
		{
			bool wasActive = activeInHierarchy;
			active = value;
			if (!wasActive && activeInHierarchy) {
				Engine.Wake (this);
			} else if (wasActive && !activeInHierarchy) {
				// This stub sends no OnEnable or OnDisable, unlike Unity. Activation only sends
				// Awake the first time, and deactivation drops the object's coroutines.
				Engine.routines.RemoveAll (r => !r.owner.gameObject.activeInHierarchy);
			}
		}

		public T GetComponent<T> () where T : class => components.OfType<T> ().FirstOrDefault ();

		public T AddComponent<T> () where T : Component, new()
		{
			// This stub does not send Awake here, unlike Unity, which awakes a component added to
			// an active object at once. Until Wake reaches the component, it gets no Start or
			// Update.
			T component = new T ();
			Attach (component);
			return component;
		}

		public bool CompareTag (string otherTag) => tag == otherTag;

		internal void Attach (Component component)
		{
			component.gameObject = this;
			components.Add (component);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T> () where T : class => gameObject.GetComponent<T> ();
		public bool CompareTag (string tag) => gameObject.CompareTag (tag);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			// This stub does not check that the object is active, unlike Unity, which refuses to
			// start a coroutine on an inactive object.
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			Engine.routines.Add (coroutine);
			Engine.Step (coroutine);
			return coroutine;
		}
	}

	public class Transform : Component, IEnumerable
	{
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		public Vector3 position {
			// Only positions add up here; parents' rotation and scale are ignored, unlike Unity's
			// transform.
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		// Setting the parent keeps the world position.
		public Transform parent {
			get => parentTransform;
			set {
				Vector3 worldPosition = position;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				parentTransform?.children.Add (this);
				position = worldPosition;
			}
		}

		/// <summary>
		/// This matches a direct child by exact name only, while Unity also accepts a slash path to
		/// a deeper child.
		/// </summary>
		public Transform Find (string childName) => children.FirstOrDefault (c => c.gameObject.name == childName);
		public IEnumerator GetEnumerator () => children.ToList ().GetEnumerator ();
	}

	#region Coroutines
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitFor;
		internal float resumeTime;
		internal int phase;
		internal bool isDone;
		internal List<Coroutine> waiting = new List<Coroutine> ();
	}
	#endregion

	public static class Time
	{
		public const float STEP = 0.02f;
		public static float deltaTime;
		public static float fixedDeltaTime = STEP;
		public static float timeScale = 1f;
		public static float time;
	}

	public enum KeyCode { None, Space, Tab, Escape, LeftArrow, RightArrow, UpArrow, DownArrow }

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode> ();
		internal static HashSet<KeyCode> down = new HashSet<KeyCode> ();
		public static bool GetKey (KeyCode key) => held.Contains (key);
		public static bool GetKeyDown (KeyCode key) => down.Contains (key);
	}

	public static class Application
	{
		public static bool isEditor => false;
		public static void LoadLevel (string name) => Engine.nextScene = name;
		/// <summary>
		/// This only sets a flag that the host loop reads, while Unity closes the player.
		/// </summary>
		public static void Quit () => Engine.hasQuit = true;
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		// Resources/NAME.json beside the game's assembly.
		public static Object Load (string path)
		{
			// Only NAME.json files are found here, always as a TextAsset, while Unity loads any
			// asset type built into Resources.
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path + ".json");
			return File.Exists (file) ? new TextAsset { name = path, text = File.ReadAllText (file) } : null;
		}
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, int> values = new Dictionary<string, int> ();
		private static string file;

		// The host keeps them across runs in a small file; without one they live as long as the process.
		public static void UseFile (string path)
		{
			file = path;
			values = File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1])) : new Dictionary<string, int> ();
		}

		public static int GetInt (string key) => values.TryGetValue (key, out int value) ? value : 0;

		public static void SetInt (string key, int value)
		{
			values [key] = value;
			if (file != null) {
				File.WriteAllLines (file, values.Select (p => p.Key + "=" + p.Value));
			}
		}

		public static void DeleteAll () => values.Clear ();
		public static IEnumerable<KeyValuePair<string, int>> All => values.OrderBy (p => p.Key);
	}

	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Coroutine> routines = new List<Coroutine> ();
		private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)> ();
		private static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo> ();
		private static float fixedTime;
		private static int phase;
		internal static string nextScene;
		public static bool hasQuit;

		// The host builds the named scene with plain constructors and fields, as Unity loads a scene file.
		public static Action<string> sceneBuilder;

		public static IEnumerable<GameObject> Objects => objects.Where (o => !o.destroyed);

		#region Host
		public static void Reset ()
		{
			Unload ();
			Time.time = 0f;
			Time.timeScale = 1f;
			Input.held.Clear ();
			Input.down.Clear ();
			hasQuit = false;
			nextScene = null;
		}

		public static void LoadScene (string name)
		{
			Unload ();
			sceneBuilder (name);
			foreach (GameObject gameObject in objects.ToArray ()) {
				Wake (gameObject);
			}
		}

		// A prefab is an asset, not part of the scene: it never wakes or runs, only its clones do.
		public static GameObject Prefab (GameObject root)
		{
			foreach (Transform child in root.transform.children) {
				Prefab (child.gameObject);
			}
			objects.Remove (root);
			return root;
		}

		public static void Press (KeyCode key)
		{
			Input.held.Add (key);
			Input.down.Add (key);
		}

		public static void Release (KeyCode key) => Input.held.Remove (key);

		public static void Frame ()
		{
			// deltaTime is always STEP times timeScale, 0.02 at normal speed, unlike Unity's
			// measured frame time. No LateUpdate is sent in a frame.
			Time.deltaTime = Time.STEP * Time.timeScale;
			Time.time += Time.deltaTime;

			foreach (MonoBehaviour behaviour in Running ().Where (b => !b.started).ToArray ()) {
				behaviour.started = true;
				Send (behaviour, "Start");
			}

			// Fixed steps: FixedUpdate, the bodies move, triggers, then the coroutines waiting on them.
			fixedTime += Time.deltaTime;
			while (Time.timeScale > 0f && fixedTime >= Time.fixedDeltaTime - 1e-5f) {
				fixedTime -= Time.fixedDeltaTime;
				SendAll ("FixedUpdate");
				foreach (Rigidbody2D body in Live<Rigidbody2D> ()) {
					body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
				}
				Triggers ();
				Resume (c => c.waitFor is WaitForFixedUpdate);
			}

			SendAll ("Update");
			Resume (c => c.waitFor == null || c.waitFor is WaitForSeconds && Time.time >= c.resumeTime - 1e-4f);
			foreach (Animator animator in Live<Animator> ().Where (a => a.enabled)) {
				animator.Advance (Time.deltaTime);
			}

			Input.down.Clear ();
			if (nextScene != null) {
				string name = nextScene;
				nextScene = null;
				LoadScene (name);
			}
		}
		#endregion

		#region Life cycle
		internal static IEnumerable<T> Live<T> () where T : Component
		{
			return objects.ToArray ().Where (o => !o.destroyed && o.activeInHierarchy).SelectMany (o => o.components.OfType<T> ().ToArray ());
		}

		private static IEnumerable<MonoBehaviour> Running () => Live<MonoBehaviour> ().Where (b => b.enabled && b.awoken);

		private static void SendAll (string message)
		{
			foreach (MonoBehaviour behaviour in Running ().Where (b => b.started).ToArray ()) {
				if (behaviour.enabled && behaviour.gameObject.activeInHierarchy) {
					Send (behaviour, message);
				}
			}
		}

		internal static void Wake (GameObject gameObject)
		{
			if (!gameObject.activeInHierarchy || gameObject.destroyed) {
				return;
			}
			foreach (Component component in gameObject.components.ToArray ()) {
				if (component is MonoBehaviour behaviour && !behaviour.awoken) {
					behaviour.awoken = true;
					Send (behaviour, "Awake");
				} else if (component is AudioSource source && source.playOnAwake && !source.isPlaying) {
					source.Play ();
				}
			}
			foreach (Transform child in gameObject.transform.children.ToArray ()) {
				Wake (child.gameObject);
			}
		}

		private static void Unload ()
		{
			foreach (GameObject gameObject in objects.ToArray ()) {
				foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour> ().Where (b => b.awoken)) {
					Send (behaviour, "OnDestroy");
				}
				gameObject.destroyed = true;
			}
			objects.Clear ();
			routines.Clear ();
			contacts.Clear ();
			fixedTime = 0f;
		}

		internal static GameObject Clone (GameObject source, Transform parent, Dictionary<Object, Object> clones)
		{
			GameObject clone = new GameObject (parent == null ? source.name + "(Clone)" : source.name) { tag = source.tag, layer = source.layer, active = source.active };
			clones [source] = clone;
			clones [source.transform] = clone.transform;
			clone.transform.localScale = source.transform.localScale;
			clone.transform.eulerAngles = source.transform.eulerAngles;
			clone.transform.parent = parent;
			clone.transform.localPosition = source.transform.localPosition;
			foreach (Component component in source.components.Where (c => !(c is Transform))) {
				// MemberwiseClone is shallow, so lists and arrays on a clone's components are the
				// original's objects. Unity's Instantiate gives each clone its own copies of
				// serialized ones.
				Component copy = (Component)component.Copy ();
				if (copy is MonoBehaviour behaviour) {
					behaviour.awoken = behaviour.started = false;
				}
				clone.Attach (copy);
				clones [component] = copy;
			}
			foreach (Transform child in source.transform.children) {
				Clone (child.gameObject, clone.transform, clones);
			}
			return clone;
		}

		internal static IEnumerable<FieldInfo> Fields (Type type)
		{
			for (; type != null && type != typeof (Object); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					yield return field;
				}
			}
		}

		// Messages are found by name, private and inherited ones too.
		internal static void Send (Component target, string message, params object[] arguments)
		{
			Type type = target.GetType ();
			if (!messages.TryGetValue ((type, message), out MethodInfo method)) {
				for (Type t = type; method == null && t != typeof (MonoBehaviour) && t != null; t = t.BaseType) {
					method = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault (m => m.Name == message);
				}
				messages [(type, message)] = method;
			}
			if (method != null) {
				object result = method.Invoke (target, method.GetParameters ().Length == 0 ? null : arguments);
				if (result is IEnumerator routine && target is MonoBehaviour behaviour) {
					behaviour.StartCoroutine (routine);
				}
			}
		}

		internal static void SendMessage (GameObject gameObject, string message, params object[] arguments)
		{
			foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour> ().ToArray ()) {
				Send (behaviour, message, arguments);
			}
		}
		#endregion

		#region Coroutines
		internal static void Step (Coroutine coroutine)
		{
			if (coroutine.isDone || !routines.Contains (coroutine)) {
				return;
			}
			if (!coroutine.routine.MoveNext ()) {
				coroutine.isDone = true;
				routines.Remove (coroutine);
				foreach (Coroutine waiting in coroutine.waiting.ToArray ()) {
					Step (waiting);
				}
				return;
			}
			coroutine.waitFor = coroutine.routine.Current;
			coroutine.phase = phase;
			if (coroutine.waitFor is WaitForSeconds wait) {
				coroutine.resumeTime = Time.time + wait.seconds;
			} else if (coroutine.waitFor is Coroutine other) {
				if (other.isDone) {
					Step (coroutine);
				} else {
					other.waiting.Add (coroutine);
				}
			}
		}

		private static void Resume (Func<Coroutine, bool> isReady)
		{
			int current = ++phase;
			foreach (Coroutine coroutine in routines.ToArray ()) {
				if (coroutine.phase < current && !(coroutine.waitFor is Coroutine) && isReady (coroutine) && coroutine.owner.gameObject.activeInHierarchy) {
					Step (coroutine);
				}
			}
		}
		#endregion

		#region Physics
		private static void Triggers ()
		{
			BoxCollider2D[] colliders = Live<BoxCollider2D> ().Where (c => c.enabled).ToArray ();
			HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)> ();
			for (int i = 0; i < colliders.Length; i++) {
				for (int j = i + 1; j < colliders.Length; j++) {
					Rigidbody2D a = colliders [i].attachedRigidbody, b = colliders [j].attachedRigidbody;
					// This stub has no isTrigger, so every overlapping pair with a body sends
					// OnTriggerEnter2D. Unity sends it only when one collider is a trigger and
					// sends collision messages otherwise.
					if ((a != null || b != null) && a != b && colliders [i].Overlaps (colliders [j])) {
						touching.Add ((colliders [i], colliders [j]));
					}
				}
			}
			foreach ((Collider2D a, Collider2D b) in touching.Where (p => !contacts.Contains (p)).ToArray ()) {
				SendMessage (a.gameObject, "OnTriggerEnter2D", b);
				SendMessage (b.gameObject, "OnTriggerEnter2D", a);
			}
			foreach ((Collider2D a, Collider2D b) in contacts.Where (p => !touching.Contains (p)).ToArray ()) {
				SendMessage (a.gameObject, "OnTriggerExit2D", b);
				SendMessage (b.gameObject, "OnTriggerExit2D", a);
			}
			contacts = touching;
		}
		#endregion
	}
}
