// Stand-in for the Unity engine, with the frame loop and a text GUI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using N = System.Numerics;

namespace UnityEngine {
	public class Object {
		internal static List<GameObject> all = new(), doomed = new();

		internal static List<T> Live<T>() => all.Where(g => !g.transform.root.gameObject.prefab).SelectMany(g => g.components.OfType<T>()).ToList();
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static Object[] FindObjectsOfType(Type type) => Live<Component>().Where(type.IsInstanceOfType).ToArray();
		/// <summary>
		/// Only GameObjects can be destroyed here, because passing a component throws an invalid
		/// cast. Unity instead removes just that component.
		/// </summary>
		public static void Destroy(Object obj) => doomed.Add((GameObject)obj);
		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
		/// <summary>
		/// Components are copied shallowly by MemberwiseClone, so reference fields such as arrays
		/// stay shared with the original. Unity instead clones them through serialization.
		/// </summary>
		public static Object Instantiate(Object original) => Copy((GameObject)original, null);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Transform t = Copy((GameObject)original, null).transform;
			(t.position, t.rotation) = (position, rotation);
			return t.gameObject;
		}

		static GameObject Copy(GameObject original, Transform parent) {
			var copy = new GameObject(original.name) { tag = original.tag };
			foreach (var c in original.components.Skip(1)) copy.Add((Component)c.MemberwiseClone());
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			foreach (var t in original.transform.children) Copy(t.gameObject, copy.transform);
			return copy;
		}

		internal static void Remove(GameObject g) {
			if (!all.Remove(g)) return;
			g.transform.children.ForEach(t => Remove(t.gameObject));
			g.SendMessage("OnDestroy");
		}
	}

	public class GameObject : Object {
		public string name, tag;
		public bool prefab;
		internal bool kept;
		internal List<Component> components = new();

		public GameObject(string name) {
			this.name = name;
			all.Add(this);
			Add(new Transform());
		}

		public Transform transform => (Transform)components[0];
		public Rigidbody rigidbody => transform.GetComponent<Rigidbody>();
		public GUIText guiText => transform.GetComponent<GUIText>();
		public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

		Component Add(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (!components.Any(r.type.IsInstanceOfType)) Add(r.type);
			}
			return Add((Component)Activator.CreateInstance(type));
		}

		internal Component Add(Component c) {
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		/// <summary>
		/// A message that no component answers is ignored silently. Unity's SendMessage, with its
		/// default option, logs an error when there is no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value = null) => components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Call(methodName, value));
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Animation animation => GetComponent<Animation>();
		public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();
	}

	public class MonoBehaviour : Component {
		public bool enabled = true;
		internal bool started;

		internal void Call(string name, object value = null) {
			MethodInfo m = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				// A method that returns IEnumerator runs to its end at once, so its yields wait no
				// frames; in Unity, Start can be a coroutine that spreads over frames. Exceptions
				// thrown here are logged and swallowed.
				if (m?.Invoke(this, m.GetParameters().Length > 0 ? new[] { value } : null) is IEnumerator e) while (e.MoveNext()) { }
			}
			catch (Exception x) {
				Debug.Log(x.InnerException ?? x);
			}
		}
	}

	public class RequireComponent(Type requiredComponent) : Attribute {
		internal Type type = requiredComponent;
	}

	public class ExecuteInEditMode : Attribute { }

	public class Transform : Component {
		internal List<Transform> children = new();
		Transform up;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Transform root => up == null ? this : up.root;
		public int GetChildCount() => children.Count;

		public Transform parent {
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				up?.children.Remove(this);
				up = value;
				up?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get => up == null ? localPosition : up.position + up.rotation * localPosition;
			set => localPosition = up == null ? value : up.rotation.Inverse() * (value - up.position);
		}

		public Quaternion rotation {
			get => up == null ? localRotation : up.rotation * localRotation;
			set => localRotation = up == null ? value : up.rotation.Inverse() * value;
		}

		public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * N.Quaternion.CreateFromAxisAngle(axis.normalized, angle * MathF.PI / 180);
		public void LookAt(Vector3 worldPosition) => rotation = N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(default, position - worldPosition, Vector3.up));
	}

	public static class Application {
		public static Dictionary<string, Action> scenes = new();
		public static string loadedLevelName;
		public static bool isWebPlayer, quit;
		static string next;

		public static void LoadLevel(string name) => next = name;
		public static void Quit() => quit = true;

		public static void Frame() {
			Send("FixedUpdate");
			Physics.Step();
			Send("Update");
			Object.Live<Animation>().ForEach(a => a.Step());
			Send("LateUpdate");
			GUI.drawn.Clear();
			Send("OnGUI");
			Object.Live<GUIText>().ForEach(t => GUI.drawn.Add("text " + t.text + " at " + t.transform.position));
			Object.doomed.ToList().ForEach(Object.Remove);
			Object.doomed.Clear();
			Time.frame++;
			Input.axes.Clear();
			Input.held.Clear();
			GUI.clicked = null;
			GUI.slid = null;
			if (next == null) return;
			(loadedLevelName, next) = (next, null);
			Object.all.Where(g => !g.kept && g.transform.root == g.transform).ToList().ForEach(Object.Remove);
			scenes[loadedLevelName]();
			Object.Live<MonoBehaviour>().ForEach(b => b.Call("OnLevelWasLoaded"));
		}

		static void Send(string name) {
			foreach (var b in Object.Live<MonoBehaviour>().Where(b => b.enabled)) {
				if (!b.started) b.Call("Start");
				b.started = true;
				b.Call(name);
			}
		}
	}

	public static class Time {
		/// <summary>
		/// Every frame lasts a fixed 0.02 s, and FixedUpdate and Update each run once per frame. In
		/// Unity, deltaTime varies and fixed steps are decoupled from frames.
		/// </summary>
		public const float deltaTime = 0.02f;
		internal static int frame;
		public static float time => frame * deltaTime;
		public static float fixedTime => time;
	}

	public static class Input {
		public static Dictionary<string, float> axes = new();
		public static HashSet<object> held = new();
		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
		public static bool GetMouseButton(int button) => held.Contains(button);
		public static bool GetKeyDown(KeyCode key) => held.Contains(key);
	}

	public enum KeyCode { Escape }

	public static class Screen {
		public static int width = 1024, height = 768;
		public static bool lockCursor, showCursor = true;
	}

	public static class Debug {
		public static bool isDebugBuild = true;
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class PlayerPrefs {
		public static Dictionary<string, float> prefs;
		static Dictionary<string, float> Prefs => prefs ??= File.Exists("prefs.txt") ? JsonSerializer.Deserialize<Dictionary<string, float>>(File.ReadAllText("prefs.txt")) : new();

		public static float GetFloat(string key) => Prefs.GetValueOrDefault(key);
		public static int GetInt(string key) => (int)GetFloat(key);
		public static void SetFloat(string key, float value) => Prefs[key] = value;
		public static void SetInt(string key, int value) => SetFloat(key, value);
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static void DeleteKey(string key) => Prefs.Remove(key);
		public static void Save() => File.WriteAllText("prefs.txt", JsonSerializer.Serialize(Prefs));
	}

	public class GUIStyle {
		public string name;
	}

	public class GUISkin { }

	public class Texture { }

	public class GUILayoutOption { }

	public class GUIText : Component {
		public string text;
	}

	public static class GUI {
		public static List<string> drawn = new();
		public static string clicked;
		public static float? slid;
		public static Matrix4x4 matrix;
		public static GUISkin skin;
		public static void Label(Rect position, string text, GUIStyle style) => GUILayout.Label(text, style);
		public static bool Button(Rect position, string text) => GUILayout.Button(text);
		public static void DrawTexture(Rect position, Texture image) => drawn.Add("texture");
	}

	public static class GUILayout {
		public static void Label(string text, GUIStyle style = null) => GUI.drawn.Add("label " + text + (style == null ? "" : " [" + style.name + "]"));

		public static bool Button(string text, params GUILayoutOption[] options) {
			GUI.drawn.Add("button " + text);
			// This returns true for any button whose label equals the clicked text. Unity instead
			// checks the mouse against the button's rectangle, and the stub ignores the Rect
			// arguments throughout.
			return text == GUI.clicked;
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue) {
			// Every slider drawn this frame takes the slid value, whereas in Unity a slider
			// follows a mouse drag.
			value = Mathf.Clamp(GUI.slid ?? value, leftValue, rightValue);
			GUI.drawn.Add("slider " + value);
			return value;
		}

		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void FlexibleSpace() { }
		public static GUILayoutOption Width(float width) => new();
		public static GUILayoutOption ExpandWidth(bool expand) => new();
		public static GUILayoutOption ExpandHeight(bool expand) => new();
	}

	public struct Vector3(float x, float y, float z = 0) {
		public float x = x, y = y, z = z;
		public static implicit operator N.Vector3(Vector3 v) => new(v.x, v.y, v.z);
		public static implicit operator Vector3(N.Vector3 v) => new(v.X, v.Y, v.Z);
		public static Vector3 zero => default;
		public static Vector3 up => new(0, 1);
		public float magnitude => ((N.Vector3)this).Length();
		public Vector3 normalized => N.Vector3.Normalize(this);
		public static float Dot(Vector3 a, Vector3 b) => N.Vector3.Dot(a, b);
		public static Vector3 Cross(Vector3 a, Vector3 b) => N.Vector3.Cross(a, b);
		public static Vector3 operator +(Vector3 a, Vector3 b) => N.Vector3.Add(a, b);
		public static Vector3 operator -(Vector3 a, Vector3 b) => N.Vector3.Subtract(a, b);
		public static Vector3 operator *(Vector3 a, float d) => N.Vector3.Multiply(a, d);
		public override string ToString() => ((N.Vector3)this).ToString("F2");
	}

	public record struct Quaternion(N.Quaternion q) {
		public static implicit operator Quaternion(N.Quaternion q) => new(q);
		public static Quaternion identity => N.Quaternion.Identity;
		public static Quaternion operator *(Quaternion a, Quaternion b) => a.q * b.q;
		public static Vector3 operator *(Quaternion a, Vector3 v) => N.Vector3.Transform(v, a.q);
		internal Quaternion Inverse() => N.Quaternion.Inverse(q);

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection) {
			N.Vector3 a = fromDirection.normalized, b = toDirection.normalized;
			return N.Quaternion.Normalize(new N.Quaternion(N.Vector3.Cross(a, b), 1 + N.Vector3.Dot(a, b)));
		}
	}

	public record struct Matrix4x4(Vector3 pos, Quaternion q, Vector3 s) {
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new(pos, q, s);
	}

	public record struct Rect(float x, float y, float width, float height);

	public static class Mathf {
		public static float Pow(float f, float p) => MathF.Pow(f, p);
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
	}

	public static class Random {
		static System.Random random = new();
		public static float Range(float min, float max) => min + random.NextSingle() * (max - min);
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public class Collision { }

	public class BoxCollider : Component {
		public Vector3 center, size = new Vector3(1, 1, 1);
		internal N.Vector3 min => transform.position + center - size * 0.5f;
		internal N.Vector3 max => transform.position + center + size * 0.5f;
	}

	public class Rigidbody : Component {
		public bool useGravity = true, isKinematic;
		internal Vector3 velocity;
	}

	public record struct Ray(Vector3 origin, Vector3 direction);

	public record struct RaycastHit(BoxCollider collider, Vector3 point, Vector3 normal, float distance);

	public static class Physics {
		static HashSet<object> touching = new();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			hitInfo = new(null, default, default, float.MaxValue);
			foreach (var c in Object.Live<BoxCollider>()) {
				N.Vector3 o = ray.origin, d = ray.direction, a = (c.min - o) / d, b = (c.max - o) / d, n = N.Vector3.Min(a, b), f = N.Vector3.Max(a, b);
				float near = Math.Max(n.X, Math.Max(n.Y, n.Z)), far = Math.Min(f.X, Math.Min(f.Y, f.Z));
				if (near < 0 || near > far || near >= hitInfo.distance) continue;
				var face = new N.Vector3(n.X == near ? 1 : 0, n.Y == near ? 1 : 0, n.Z == near ? 1 : 0);
				hitInfo = new(c, o + d * near, N.Vector3.Normalize(-face * d), near);
			}
			return hitInfo.collider != null;
		}

		internal static void Step() {
			foreach (var r in Object.Live<Rigidbody>().Where(r => r.useGravity && !r.isKinematic)) {
				// Gravity is fixed at -9.81 on y and bodies get no collision response, unlike in
				// Unity. OnCollisionEnter goes to both objects of any newly overlapping pair of
				// boxes, with or without a Rigidbody.
				r.velocity += new Vector3(0, -9.81f) * Time.deltaTime;
				r.transform.position += r.velocity * Time.deltaTime;
			}
			HashSet<object> now = new();
			List<BoxCollider> boxes = Object.Live<BoxCollider>();
			foreach (var a in boxes) foreach (var b in boxes) {
				N.Vector3 e = N.Vector3.Min(a.max, b.max) - N.Vector3.Max(a.min, b.min);
				if (a != b && e.X > 0 && e.Y > 0 && e.Z > 0 && now.Add((a, b)) && !touching.Contains((a, b))) a.gameObject.SendMessage("OnCollisionEnter", new Collision());
			}
			touching = now;
		}
	}

	public class Camera : Component {
		static float focal => Screen.height / 2 / MathF.Tan(MathF.PI / 6);
		public static Camera main => Object.Live<Camera>().FirstOrDefault();
		public Ray ScreenPointToRay(Vector3 position) => new(transform.position, (transform.rotation * new Vector3(position.x - Screen.width / 2, position.y - Screen.height / 2, focal)).normalized);

		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 p = transform.rotation.Inverse() * (position - transform.position);
			return new(p.x / p.z * focal / Screen.width + 0.5f, p.y / p.z * focal / Screen.height + 0.5f, p.z);
		}
	}

	public class AnimationEvent {
		public string functionName;
		public float time;
	}

	public class AnimationClip {
		public string name;
		public float length;
		public AnimationEvent[] events;
	}

	public class AnimationState {
		public float speed = 1;
		internal float time;
		internal bool enabled;
		internal AnimationClip clip;
	}

	public class Animation : Component {
		Dictionary<string, AnimationState> states = new();
		public AnimationState this[string name] => states[name];
		public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState { clip = clip };

		public void Play(string animation) {
			AnimationState s = states[animation];
			s.time = s.enabled ? s.time : 0;
			s.enabled = true;
		}

		public void Stop() => states.Values.ToList().ForEach(s => s.enabled = false);

		internal void Step() {
			foreach (var s in states.Values.Where(s => s.enabled).ToList()) {
				float from = s.time;
				s.time += Time.deltaTime * s.speed;
				foreach (var e in s.clip.events.Where(e => from <= e.time && e.time < s.time)) gameObject.SendMessage(e.functionName);
				s.enabled = s.time < s.clip.length;
			}
		}
	}
}
