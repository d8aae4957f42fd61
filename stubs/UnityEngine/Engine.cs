// Stand-in for the Unity engine: objects, components, behaviours and the frame loop, only as far as
// the game's scripts and the example call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Only null is false here, whereas Unity's check is also false for a destroyed object.
		/// </summary>
		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null);
		}

		/// <summary>
		/// Only the object's own components are copied, shallowly, whereas Unity also copies the
		/// child hierarchy.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Transform parent = null) {
			GameObject copy = new GameObject(original.name);
			foreach (Component c in original.components) {
				if (c is Transform) continue;
				Component k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				if (k is Behaviour b) b.on = b.started = false;
				copy.components.Add(k);
			}
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.SetParent(parent, false);
			return copy;
		}

		public static Object FindObjectOfType(Type type) {
			foreach (Component c in Engine.All<Component>()) {
				if (c.gameObject.activeInHierarchy && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object {
			return (T)FindObjectOfType(typeof(T));
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			SceneManager.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Only the flag changes. Unity calls OnEnable at once, while this stub sends it at the
		/// next frame.
		/// </summary>
		public void SetActive(bool value) {
			active = value;
		}

		/// <summary>
		/// Unity calls Awake and OnEnable inside AddComponent. This stub never sends Awake and
		/// sends OnEnable only at the next frame.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T t) return t;
			}
			return default(T);
		}

		public T GetComponentInChildren<T>() {
			T found = GetComponent<T>();
			foreach (Transform child in transform.children) {
				if (found == null) found = child.gameObject.GetComponentInChildren<T>();
			}
			return found;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
		internal bool on, started;
		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) {
			Engine.Resume(new Engine.Routine { owner = this, steps = routine });
		}

		public void Invoke(string methodName, float time) {
			Engine.routines.Add(new Engine.Routine { owner = this, method = methodName, due = Time.time + time, frame = Engine.frame });
		}

		public static void print(object message) {
			Console.WriteLine(message);
		}

		// Messages are found by name, private or not, as Unity does.
		internal void Send(string message, params object[] args) {
			MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke(this, args);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	// The frame loop that the host runs: one call is one frame of 0.02 s scaled time.
	public static class Engine {
		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public string method;
			public float due;
			public int frame;
		}

		internal static List<Routine> routines = new List<Routine>();
		internal static int frame;
		internal static bool inFrame;
		internal static string sceneToLoad;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>
		/// Each frame sends FixedUpdate exactly once before Update, whereas Unity may run it zero
		/// or several times in a frame.
		/// </summary>
		public static void Frame() {
			inFrame = true;
			frame++;
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> all = All<MonoBehaviour>();
			foreach (MonoBehaviour b in all) {
				if (b.isActiveAndEnabled && !b.on) b.Send("OnEnable");
				b.on = b.isActiveAndEnabled;
			}
			List<MonoBehaviour> live = all.FindAll(b => b.on);
			foreach (MonoBehaviour b in live) {
				if (!b.started) {
					b.started = true;
					b.Send("Start");
				}
			}
			if (Time.timeScale > 0) {
				foreach (MonoBehaviour b in live) {
					if (b.isActiveAndEnabled) b.Send("FixedUpdate");
				}
				Triggers();
			}
			foreach (MonoBehaviour b in live) {
				if (b.isActiveAndEnabled) b.Send("Update");
			}
			foreach (Routine r in routines.ToArray()) {
				if (r.frame < frame && Time.time >= r.due - 0.001f) Resume(r);
			}
			Input.down.Clear();
			inFrame = false;
			if (sceneToLoad != null) {
				string scene = sceneToLoad;
				sceneToLoad = null;
				SceneManager.Load(scene);
			}
		}

		internal static void Resume(Routine r) {
			routines.Remove(r);
			if (r.method != null) {
				r.owner.Send(r.method);
			} else if (r.steps.MoveNext()) {
				r.due = r.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : Time.time;
				r.frame = frame;
				routines.Add(r);
			}
		}

		// A collider that starts to overlap a trigger sends OnTriggerEnter to the trigger's behaviours.
		static void Triggers() {
			List<Collider> colliders = All<Collider>().FindAll(c => c.gameObject.activeInHierarchy);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (Collider t in colliders) {
				if (!t.isTrigger) continue;
				foreach (Collider other in colliders) {
					if (ReferenceEquals(other, t) || (other.transform.position - t.transform.position).magnitude >= other.radius + t.radius) continue;
					now.Add((t, other));
					if (touching.Contains((t, other))) continue;
					foreach (MonoBehaviour b in t.gameObject.components.FindAll(c => c is MonoBehaviour)) b.Send("OnTriggerEnter", other);
				}
			}
			touching = now;
		}

		internal static void Clear() {
			routines.Clear();
			touching.Clear();
		}

		internal static List<T> All<T>() {
			List<T> found = new List<T>();
			foreach (GameObject g in SceneManager.objects.ToArray()) {
				foreach (Component c in g.components) {
					if (c is T t) found.Add(t);
				}
			}
			return found;
		}
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1, fixedDeltaTime = 0.02f;
	}

	// The host sets what is held and what was pressed this frame.
	public static class Input {
		public static Dictionary<string, float> held = new Dictionary<string, float>();
		public static HashSet<string> down = new HashSet<string>();

		public static float GetAxis(string axisName) {
			float value;
			held.TryGetValue(axisName, out value);
			return value;
		}

		public static float GetAxisRaw(string axisName) {
			return GetAxis(axisName);
		}

		public static bool GetButton(string buttonName) {
			return GetAxis(buttonName) != 0;
		}

		public static bool GetButtonDown(string buttonName) {
			return down.Contains(buttonName);
		}
	}

	public static class Random {
		static System.Random generator = new System.Random();

		public static float Range(float minInclusive, float maxExclusive) {
			return minInclusive + (float)generator.NextDouble() * (maxExclusive - minInclusive);
		}
	}

	public static class Cursor {
		public static bool visible = true;
		public static CursorLockMode lockState;
	}

	public enum CursorLockMode { None, Locked }

	public static class Application {
		public static bool isPlaying = true;

		public static void Quit() {
			Console.WriteLine("quit");
			isPlaying = false;
		}
	}

	public static class Debug {
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) {
		}
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) {
		}
	}

	public class RequireComponentAttribute : Attribute {
		public RequireComponentAttribute(Type requiredComponent) {
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		// The host registers a builder for each scene, standing in for the scene files.
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static List<GameObject> objects = new List<GameObject>();
		static Scene active;

		public static Scene GetActiveScene() {
			return active;
		}

		public static void LoadScene(string sceneName) {
			if (!scenes.ContainsKey(sceneName)) {
				Console.WriteLine("scene " + sceneName + " can't be loaded");
			} else if (Engine.inFrame) {
				Engine.sceneToLoad = sceneName;
			} else {
				Load(sceneName);
			}
		}

		internal static void Load(string sceneName) {
			objects.Clear();
			Engine.Clear();
			active.name = sceneName;
			scenes[sceneName]();
			Console.WriteLine("scene " + sceneName);
		}
	}
}
