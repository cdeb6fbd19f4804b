// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts call, doing
// plainly what the scripts expect of them. Engine is the host's side: it runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed object compares equal to null and is false as a bool.
		public static bool operator == (Object a, Object b) {
			bool aNull = (object) a == null || a.destroyed, bNull = (object) b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object obj) { return obj != null; }
		public override bool Equals (object other) { return other is Object o && this == o; }
		public override int GetHashCode () { return base.GetHashCode (); }

		/// <summary>
		/// Destroys at once, unlike Unity, which waits until the current Update loop is over.
		/// OnDestroy runs here, and the object drops out of Find straight away.
		/// </summary>
		public static void Destroy (Object obj) {
			if (obj != null)
				obj.Remove ();
		}
		internal virtual void Remove () { destroyed = true; }

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			return (T) original.Copy (position, rotation);
		}
		internal virtual Object Copy (Vector3 position, Quaternion rotation) { return (Object) MemberwiseClone (); }
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		bool active = true;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return GetComponent<Transform> (); } }
		public bool activeSelf { get { return active; } }
		public void SetActive (bool value) { active = value; }

		public T AddComponent<T> () where T : Component, new () {
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}
		public T GetComponent<T> () where T : Component { return components.OfType<T> ().FirstOrDefault (); }

		public static GameObject Find (string name) { return Engine.objects.FirstOrDefault (o => o.active && o.name == name); }
		public static GameObject FindGameObjectWithTag (string tag) { return Engine.objects.FirstOrDefault (o => o.active && o.tag == tag); }

		/// <summary>
		/// A method that no behaviour has is skipped silently here. Unity, by its default option,
		/// logs an error when nothing receives the message.
		/// </summary>
		public void SendMessage (string methodName, object value) {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToArray ())
				Engine.Call (behaviour, methodName, value);
		}

		internal override void Remove () {
			base.Remove ();
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ())
				Engine.Call (behaviour, "OnDestroy");
			foreach (Component component in components)
				component.destroyed = true;
			Engine.objects.Remove (this);
		}
		/// <summary>
		/// Copies only the name with (Clone), the tag, the layer and the pose. Unity's Instantiate
		/// also copies every component and child, so a clone here has just a Transform.
		/// </summary>
		internal override Object Copy (Vector3 position, Quaternion rotation) {
			GameObject copy = new GameObject (name + "(Clone)") { tag = tag, layer = layer };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public class Component : Object {
		GameObject owner;
		// A destroyed component's members can no longer be read.
		public GameObject gameObject {
			get {
				if (destroyed)
					throw new MissingReferenceException ("The " + GetType ().Name + " has been destroyed.");
				return owner;
			}
			internal set { owner = value; }
		}
		public Transform transform { get { return gameObject.transform; } }

		internal override void Remove () {
			base.Remove ();
			owner.components.Remove (this);
		}
	}

	public class MissingReferenceException : Exception {
		public MissingReferenceException (string message) : base (message) { }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour {
		internal bool started;
		public void StartCoroutine (IEnumerator routine) { Engine.Run (this, routine); }
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent { get; private set; }
		public Vector3 forward { get { return rotation.facing; } }

		public void LookAt (Transform target) { LookAt (target.position); }
		public void LookAt (Vector3 point) { rotation = new Quaternion { facing = (point - position).normalized }; }
		public void SetParent (Transform parent) { this.parent = parent; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public float magnitude { get { return (float) Math.Sqrt (x * x + y * y + z * z); } }
		public Vector3 normalized { get { return magnitude > 0 ? this * (1 / magnitude) : this; } }

		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 way = target - current;
			return way.magnitude <= maxDistanceDelta ? target : current + way.normalized * maxDistanceDelta;
		}
		public override string ToString () { return string.Format ("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
	}

	// A plain stand-in for a rotation: the direction that it faces.
	public struct Quaternion {
		public Vector3 facing;
		public static readonly Quaternion identity = new Quaternion { facing = new Vector3 (0, 0, 1) };
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode { L }

	public static class Input {
		public static bool GetKey (KeyCode key) { return Engine.keysHeld.Contains (key); }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Holds only ints, kept in memory for the life of the process, whereas Unity writes
		/// PlayerPrefs to disk.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();
		public static bool HasKey (string key) { return ints.ContainsKey (key); }
		public static int GetInt (string key) { return ints.TryGetValue (key, out int value) ? value : 0; }
		public static void SetInt (string key, int value) { ints [key] = value; }
		public static void DeleteAll () { ints.Clear (); }
	}

	public static class AudioListener {
		public static bool pause;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		/// <summary>
		/// Prints the clip and the point where Unity would play the sound.
		/// </summary>
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) {
			Console.WriteLine ("sound: " + clip.name + " at " + position);
		}
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		public void SetBool (string name, bool value) { bools [name] = value; }
		public bool GetBool (string name) { return bools.TryGetValue (name, out bool value) && value; }
	}

	public class Collider : Component { }

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePositionZ = 4, FreezeRotation = 8 }

	public class Rigidbody : Component {
		public RigidbodyConstraints constraints;
		public float drag;
	}

	public class Camera : Behaviour {
		public static Camera main {
			get {
				GameObject tagged = GameObject.FindGameObjectWithTag ("MainCamera");
				return tagged == null ? null : tagged.GetComponent<Camera> ();
			}
		}
	}

	// Log lines go to the error stream, as Unity's go to its player log.
	public static class Debug {
		public static void Log (object message) { Console.Error.WriteLine (message); }
	}

	public static class Application {
		public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene ().buildIndex; } }
		public static void LoadLevel (int index) { SceneManagement.SceneManager.LoadScene (index); }
		public static void LoadLevel (string name) { SceneManagement.SceneManager.LoadScene (name); }
		/// <summary>
		/// Quit and OpenURL only print a line, where Unity ends the player and opens the link.
		/// </summary>
		public static void Quit () { Console.WriteLine ("quit"); }
		public static void OpenURL (string url) { Console.WriteLine ("open: " + url); }
	}

	// The host's side of the engine: the build's scene list, what builds a loaded scene, the keys held
	// down, and the player loop that runs one frame.
	public static class Engine {
		public static string[] scenesInBuild = new string [0];
		public static Action<string> buildScene;
		public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode> ();
		internal static readonly List<GameObject> objects = new List<GameObject> ();

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float resumeAt;
		}
		static readonly List<Routine> routines = new List<Routine> ();
		static float time;

		// Start once before a behaviour's first Update, Update on every active behaviour, then the
		// coroutines whose wait has run out. Waits and deltaTime are scaled by Time.timeScale.
		public static void Frame (float step) {
			Time.deltaTime = step * Time.timeScale;
			time += Time.deltaTime;
			foreach (MonoBehaviour behaviour in Running ().Where (b => !b.started)) {
				behaviour.started = true;
				Call (behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in Running ())
				if (!behaviour.destroyed && behaviour.gameObject.activeSelf)
					Call (behaviour, "Update");
			foreach (Routine routine in routines.ToArray ())
				if (time >= routine.resumeAt)
					Step (routine);
		}

		static MonoBehaviour[] Running () {
			return objects.Where (o => o.activeSelf).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToArray ();
		}

		internal static void Call (MonoBehaviour behaviour, string method, params object[] args) {
			MethodInfo info = behaviour.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info != null)
				info.Invoke (behaviour, BindingFlags.DoNotWrapExceptions, null, info.GetParameters ().Length == 0 ? null : args, null);
		}

		internal static void Run (MonoBehaviour owner, IEnumerator body) {
			Routine routine = new Routine { owner = owner, body = body };
			routines.Add (routine);
			Step (routine);
		}

		static void Step (Routine routine) {
			// A routine ends here only when its owner is destroyed. Unity also stops a behaviour's
			// coroutines when its game object is deactivated.
			if (routine.owner.destroyed || !routine.body.MoveNext ()) {
				routines.Remove (routine);
				return;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.resumeAt = time + (wait == null ? 0 : wait.seconds);
		}

		// Loading a scene ends the old scene's objects and coroutines; static fields stay.
		internal static void Clear () {
			foreach (GameObject o in objects.ToArray ())
				Object.Destroy (o);
			routines.Clear ();
		}
	}
}
