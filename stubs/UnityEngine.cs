// A plain stand-in for the Unity engine: the types and members that src/ calls, and a few for the
// host that builds the scenes and plays them frame by frame (Engine.Step).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StbImageWriteSharp;

namespace UnityEngine.UI { }

namespace UnityEngine {
	public static class Engine {
		internal const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		public static readonly List<GameObject> objects = new();
		static readonly List<(MonoBehaviour owner, float at, string method, IEnumerator routine)> pending = new();

		internal static object Call(object target, string name, object arg = null) {
			for (Type t = target.GetType(); t != null; t = t.BaseType) {
				MethodInfo m = t.GetMethod(name, Declared);
				if (m != null) return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
			}
			return null;
		}

		internal static void Schedule(MonoBehaviour owner, float at, string method, IEnumerator routine) {
			if (method != null) pending.Add((owner, at, method, null));
			else if (routine.MoveNext()) pending.Add((owner, at + ((routine.Current as WaitForSeconds)?.seconds ?? 0f), null, routine));
		}

		public static void Step(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			GameObject[] scene = objects.ToArray();
			foreach (MonoBehaviour b in Behaviours(scene))
				if (!b.started) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in Behaviours(scene)) Call(b, "Update");
			foreach (var p in pending.ToArray())
				if (p.owner == null || p.at <= Time.time) {
					pending.Remove(p);
					if (p.owner == null) continue;
					if (p.method != null) Call(p.owner, p.method);
					else Schedule(p.owner, Time.time, null, p.routine);
				}
			foreach (GameObject o in objects.ToArray()) {
				Rigidbody2D body = o.GetComponent<Rigidbody2D>();
				if (o.activeSelf && body != null && !body.isKinematic) o.transform.position += (Vector3)body.velocity * deltaTime;
			}
			Input.pressed.Clear();
		}

		static IEnumerable<MonoBehaviour> Behaviours(GameObject[] scene) {
			foreach (GameObject o in scene)
				foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
					if (o.activeSelf && b != null) yield return b;
		}
	}

	public class Object {
		internal bool destroyed;

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b) => (a is null || a.destroyed) && (b is null || b.destroyed) || ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// The copy keeps the original's name, is active even when the original is not, and gets
		/// none of its children. Unity instead appends "(Clone)" to the name, leaves a clone of an
		/// inactive object inactive and copies the whole hierarchy.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = new GameObject(original.name) { tag = original.tag };
			var map = new Dictionary<object, object> { [original] = copy, [original.transform] = copy.transform };
			foreach (Component c in original.components.Skip(1)) {
				Component k = (Component)c.MemberwiseClone();
				if (k is MonoBehaviour b) b.awoken = b.started = false;
				copy.components.Add(k);
				map[c] = k;
			}
			foreach (Component k in copy.components.Skip(1))
				for (Type t = k.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Engine.Declared))
						if (f.GetValue(k) is Object v && map.TryGetValue(v, out object n)) f.SetValue(k, n);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (MonoBehaviour b in copy.components.OfType<MonoBehaviour>().ToArray()) b.Wake();
			return copy;
		}

		/// <summary>
		/// Destroys the object and everything under it at once, unlike Unity, which waits until the
		/// end of the frame; it also accepts only a GameObject.
		/// </summary>
		public static void Destroy(GameObject obj) {
			if (obj == null) return;
			foreach (GameObject o in Engine.objects.ToArray())
				for (Transform t = o.transform; !(t is null); t = t.parent)
					if (ReferenceEquals(t, obj.transform)) {
						o.destroyed = true;
						o.components.ForEach(c => c.destroyed = true);
						Engine.objects.Remove(o);
					}
		}
	}

	public class GameObject : Object {
		public string name;
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal readonly List<Component> components = new();

		public GameObject(string name) {
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];

		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			if (activeSelf && c is MonoBehaviour b) b.Wake();
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value) {
			if (activeSelf == value) return;
			activeSelf = value;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				if (value) b.Wake(); else Engine.Call(b, "OnDisable");
		}

		/// <summary>
		/// A method that no behaviour has is skipped silently, where Unity by default logs an
		/// error.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(b, methodName, value);
		}

		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

		/// <summary>
		/// An undefined tag gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		internal void Wake() {
			if (!awoken) { awoken = true; Engine.Call(this, "Awake"); }
			Engine.Call(this, "OnEnable");
		}

		public void Invoke(string methodName, float time) { Engine.Schedule(this, Time.time + time, methodName, null); }

		public void StartCoroutine(string methodName) { Engine.Schedule(this, Time.time, null, (IEnumerator)Engine.Call(this, methodName)); }
	}

	public class Transform : Component {
		Transform _parent;
		public Vector3 localPosition { get; set; }
		public Quaternion rotation { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

		/// <summary>
		/// Only the parent's position is added; its rotation and scale are ignored, unlike in
		/// Unity.
		/// </summary>
		public Vector3 position {
			get { return _parent is null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent is null ? value : value - _parent.position; }
		}
		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}
		public Transform parent {
			get { return _parent; }
			set { Vector3 p = position; _parent = value; position = p; }
		}
	}

	public class Camera : Component {
		/// <summary>
		/// Takes the first camera on an active object whatever its tag, unlike Unity, which looks
		/// for the camera tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
	}

	public class Renderer : Component {
		public Material sharedMaterial = new Material();
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	/// <summary>
	/// Here only velocity moves a body: there is no gravity or collision, unlike Unity.
	/// </summary>
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public bool isKinematic;
	}

	public class Animator : Component {
		public List<string> triggers;
		public Dictionary<string, bool> bools;
		public void SetTrigger(string name) { (triggers ??= new List<string>()).Add(name); }
		public void SetBool(string name, bool value) { (bools ??= new Dictionary<string, bool>())[name] = value; }
	}

	public class Material : Object {
		readonly Dictionary<string, Vector2> offsets = new();
		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
		public Vector2 GetTextureOffset(string name) => offsets.GetValueOrDefault(name);
	}

	public class Texture2D : Object {
		public int width, height;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}

		// A blank texture: nothing here draws into it.
		public byte[] EncodeToPNG() {
			var stream = new System.IO.MemoryStream();
			new ImageWriter().WritePng(new byte[width * height * 4], width, height, ColorComponents.RedGreenBlueAlpha, stream);
			return stream.ToArray();
		}
	}

	public class Sprite : Object {
		public Rect rect;
		/// <summary>
		/// Keeps only the rect; the texture and pivot are dropped, unlike Unity.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect };
	}

	public class Collision2D {
		public GameObject gameObject;
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float m = d.magnitude;
			return m <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / m);
		}
	}

	// Keeps Euler angles in degrees: nothing here rotates anything.
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion identity => default(Quaternion);
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public static float Atan(float f) => (float)Math.Atan(f);
		public static float Repeat(float t, float length) => t - (float)Math.Floor(t / length) * length;
	}

	public static class Random {
		static readonly System.Random random = new();
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
		public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
	}

	public static class Time {
		public static float deltaTime, time;
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static readonly HashSet<KeyCode> pressed = new();
		public static void Press(KeyCode key) { pressed.Add(key); }
		public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
	}

	public static class Application {
		public static Action<string> sceneBuilder;
		public static string loadedLevelName;
		public static bool quitRequested;

		public static void LoadLevel(string name) {
			Engine.objects.ToList().ForEach(Object.Destroy);
			loadedLevelName = name;
			sceneBuilder?.Invoke(name);
		}

		/// <summary>
		/// Only raises a flag for the host to read; unlike Unity, nothing closes.
		/// </summary>
		public static void Quit() { quitRequested = true; }
	}

	public static class Physics2D {
		/// <summary>
		/// Does nothing here, unlike Unity, which stops collisions between the two layers.
		/// </summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { }
	}

	public static class LayerMask {
		// There are no layers here: every name is unknown, as Unity answers for an undefined one.
		public static int NameToLayer(string layerName) => -1;
	}
}
