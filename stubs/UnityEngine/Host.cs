// The host's part of the Unity stand-in: what the Unity player does and no script calls. It
// registers scenes and assets, sets the screen, platform, prefs file, pointer and keys, loads a
// scene, steps one frame (Start, Update, coroutines, LateUpdate, OnGUI) and dumps the scene as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static string pendingLevel;
		internal static bool quit;
		internal static int frame;
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

		// True once a script has called Application.Quit.
		public static bool QuitRequested { get { return quit; } }
		public static string SceneName { get; private set; }

		// Empties the engine: no scene, assets, prefs, input or GUI state.
		public static void Reset() {
			objects.Clear();
			behaviours.Clear();
			assets.Clear();
			scenes.Clear();
			pendingLevel = null;
			quit = false;
			frame = 0;
			SceneName = null;
			PlayerPrefs.Open(null);
			Input.pointer = Input.lastPointer = Vector3.zero;
			Input.pressed = Input.wasPressed = false;
			Input.keys.Clear();
			Input.lastKeys.Clear();
			GUI.skin = null;
			GUI.drawn.Clear();
			GUI.Release();
		}

		public static void Scene(string name, Action build) { scenes[name] = build; }
		public static void Asset(string path, Object asset) { assets[path] = asset; }

		// An object outside the scene, registered under that Resources path, for Instantiate.
		public static GameObject Prefab(string path) {
			var prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1), false);
			Asset(path, prefab);
			return prefab;
		}

		public static void SetScreen(int width, int height, float dpi) {
			Screen.width = width;
			Screen.height = height;
			Screen.dpi = dpi;
		}

		public static void SetPlatform(RuntimePlatform platform) { Application.platform = platform; }

		// Reads the saved prefs from that file; PlayerPrefs.Save writes them back to it.
		public static void SetPrefsFile(string path) { PlayerPrefs.Open(path); }

		// The pointer in screen pixels from the bottom-left, pressed or not.
		public static void SetPointer(float x, float y, bool pressed) {
			Input.pointer = new Vector3(x, y, 0);
			Input.pressed = pressed;
		}

		public static void SetKeys(params KeyCode[] held) {
			Input.keys = new HashSet<KeyCode>(held);
		}

		// Destroys every root object not kept by DontDestroyOnLoad, then builds the scene.
		public static void LoadScene(string name) {
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null && !go.kept) {
					Object.Destroy(go);
				}
			}
			SceneName = name;
			scenes[name]();
		}

		internal static void Awaken(Component component) {
			var behaviour = component as MonoBehaviour;
			if (behaviour != null) {
				behaviours.Add(behaviour);
				Call(behaviour, "Awake");
			}
		}

		public static void Step() {
			// Start before the first Update, also for behaviours made by another's Start.
			for (bool again = true; again; ) {
				again = false;
				foreach (MonoBehaviour behaviour in Live()) {
					if (!behaviour.started && Alive(behaviour)) {
						behaviour.started = true;
						Call(behaviour, "Start");
						again = true;
					}
				}
			}
			Each(behaviour => Call(behaviour, "Update"));
			Each(behaviour => behaviour.ResumeCoroutines());
			Each(behaviour => Call(behaviour, "LateUpdate"));
			OnGUI();
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
			Input.lastPointer = Input.pointer;
			Input.wasPressed = Input.pressed;
			Input.lastKeys = new HashSet<KeyCode>(Input.keys);
			if (!Input.pressed) {
				GUI.Release();
			}
			frame++;
		}

		static List<MonoBehaviour> Live() {
			behaviours.RemoveAll(behaviour => behaviour.destroyed || behaviour.gameObject.destroyed);
			return behaviours.FindAll(Alive);
		}

		static bool Alive(MonoBehaviour behaviour) {
			return behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
		}

		static void Each(Action<MonoBehaviour> step) {
			foreach (MonoBehaviour behaviour in Live()) {
				if (behaviour.started && Alive(behaviour)) {
					step(behaviour);
				}
			}
		}

		// One OnGUI call a behaviour, in ascending order of the GUI.depth each set last time.
		static void OnGUI() {
			GUI.drawn.Clear();
			var e = new Event { type = EventType.Repaint };
			if (Input.pressed && !Input.wasPressed) {
				e.type = EventType.MouseDown;
			} else if (!Input.pressed && Input.wasPressed) {
				e.type = EventType.MouseUp;
			} else if (Input.pressed && Input.pointer != Input.lastPointer) {
				e.type = EventType.MouseDrag;
			}
			Event.current = e;
			var pointer = new Vector2(Input.pointer.x, Screen.height - Input.pointer.y);
			foreach (MonoBehaviour behaviour in Live().Where(b => b.started && Method(b.GetType(), "OnGUI") != null).OrderBy(b => b.guiDepth).ToList()) {
				if (Alive(behaviour)) {
					GUI.Begin(behaviour, pointer);
					Call(behaviour, "OnGUI");
					behaviour.guiDepth = GUI.depth;
				}
			}
		}

		internal static MethodInfo Method(Type type, string name) {
			var key = Tuple.Create(type, name);
			MethodInfo method;
			if (!methods.TryGetValue(key, out method)) {
				method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[key] = method;
			}
			return method;
		}

		static void Call(MonoBehaviour behaviour, string name) {
			MethodInfo method = Method(behaviour.GetType(), name);
			if (method != null) {
				Invoke(behaviour, method);
			}
		}

		// An exception in a script reaches the caller as itself, not wrapped.
		internal static object Invoke(object target, MethodInfo method, params object[] args) {
			try {
				return method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		// The scene as a tree, then the GUI controls drawn in the last frame.
		public static string Dump() {
			var text = new StringBuilder();
			text.AppendLine("frame " + frame + ", scene " + SceneName);
			foreach (GameObject go in objects) {
				if (go.transform.parent == null) {
					DumpObject(text, go, "");
				}
			}
			text.AppendLine("GUI:");
			foreach (string control in GUI.drawn) {
				text.AppendLine("  " + control);
			}
			return text.ToString();
		}

		static void DumpObject(StringBuilder text, GameObject go, string indent) {
			var parts = new List<string>();
			foreach (Component component in go.components.Skip(1)) {
				string part = component.GetType().Name;
				var source = component as AudioSource;
				if (source != null) {
					part += " " + AudioSource.ClipName(source.clip) + (source.isPlaying ? " playing" : "");
				}
				var line = component as LineRenderer;
				if (line != null) {
					part += " " + line.points.Count + " points";
				}
				var behaviour = component as Behaviour;
				var collider = component as Collider;
				if (behaviour != null && !behaviour.enabled || collider != null && !collider.enabled || line != null && !line.enabled) {
					part += " (disabled)";
				}
				parts.Add(part);
			}
			text.AppendLine(indent + go.name + (go.activeSelf ? "" : " (inactive)") + " " + go.transform.position + " [" + string.Join(", ", parts) + "]");
			foreach (Transform child in go.transform.children) {
				DumpObject(text, child.gameObject, indent + "  ");
			}
		}
	}
}
