// Stand-in for Unity's engine services (UnityEngine): time, input, screen, application,
// PlayerPrefs, logging and Resources, as far as the game's scripts call them.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		// A fixed step: every frame lasts 1/30 s.
		public static float deltaTime { get { return 1f / 30f; } }
	}

	public enum KeyCode { F, G, H, T, W, A, S, D, UpArrow, DownArrow, LeftArrow, RightArrow, Escape }

	// The pointer and keys the host sets; Down and Up compare them with the last frame's.
	public static class Input
	{
		internal static Vector3 pointer, lastPointer;
		internal static bool pressed, wasPressed;
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return pointer; } }
		/// <summary>
		/// Only button 0 can ever read as held in this stub, so buttons 1 and 2 always give false;
		/// Unity reports all three mouse buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && pressed; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressed && !wasPressed; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !pressed && wasPressed; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }

		/// <summary>
		/// The axis jumps straight to -1, 0 or 1, and opposite keys cancel to 0; Unity's default
		/// keyboard axes ease toward the value over several frames.
		/// </summary>
		public static float GetAxis(string axisName) {
			if (axisName == "Horizontal") {
				return Axis(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A);
			}
			if (axisName == "Vertical") {
				return Axis(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S);
			}
			throw new ArgumentException("Input Axis " + axisName + " is not setup");
		}

		static float Axis(KeyCode plus, KeyCode plus2, KeyCode minus, KeyCode minus2) {
			return (GetKey(plus) || GetKey(plus2) ? 1 : 0) - (GetKey(minus) || GetKey(minus2) ? 1 : 0);
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
		public static float dpi { get; internal set; }
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public enum SystemLanguage { English, Japanese }

	public static class Application
	{
		public static RuntimePlatform platform { get; internal set; }

		// Japanese where LANG starts with "ja".
		public static SystemLanguage systemLanguage {
			get {
				string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
				return lang.StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
			}
		}

		public static string streamingAssetsPath {
			get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
		}

		// The scene changes at the end of the frame.
		public static void LoadLevel(string name) { Host.pendingLevel = name; }

		/// <summary>
		/// Only prints the URL, where Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		public static void Quit() {
			Console.WriteLine("Application.Quit");
			Host.quit = true;
		}
	}

	// Saved as one "key<TAB>int|string<TAB>value" line each in the file the host names.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		internal static void Open(string path) {
			file = path;
			values.Clear();
			if (path == null || !File.Exists(path)) {
				return;
			}
			foreach (string line in File.ReadAllLines(path)) {
				string[] parts = line.Split('\t');
				if (parts.Length == 3) {
					values[parts[0]] = parts[1] == "int" ? (object)int.Parse(parts[2]) : parts[2];
				}
			}
		}

		public static int GetInt(string key, int defaultValue) {
			object value;
			return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static string GetString(string key, string defaultValue) {
			object value;
			return values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }

		/// <summary>
		/// Prefs reach the file only through this call; Unity also writes them on its own when the
		/// application quits.
		/// </summary>
		public static void Save() {
			if (file == null) {
				return;
			}
			var lines = new List<string>();
			foreach (var pair in values) {
				lines.Add(pair.Key + "\t" + (pair.Value is int ? "int" : "string") + "\t" + pair.Value);
			}
			File.WriteAllLines(file, lines);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Console.WriteLine(message); }
	}

	public static class Resources
	{
		// The asset the host registered under that path, else null.
		public static Object Load(string path) {
			Object asset;
			return Host.assets.TryGetValue(path, out asset) ? asset : null;
		}
	}
}
