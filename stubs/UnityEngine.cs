// Stand-in for the Unity 4 engine (UnityEngine), which can't be had here: the members that the game's
// scripts call, and the frame loop (Engine) that the host, Player, drives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {
	public class Object {
		public string name;

		// Clones the original's object with its components and children into the scene, then wakes it
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			int n = Engine.scene.Count;
			// The original must be a component, and the clone's Transform always comes back, while
			// Unity also takes a GameObject and returns a clone of the original's own type.
			Transform t = ((Component)original).gameObject.Clone().transform;
			t.position = position;
			t.rotation = rotation;
			Engine.Wake(n);
			return t;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public bool activeSelf = true;

		// A new object is in the scene; the host takes prefabs out of it
		public GameObject(string name) {
			this.name = name;
			Engine.scene.Add(this);
			AddComponent<Transform>();
		}
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { activeSelf = value; }
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() { return GetComponents<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		/// <summary>
		/// A name no behaviour has is silently dropped, while Unity by default logs an error when a
		/// message finds no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
				b.Call(methodName, value);
		}
		internal GameObject Clone() {
			GameObject go = new GameObject(name) { activeSelf = activeSelf };
			go.components = components.Select(c => c.Copy(go)).ToList();
			go.transform.children = new List<Transform>();
			foreach (Transform child in transform.children)
				child.gameObject.Clone().transform.parent = go.transform;
			return go;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		internal Component Copy(GameObject go) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = go;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		public static void print(object message) { Debug.Log(message); }
		// Calls the named method, private ones too, as the engine's messages do
		internal void Call(string method, object value = null) {
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		private Transform p;
		public Transform parent {
			get { return p; }
			// position is always the world position and children don't follow their parent, unlike
			// Unity, where a child moves with its parent; setting parent here changes only the
			// child lists.
			set { p?.children.Remove(this); p = value; p?.children.Add(this); }
		}
		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
		public Transform GetChild(int index) { return children[index]; }
	}

	// Orthographic: orthographicSize is half the screen's height in world units
	public class Camera : Behaviour {
		public float orthographicSize = 5;
		/// <summary>
		/// The first active camera in the scene counts as main, while Unity picks the first enabled
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Engine.scene.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }
		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x * 2 / Screen.width - 1) * HalfWidth, c.y + (p.y * 2 / Screen.height - 1) * orthographicSize, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / HalfWidth + 1) * Screen.width / 2, ((p.y - c.y) / orthographicSize + 1) * Screen.height / 2, p.z - c.z);
		}
	}

	public class GUIText : Behaviour {
		public string text = "";
		public int fontSize;
		public TextAlignment alignment;
	}

	// transform.position in viewport units, pixelInset in pixels from there
	public class GUITexture : Behaviour {
		public Texture2D texture;
		public Rect pixelInset;
		public Rect GetScreenRect() {
			return new Rect(transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
		public bool HitTest(Vector3 screenPosition) {
			Rect r = GetScreenRect();
			return screenPosition.x >= r.x && screenPosition.x < r.x + r.width && screenPosition.y >= r.y && screenPosition.y < r.y + r.height;
		}
	}

	public class Texture2D : Object { }
	public enum TextAlignment { Left, Center, Right }

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class Material { public Color color; }
	public class Renderer : Behaviour { public Material material = new Material(); }
	public class LineRenderer : Renderer { }

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1;
	}

	// Overlaps as a circle of this radius
	public class Collider2D : Behaviour { public float radius; }
	public class PolygonCollider2D : Collider2D { }

	// The stand-in's base of what plays: sounds and particles
	public class Playable : Behaviour {
		public bool playOnAwake;
		internal bool playing;
		internal float started;
		public virtual bool isPlaying { get { return playing; } }
		public void Play() { playing = true; started = Time.time; }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
	}
	public class AudioSource : Playable {
		public AudioClip clip;
		public bool loop;
		// A sound that doesn't loop ends with its clip
		public override bool isPlaying { get { return playing && (loop || Time.time < started + clip.length); } }
	}
	public class AudioClip : Object { public float length; }
	public class ParticleSystem : Playable { }

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		Quaternion(N.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }
		N.Quaternion Q { get { return new N.Quaternion(x, y, z, w); } }
		public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }
		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			return new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(new N.Vector3(axis.x, axis.y, axis.z)), angle * Mathf.PI / 180));
		}
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return new Quaternion(N.Quaternion.Slerp(a.Q, b.Q, Math.Clamp(t, 0, 1))); }
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), q.Q);
			return new Vector3(r.X, r.Y, r.Z);
		}
	}

	public static class Mathf {
		public const float PI = MathF.PI;
		public static float Atan2(float y, float x) { return MathF.Atan2(y, x); }
	}

	public static class Screen {
		/// <summary>
		/// A fixed 1080 by 1920 screen, unlike Unity, which gives the device's size.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public static class Time {
		public static float time { get; internal set; }
		/// <summary>
		/// Every frame lasts 1/60 second, unlike Unity, which measures the last frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 60; } }
	}

	public enum TouchPhase { Began, Stationary }
	public enum KeyCode { Escape }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		internal static Touch[] touches = new Touch[0];
		internal static bool back;
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		// Escape is Android's back key
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && back; }
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Engine.pending = name; }
		public static void Quit() {
			Engine.Send("OnApplicationQuit");
			Engine.quit = true;
		}
		/// <summary>
		/// Prints the address instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("Opening " + url); }
	}

	// Kept in a file of "key=value" lines, so that a second start remembers them
	public static class PlayerPrefs {
		internal static string path;
		internal static Dictionary<string, int> prefs;
		static Dictionary<string, int> Prefs {
			get {
				if (prefs == null)
					prefs = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
				return prefs;
			}
		}
		public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out int v) ? v : defaultValue; }
		/// <summary>
		/// Writes the file at each SetInt, while Unity saves PlayerPrefs on Save or when the app
		/// quits.
		/// </summary>
		public static void SetInt(string key, int value) {
			Prefs[key] = value;
			File.WriteAllLines(path, Prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Random {
		internal static System.Random rng;
		// The maximum is left out
		public static int Range(int min, int max) { return rng.Next(min, max); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class GUI {
		public static bool enabled = true;
	}

	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
	}

	// Hands on to the active platform
	public static class Social {
		public static ISocialPlatform Active;
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}

	// The frame loop, which the host drives; the host builds each scene's objects in build
	public static class Engine {
		public static List<GameObject> scene = new List<GameObject>();
		public static Action<string> build;
		public static bool quit;
		internal static string pending;
		static int frame;
		static List<(int, Action)> later = new List<(int, Action)>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		// A new start: PlayerPrefs from that file, a fixed random sequence, nothing signed in
		public static void Reset(string prefsPath) {
			PlayerPrefs.path = prefsPath;
			PlayerPrefs.prefs = null;
			// A fixed seed, so every start draws the same numbers, unlike Unity, which seeds its
			// Random differently each run.
			Random.rng = new System.Random(0);
			Time.time = 0;
			frame = 0;
			later.Clear();
			quit = false;
			pending = null;
			Social.Active = null;
			GUI.enabled = true;
		}

		public static void Load(string level) {
			scene.Clear();
			touching.Clear();
			Application.loadedLevelName = level;
			build(level);
			Wake(0);
		}

		// Awake on the behaviours of the active objects from index n of the scene on
		internal static void Wake(int n) {
			foreach (GameObject g in scene.Skip(n).Where(g => g.activeInHierarchy).ToList()) {
				foreach (Playable p in g.GetComponents<Playable>().Where(p => p.playOnAwake))
					p.Play();
				foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
					b.Call("Awake");
			}
		}

		// Runs the action that many frames from now, at the frame's start
		internal static void Later(int frames, Action action) { later.Add((frame + frames, action)); }

		public static void Frame(bool back, params Touch[] touches) {
			frame++;
			Time.time += Time.deltaTime;
			Input.touches = touches;
			Input.back = back;
			foreach ((int, Action) l in later.Where(l => l.Item1 <= frame).ToList()) {
				later.Remove(l);
				l.Item2();
			}
			Send("Start");
			// Update runs before the bodies move and touch, while Unity steps physics and sends
			// trigger messages before Update.
			Send("Update");
			Step();
			Send("LateUpdate");
			if (pending != null) {
				string level = pending;
				pending = null;
				Load(level);
			}
		}

		// Start goes once to each new behaviour, the others only to started ones
		internal static void Send(string message) {
			foreach (MonoBehaviour b in scene.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList())
				if (b.enabled && b.gameObject.activeInHierarchy && b.started == (message != "Start")) {
					b.started = true;
					b.Call(message);
				}
		}

		// Moves the bodies, then sends OnTriggerEnter2D to both objects of each new overlap
		static void Step() {
			float dt = Time.deltaTime;
			List<GameObject> live = scene.Where(g => g.activeInHierarchy).ToList();
			List<Collider2D> colliders = live.SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			foreach (Rigidbody2D body in live.Select(g => g.GetComponent<Rigidbody2D>()).Where(r => r != null)) {
				if (body.gravityScale > 0)
					body.velocity.y -= 9.81f * body.gravityScale * dt;
				body.transform.position += (Vector3)body.velocity * dt;
				foreach (Collider2D a in body.GetComponents<Collider2D>().Where(c => c.enabled))
					foreach (Collider2D b in colliders.Where(c => c.gameObject != body.gameObject)) {
						Vector3 d = a.transform.position - b.transform.position;
						if (d.x * d.x + d.y * d.y < (a.radius + b.radius) * (a.radius + b.radius) && now.Add((a, b)) && !touching.Contains((a, b))) {
							// Every collider overlaps as a circle, a polygon too, and every
							// overlap is reported as a trigger, while Unity sends OnTriggerEnter2D
							// only when one collider of the pair is a trigger.
							a.gameObject.SendMessage("OnTriggerEnter2D", b);
							b.gameObject.SendMessage("OnTriggerEnter2D", a);
						}
					}
			}
			touching = now;
		}
	}
}
