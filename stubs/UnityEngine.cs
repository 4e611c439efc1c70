// Stand-in for the Unity engine (UnityEngine): only what the game's scripts call, kept plain,
// and the Host calls with which a host program builds scenes and runs frames on simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static bool operator == (Object a, Object b)
		{
			bool aNull = (object) a == null || a.destroyed;
			bool bNull = (object) b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object other)
		{
			return other is Object o && this == o;
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		/** Destroys a GameObject with its children, or a component, at once */
		public static void Destroy (Object obj)
		{
			// Unlike Unity, which delays destruction until after the current Update loop, the stub
			// marks objects destroyed right away.
			if (obj is GameObject gameObject) {
				gameObject.destroy ();
			} else if (obj is Component component) {
				component.destroyed = true;
				component.gameObject.components.Remove (component);
			}
		}

		/** Keeps a root GameObject when another scene is loaded */
		public static void DontDestroyOnLoad (Object obj)
		{
			((GameObject) obj).keptOnLoad = true;
		}

		/** Copies a GameObject with its components and children into the scene */
		public static GameObject Instantiate (GameObject original)
		{
			GameObject copy = original.copy (original.name + "(Clone)");
			Host.roots.Add (copy);
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool keptOnLoad;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }

		public GameObject (string name = "GameObject")
		{
			this.name = name;
			// Every object gets a RectTransform, where a new Unity GameObject gets a plain
			// Transform.
			transform = new RectTransform ();
			transform.gameObject = this;
			components.Add (transform);
			Host.roots.Add (this);
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			// Awake runs even on an inactive object, where Unity holds it until the object is
			// activated.
			if (component is MonoBehaviour behaviour) {
				Host.awake (behaviour);
			}
			return component;
		}

		public T GetComponent<T> () where T : class
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		/** Looks at this object first, then at its children, depth first */
		public T GetComponentInChildren<T> () where T : class
		{
			// Inactive children are searched too, while Unity's default returns only components on
			// active objects.
			T found = GetComponent<T> ();
			foreach (Transform child in transform) {
				found = found ?? child.gameObject.GetComponentInChildren<T> ();
			}
			return found;
		}

		/** Finds an active object by name */
		public static GameObject Find (string name)
		{
			return Host.activeObjects ().FirstOrDefault (o => o.name == name);
		}

		internal void destroy ()
		{
			destroyed = true;
			foreach (Component component in components) {
				component.destroyed = true;
			}
			foreach (Transform child in transform.children.ToList ()) {
				child.gameObject.destroy ();
			}
			if (transform.parent != null) {
				transform.parent.children.Remove (transform);
			}
			Host.roots.Remove (this);
		}

		internal GameObject copy (string copyName)
		{
			GameObject copy = new GameObject (copyName);
			Host.roots.Remove (copy);
			copy.activeSelf = activeSelf;
			((RectTransform) transform).copyTo ((RectTransform) copy.transform);
			foreach (Component component in components.Skip (1)) {
				// Copies get no Awake call, unlike Unity's Instantiate.
				copy.components.Add (component.copyFor (copy));
			}
			foreach (Transform child in transform) {
				child.gameObject.copy (child.name).transform.SetParent (copy.transform, false);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public new string name {
			get { return gameObject.name; }
		}

		public T GetComponent<T> () where T : class
		{
			return gameObject.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> () where T : class
		{
			return gameObject.GetComponentInChildren<T> ();
		}

		internal virtual Component copyFor (GameObject owner)
		{
			Component copy = (Component) MemberwiseClone ();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			Host.coroutines.Add (coroutine);
			coroutine.step ();
			return coroutine;
		}

		internal void call (string method, params object[] arguments)
		{
			MethodInfo info = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info != null) {
				info.Invoke (this, arguments);
			}
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;

		internal void step ()
		{
			if (!routine.MoveNext ()) {
				Host.coroutines.Remove (this);
			} else if (routine.Current is WaitForSeconds wait) {
				resumeAt = Host.time + wait.seconds;
			} else {
				resumeAt = Host.time + Host.frameTime;
			}
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 eulerAngles;

		public Transform parent { get; private set; }

		public int childCount {
			get { return children.Count; }
		}

		public Vector3 position {
			// Positions just add up the parents' local positions; Unity also applies their
			// rotation and scale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void SetParent (Transform newParent, bool worldPositionStays = true)
		{
			Vector3 keep = position;
			if (parent != null) {
				parent.children.Remove (this);
			}
			Host.roots.Remove (gameObject);
			parent = newParent;
			parent.children.Add (this);
			if (worldPositionStays) {
				position = keep;
			}
		}

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public Transform FindChild (string childName)
		{
			return children.FirstOrDefault (c => c.name == childName);
		}

		/** Turns by the given angles, which add up modulo 360 */
		public void Rotate (float x, float y, float z)
		{
			// The remainder keeps the sign, so turning from 0 by -90 gives -90 where Unity's
			// eulerAngles would report 270.
			eulerAngles = new Vector3 ((eulerAngles.x + x) % 360, (eulerAngles.y + y) % 360, (eulerAngles.z + z) % 360);
		}

		public IEnumerator GetEnumerator ()
		{
			return children.ToList ().GetEnumerator ();
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		/// <summary>
		/// Plain fields here; in Unity they are tied to sizeDelta and the anchored position.
		/// </summary>
		public Vector2 offsetMin;
		public Vector2 offsetMax;

		public Rect rect {
			// A rectangle centred on the pivot with sizeDelta as its size; Unity derives rect from
			// anchors and pivot as well.
			get { return new Rect (-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
		}

		internal void copyTo (RectTransform copy)
		{
			copy.localPosition = localPosition;
			copy.eulerAngles = eulerAngles;
			copy.sizeDelta = sizeDelta;
			copy.offsetMin = offsetMin;
			copy.offsetMax = offsetMax;
		}
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public override string ToString ()
		{
			// Prints as 700x700, where Unity's Vector2 prints the two values in parentheses.
			return x + "x" + y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public override string ToString ()
		{
			// Leaves out z, which Unity's Vector3 prints too.
			return "(" + x + ", " + y + ")";
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white {
			get { return new Color (1, 1, 1); }
		}

		public override string ToString ()
		{
			// A hex RGB string without alpha, where Unity prints RGBA values.
			return "#" + ((int) (r * 255)).ToString ("X2") + ((int) (g * 255)).ToString ("X2") + ((int) (b * 255)).ToString ("X2");
		}
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32 (byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color (Color32 c)
		{
			return new Color (c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;

		public RectOffset (int left = 0, int right = 0, int top = 0, int bottom = 0)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}
	}

	public static class Mathf
	{
		public static int CeilToInt (float f)
		{
			return (int) Math.Ceiling (f);
		}
	}

	public static class Random
	{
		internal static System.Random generator = new System.Random ();

		/** A whole number from min up to, but not including, max */
		public static int Range (int min, int max)
		{
			return max <= min ? min : generator.Next (min, max);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Writable here; in Unity, Screen.width and height are read-only.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
		public static bool autorotateToPortrait = true;
		public static bool autorotateToPortraitUpsideDown = true;
		public static bool autorotateToLandscapeLeft = true;
		public static bool autorotateToLandscapeRight = true;
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		public static bool GetKeyDown (KeyCode key)
		{
			return Host.keyDown == key;
		}
	}

	/** Kept in a small file of key=value lines, so that a second start is a later launch */
	public static class PlayerPrefs
	{
		internal static string path = "playerprefs.txt";
		internal static Dictionary<string, string> values;

		private static Dictionary<string, string> all ()
		{
			if (values == null) {
				values = File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('=', 2)).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();
			}
			return values;
		}

		private static void set (string key, string value)
		{
			all () [key] = value;
			// Rewrites the whole file on every set, where Unity saves preferences on
			// PlayerPrefs.Save or on quitting.
			File.WriteAllLines (path, values.Select (p => p.Key + "=" + p.Value));
		}

		public static bool HasKey (string key)
		{
			return all ().ContainsKey (key);
		}

		public static int GetInt (string key)
		{
			return HasKey (key) && int.TryParse (values [key], out int value) ? value : 0;
		}

		public static float GetFloat (string key)
		{
			return HasKey (key) && float.TryParse (values [key], System.Globalization.CultureInfo.InvariantCulture, out float value) ? value : 0;
		}

		public static void SetInt (string key, int value)
		{
			set (key, value.ToString ());
		}

		public static void SetFloat (string key, float value)
		{
			set (key, value.ToString (System.Globalization.CultureInfo.InvariantCulture));
		}
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object> ();

		public static Object Load (string path)
		{
			return assets.TryGetValue (path, out Object asset) ? asset : null;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			// A null message throws here, where Unity logs it as Null.
			Host.log.Add (message.ToString ());
			Console.WriteLine (message);
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play ()
		{
			// Plays nothing; only the clip's name is logged.
			Debug.Log ("Sound: " + clip.name);
		}
	}

	public class SerializeField : Attribute
	{
	}

	public class ExecuteInEditMode : Attribute
	{
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu (string menuName, int order = 0)
		{
		}
	}

	/// <summary>
	/// The host's part that Unity has no equal for: scenes and resources, frames on simulated
	/// time, keys, pausing, clicks and a reset for tests.
	/// </summary>
	public static class Host
	{
		public const float frameTime = 0.05f;
		internal static float time;
		public static List<string> log = new List<string> ();
		internal static List<GameObject> roots = new List<GameObject> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		internal static KeyCode? keyDown;
		internal static List<MonoBehaviour> waking;

		/** Empties the world, keeps the preferences in the given file and seeds Random */
		public static void reset (string prefsPath, int seed)
		{
			Random.generator = new System.Random (seed);
			foreach (GameObject o in roots.ToList ()) {
				o.destroy ();
			}
			coroutines.Clear ();
			scenes.Clear ();
			Resources.assets.Clear ();
			log.Clear ();
			PlayerPrefs.path = prefsPath;
			PlayerPrefs.values = null;
			SceneManager.activeScene = null;
			SceneManager.pendingScene = null;
			Screen.width = 720;
			Screen.height = 1280;
			Screen.autorotateToPortrait = Screen.autorotateToPortraitUpsideDown = Screen.autorotateToLandscapeLeft = Screen.autorotateToLandscapeRight = true;
		}

		/** Names the method that builds a scene, for SceneManager.LoadScene */
		public static void registerScene (string name, Action build)
		{
			scenes [name] = build;
		}

		/** Makes an object a resource: kept out of the scene, loaded with Resources.Load */
		public static void registerResource (string path, GameObject asset)
		{
			roots.Remove (asset);
			Resources.assets [path] = asset;
		}

		public static IEnumerable<GameObject> rootObjects ()
		{
			return roots.ToList ();
		}

		internal static IEnumerable<GameObject> activeObjects ()
		{
			return roots.ToList ().SelectMany (tree).Where (o => o.activeInHierarchy);
		}

		private static IEnumerable<GameObject> tree (GameObject o)
		{
			return new [] { o }.Concat (o.transform.children.SelectMany (c => tree (c.gameObject)));
		}

		private static List<T> activeComponents<T> ()
		{
			return activeObjects ().SelectMany (o => o.components.ToList ()).OfType<T> ().ToList ();
		}

		internal static void awake (MonoBehaviour behaviour)
		{
			if (waking != null) {
				waking.Add (behaviour);
			} else {
				behaviour.call ("Awake");
			}
		}

		/** Runs frames for the given simulated seconds */
		public static void runFrames (float seconds)
		{
			for (float end = time + seconds; time < end - frameTime / 2;) {
				runFrame ();
			}
		}

		private static void runFrame ()
		{
			foreach (MonoBehaviour behaviour in activeComponents<MonoBehaviour> ().Where (b => !b.started && b.enabled && !b.destroyed)) {
				behaviour.started = true;
				behaviour.call ("Start");
			}
			foreach (MonoBehaviour behaviour in activeComponents<MonoBehaviour> ().Where (b => b.started && b.enabled && !b.destroyed)) {
				behaviour.call ("Update");
			}
			foreach (Coroutine coroutine in coroutines.ToList ()) {
				if (coroutine.owner == null) {
					coroutines.Remove (coroutine);
				} else if (coroutine.owner.gameObject.activeInHierarchy && coroutine.resumeAt <= time + frameTime / 2) {
					coroutine.step ();
				}
			}
			keyDown = null;
			if (SceneManager.pendingScene != null) {
				loadScene ();
			}
			foreach (GridLayoutGroup layout in activeComponents<GridLayoutGroup> ()) {
				layout.CalculateLayoutInputHorizontal ();
				foreach (RectTransform child in layout.transform) {
					child.sizeDelta = layout.cellSize;
				}
			}
			time += frameTime;
		}

		private static void loadScene ()
		{
			string name = SceneManager.pendingScene;
			SceneManager.pendingScene = null;
			foreach (GameObject o in roots.Where (o => !o.keptOnLoad).ToList ()) {
				o.destroy ();
			}
			SceneManager.activeScene = name;
			waking = new List<MonoBehaviour> ();
			scenes [name] ();
			List<MonoBehaviour> woken = waking;
			waking = null;
			foreach (MonoBehaviour behaviour in woken) {
				behaviour.call ("Awake");
			}
		}

		/** Holds a key down for the next frame */
		public static void pressKey (KeyCode key)
		{
			keyDown = key;
		}

		/** Tells every behaviour that the application pauses or resumes */
		public static void pause (bool paused)
		{
			foreach (MonoBehaviour behaviour in activeComponents<MonoBehaviour> ()) {
				behaviour.call ("OnApplicationPause", paused);
			}
		}

		/** Clicks a button; only an active, enabled and interactable one responds */
		public static bool click (Button button)
		{
			if (!responds (button)) {
				return false;
			}
			button.onClick.Invoke ();
			return true;
		}

		public static bool responds (Button button)
		{
			return button != null && button.gameObject.activeInHierarchy && button.enabled && button.interactable;
		}
	}
}
