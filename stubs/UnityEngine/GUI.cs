// Stand-in for Unity's immediate-mode GUI (UnityEngine.GUI): hit testing of the controls the
// game's scripts draw, with groups, used events, a pressed control and tooltips. GUI rects and
// Event.mousePosition count from the top-left of the screen. Nothing is rendered: each control
// drawn is recorded for the host's dump.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown, MouseUp, MouseDrag, Repaint, Used }

	public class Event
	{
		public EventType type;
		public Vector2 mousePosition;
		public static Event current { get; internal set; }
		public void Use() { type = EventType.Used; }
	}

	public class GUIStyle
	{
		public int fontSize;
	}

	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle();
		public GUIStyle label = new GUIStyle();
	}

	public class GUIContent
	{
		public string text;
		public Texture image;
		public string tooltip;
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
		public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static int depth;
		public static string tooltip = string.Empty;

		internal static List<string> drawn = new List<string>();
		static List<Rect> groups = new List<Rect>();
		static Vector2 origin;
		static Vector2 pointer;
		static MonoBehaviour owner, hotOwner;
		static int nextId, hotId;

		// Before each behaviour's OnGUI: no group open, the pointer in screen GUI coordinates.
		internal static void Begin(MonoBehaviour behaviour, Vector2 screenPointer) {
			owner = behaviour;
			nextId = 0;
			groups.Clear();
			origin = Vector2.zero;
			pointer = screenPointer;
			depth = 0;
			tooltip = string.Empty;
			Event.current.mousePosition = screenPointer;
		}

		// Once the pointer is up, no control stays pressed.
		internal static void Release() { hotOwner = null; }

		public static void BeginGroup(Rect position) {
			var rect = new Rect(origin.x + position.x, origin.y + position.y, position.width, position.height);
			groups.Add(rect);
			origin = new Vector2(rect.x, rect.y);
			Event.current.mousePosition = new Vector2(pointer.x - origin.x, pointer.y - origin.y);
		}

		public static void EndGroup() {
			groups.RemoveAt(groups.Count - 1);
			origin = groups.Count > 0 ? new Vector2(groups[groups.Count - 1].x, groups[groups.Count - 1].y) : Vector2.zero;
			Event.current.mousePosition = new Vector2(pointer.x - origin.x, pointer.y - origin.y);
		}

		// Records the control and tells whether the pointer is inside it and every open group.
		static bool Control(string kind, Rect position, string text, Texture image, string tip, out int id) {
			id = nextId++;
			var rect = new Rect(origin.x + position.x, origin.y + position.y, position.width, position.height);
			bool inside = rect.Contains(pointer);
			bool shown = Overlaps(rect, new Rect(0, 0, Screen.width, Screen.height));
			foreach (Rect group in groups) {
				inside = inside && group.Contains(pointer);
				shown = shown && Overlaps(rect, group);
			}
			if (shown) {
				string label = (!string.IsNullOrEmpty(text) ? text : tip ?? string.Empty).Replace("\n", "\\n");
				drawn.Add(kind + " \"" + label + "\" " + (image != null ? image.name + " " : string.Empty) + rect);
			}
			if (inside && !string.IsNullOrEmpty(tip)) {
				tooltip = tip;
			}
			return inside;
		}

		static bool Overlaps(Rect a, Rect b) {
			return a.x < b.x + b.width && b.x < a.x + a.width && a.y < b.y + b.height && b.y < a.y + a.height;
		}

		// A MouseDown inside presses the control.
		static void Press(bool inside, int id) {
			if (inside && Event.current.type == EventType.MouseDown) {
				hotOwner = owner;
				hotId = id;
				Event.current.Use();
			}
		}

		static bool Pressed(int id) { return hotOwner == owner && hotId == id; }

		// The MouseUp after a press on it returns true when inside.
		public static bool Button(Rect position, GUIContent content) {
			int id;
			bool inside = Control("Button", position, content.text, content.image, content.tooltip, out id);
			if (Event.current.type == EventType.MouseUp && Pressed(id)) {
				hotOwner = null;
				Event.current.Use();
				return inside;
			}
			Press(inside, id);
			return false;
		}

		public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text, string.Empty)); }

		// True on each frame that the pointer pressed on it is held inside it.
		public static bool RepeatButton(Rect position, GUIContent content) {
			int id;
			bool inside = Control("RepeatButton", position, content.text, content.image, content.tooltip, out id);
			Press(inside, id);
			return inside && Input.GetMouseButton(0) && Pressed(id);
		}

		public static void Label(Rect position, string text) {
			int id;
			Control("Label", position, text, null, null, out id);
		}

		public static void Box(Rect position, GUIContent content) {
			int id;
			Control("Box", position, content.text, content.image, content.tooltip, out id);
		}

		public static void Box(Rect position, string text) { Box(position, new GUIContent(text, string.Empty)); }

		public static void Box(Rect position, Texture image) { Box(position, new GUIContent(image, string.Empty)); }

		public static void DrawTexture(Rect position, Texture image) {
			int id;
			Control("Texture", position, null, image, null, out id);
		}
	}
}
