// Stand-in for the Unity engine, which hosts the game's scripts and is not rebuilt here: only the calls
// that the scripts make, plus Engine, a tiny frame loop that plays the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;
		public static implicit operator bool(Object o) => o != null && !o.destroyed;
		/// <summary>
		/// Only GameObjects can be copied here, so passing a component throws InvalidCastException;
		/// Unity instead clones that component's whole object and returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original) => ((GameObject)original).copy(null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var g = ((GameObject)original).copy(null);
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g;
		}
		public static void Destroy(Object obj, float t = 0) {
			if (obj != null) Engine.doomed.Add((obj, Time.time + t));
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> comps = new List<Component>();
		internal bool isPrefab;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; } = true;
		internal bool inScene => !destroyed && activeSelf && !isPrefab && (transform.parent == null || transform.parent.gameObject.inScene);
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}
		/// <summary>
		/// Only sets the flag here; Unity also calls OnEnable or OnDisable on the object's scripts.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public T AddComponent<T>() where T : Component, new() {
			// A script added here waits for the next Engine.Frame for its Awake, unlike Unity,
			// which calls Awake at once on an active object.
			var c = new T { gameObject = this };
			comps.Add(c);
			return c;
		}
		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
		public bool CompareTag(string tag) => this.tag == tag;
		public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.inScene && g.tag == tag);
		public static GameObject Find(string name) => all.FirstOrDefault(g => g.inScene && g.name == name);
		public void SendMessage(string methodName, object value = null) {
			// A method that no script has is skipped silently here; with its default options Unity
			// logs an error when nothing receives the message.
			foreach (var m in GetComponents<MonoBehaviour>()) Engine.call(m, methodName, value);
		}

		internal GameObject copy(Transform parent) {
			var g = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
			g.comps.Clear();
			foreach (var c in comps) {
				// A shallow copy: fields keep pointing at the original objects, whereas Unity
				// remaps references inside the copied hierarchy to the copies.
				var k = c.clone();
				k.gameObject = g;
				if (k is MonoBehaviour m) m.awoken = m.started = false;
				g.comps.Add(k);
			}
			g.transform = (Transform)g.comps[0];
			g.transform.p = parent;
			parent?.children.Add(g.transform);
			foreach (var t in transform.children) t.gameObject.copy(g.transform);
			return g;
		}
		internal void kill() {
			destroyed = true;
			all.Remove(this);
			foreach (var c in comps) c.destroyed = true;
			transform.parent = null;
			foreach (var t in transform.children.ToList()) t.gameObject.kill();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Animation animation => GetComponent<Animation>();
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		internal virtual Component clone() => (Component)MemberwiseClone();
	}

	public class Transform : Component {
		internal Transform p;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation;
		public Transform parent {
			get => p;
			set {
				Vector3 w = position;
				Quaternion r = rotation;
				p?.children.Remove(this);
				p = value;
				value?.children.Add(this);
				position = w;
				rotation = r;
			}
		}
		// Plain: a parent adds its position and its Euler angles, with no scale or turn of the offset.
		public Vector3 position {
			get => p == null ? localPosition : p.position + localPosition;
			set => localPosition = p == null ? value : value - p.position;
		}
		public Quaternion rotation {
			get => p == null ? localRotation : Quaternion.Euler(p.rotation.eulerAngles + localRotation.eulerAngles);
			set => localRotation = p == null ? value : Quaternion.Euler(value.eulerAngles - p.rotation.eulerAngles);
		}
		public Vector3 forward => TransformDirection(Vector3.forward);
		public Transform GetChild(int index) => children[index];
		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 point) {
			Vector3 d = point - position;
			double deg = 180 / Math.PI;
			rotation = Quaternion.Euler(new Vector3((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * deg), (float)(Math.Atan2(d.x, d.z) * deg), 0));
		}
		public void Rotate(float x, float y, float z) => localRotation = Quaternion.Euler(localRotation.eulerAngles + new Vector3(x, y, z));
		// Turns about z, then x, then y, as the engine's Euler angles do.
		public Vector3 TransformDirection(Vector3 v) {
			Vector3 e = rotation.eulerAngles * (float)(Math.PI / 180);
			float c = (float)Math.Cos(e.z), s = (float)Math.Sin(e.z);
			v = new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
			c = (float)Math.Cos(e.x); s = (float)Math.Sin(e.x);
			v = new Vector3(v.x, v.y * c - v.z * s, v.y * s + v.z * c);
			c = (float)Math.Cos(e.y); s = (float)Math.Sin(e.y);
			return new Vector3(v.x * c + v.z * s, v.y, v.z * c - v.x * s);
		}
		internal override Component clone() {
			var t = (Transform)base.clone();
			t.children = new List<Transform>();
			return t;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && gameObject.inScene;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		// Runs the coroutine to its first yield at once; the frame loop resumes it.
		public void StartCoroutine(IEnumerator routine) => Engine.step(this, routine);
		public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(r => r.e == routine);
	}

	// The frame loop: the engine's part of running a scene.
	public static class Engine {
		internal static List<(MonoBehaviour owner, IEnumerator e, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
		internal static List<(Object obj, float at)> doomed = new List<(Object, float)>();

		// Takes an object out of the scene as a prefab, registered for Resources.Load when a path is given.
		public static GameObject Prefab(GameObject g, string path = null) {
			g.isPrefab = true;
			if (path != null) Resources.prefabs[path] = g;
			return g;
		}

		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			var scripts = GameObject.all.Where(g => g.inScene).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
			foreach (var m in scripts)
				if (!m.awoken) { m.awoken = true; call(m, "Awake"); }
			foreach (var m in scripts)
				if (!m.started && m.isActiveAndEnabled) { m.started = true; call(m, "Start"); }
			foreach (var m in scripts)
				if (m.started && m.isActiveAndEnabled) call(m, "Update");
			foreach (var r in routines.ToList())
				if (r.at <= Time.time && routines.Remove(r) && r.owner) step(r.owner, r.e);
			foreach (var d in doomed.ToList())
				if (d.at <= Time.time && doomed.Remove(d)) (d.obj as GameObject)?.kill();
		}

		public static void Clear() {
			GameObject.all.Clear();
			routines.Clear();
			doomed.Clear();
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			PlayerPrefs.ints.Clear();
			Resources.prefabs.Clear();
		}

		internal static void step(MonoBehaviour owner, IEnumerator e) {
			if (e.MoveNext()) routines.Add((owner, e, Time.time + ((e.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		// The scripts' lifecycle and message methods are private, so they are found by name.
		internal static void call(MonoBehaviour m, string name, object arg = null) {
			MethodInfo f = m.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			f?.Invoke(m, f.GetParameters().Length == 0 ? null : new[] { arg });
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static float Distance(Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}
		public override string ToString() => $"({x}, {y}, {z})";
	}

	// Kept as Euler angles in degrees.
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
	}

	public struct Color32 {
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
		/// <summary>
		/// Draws nothing here; Unity draws the ray in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}

	public static class PlayerPrefs {
		internal static Dictionary<string, int> ints = new Dictionary<string, int>();
		/// <summary>
		/// Values live only in memory and vanish with Engine.Clear; Unity keeps PlayerPrefs on disk
		/// between runs.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => ints[key] = value;
	}

	public static class Resources {
		internal static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		/// <summary>
		/// Only prefabs registered through Engine.Prefab are found here; Unity loads assets from
		/// Resources folders.
		/// </summary>
		public static Object Load(string path) => prefabs.TryGetValue(path, out Object o) ? o : null;
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public static class Physics {
		// Each active Collider is a sphere of its radius about its object; the nearest one on the ray is hit.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) {
			hit = new RaycastHit();
			Vector3 d = ray.direction * (1 / Vector3.Distance(ray.direction, Vector3.zero));
			foreach (var g in GameObject.all.Where(g => g.inScene)) {
				var c = g.GetComponent<Collider>();
				Vector3 o = g.transform.position - ray.origin;
				float t = o.x * d.x + o.y * d.y + o.z * d.z;
				if (c != null && t >= 0 && t <= distance && Vector3.Distance(ray.origin + d * t, g.transform.position) <= c.radius) {
					distance = t;
					hit.transform = g.transform;
				}
			}
			return hit.transform != null;
		}
	}

	public class Collider : Component {
		public float radius = 1;
	}

	public class WheelCollider : Collider { }

	public class Rigidbody : Component {
		public bool isKinematic;
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;
	}

	public class Animation : Behaviour {
		/// <summary>
		/// Starts true without any clip, and only Stop changes it; Unity reports whether an
		/// animation is actually playing.
		/// </summary>
		public bool isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		// Stands in for the sound device: logs the clip's name.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Debug.Log("Sound: " + clip.name);
	}
}
