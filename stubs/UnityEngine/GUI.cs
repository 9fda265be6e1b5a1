// Stand-in for UnityEngine (Unity 4): immediate-mode GUI. Nothing is drawn: every control goes into
// the frame's draw list, and a button or a scroll view's scrollbar answers the frame's one event.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public enum EventType { MouseDown, MouseUp, MouseDrag, Repaint, Used }

	public class Event
	{
		public static Event current { get; internal set; }

		public EventType type;
		public Vector2 mousePosition;
		public Vector2 delta;

		public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag; } }

		public void Use()
		{
			type = EventType.Used;
		}
	}

	/// <summary>One control drawn: kind, rect on screen, text and style name.</summary>
	public class DrawCommand
	{
		public string kind, text, style;
		public Rect rect;

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} \"{5}\" {6}", kind, rect.x, rect.y, rect.width, rect.height, text, style);
		}
	}

	public class GUIStyle
	{
		public string name = "";

		public static GUIStyle none { get { return new GUIStyle { name = "none" }; } }
	}

	public class GUISkin
	{
		public GUIStyle horizontalScrollbarThumb;
	}

	public class GUILayoutOption
	{
	}

	public static class GUI
	{
		internal static List<DrawCommand> drawn = new List<DrawCommand>();
		static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		static readonly Stack<Rect> clips = new Stack<Rect>();
		/// <summary>Where the mouse button went down, in GUI coordinates.</summary>
		static Vector2 pressedAt;

		public static GUISkin skin { get; } = new GUISkin();

		internal static void BeginFrame(Event frameEvent)
		{
			Event.current = frameEvent;
			if (frameEvent.type == EventType.MouseDown)
				pressedAt = frameEvent.mousePosition;
			drawn = new List<DrawCommand>();
			offsets.Clear();
			clips.Clear();
			Push(Vector2.zero, new Rect(-1e6f, -1e6f, 2e6f, 2e6f));
		}

		static void Push(Vector2 offset, Rect clip)
		{
			offsets.Push(offset);
			clips.Push(clip);
		}

		static void Pop()
		{
			offsets.Pop();
			clips.Pop();
		}

		/// <summary>A rect given inside the current group or scroll view, on screen.</summary>
		internal static Rect Place(Rect position)
		{
			Vector2 offset = offsets.Peek();
			return new Rect(offset.x + position.x, offset.y + position.y, position.width, position.height);
		}

		internal static void Draw(string kind, Rect rect, string text, GUIStyle style)
		{
			Draw(kind, rect, text, style == null ? "" : style.name);
		}

		internal static void Draw(string kind, Rect rect, string text, string style)
		{
			drawn.Add(new DrawCommand { kind = kind, rect = rect, text = text, style = style });
		}

		/// <summary>
		/// A mouse release inside the rect, and inside what clips it, of a press that began inside the rect
		/// too, is the click; it uses the event.
		/// </summary>
		internal static bool Clicked(Rect rect)
		{
			Event e = Event.current;
			if (e.type != EventType.MouseUp || !rect.Contains(e.mousePosition) || !rect.Contains(pressedAt) || !clips.All(c => c.Contains(e.mousePosition)))
				return false;
			e.Use();
			return true;
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Draw("Box", Place(position), text, style);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Draw("Label", Place(position), text, style);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Rect rect = Place(position);
			Draw("Button", rect, text, style);
			return Clicked(rect);
		}

		public static void BeginGroup(Rect position)
		{
			Rect group = Place(position);
			Push(new Vector2(group.x, group.y), group);
		}

		public static void EndGroup()
		{
			Pop();
		}

		/// <summary>
		/// Shifts the content by the scroll position and clips it to the view. Content wider than the view
		/// has a horizontal scrollbar along the view's bottom 20 pixels: a left drag that began on it moves the
		/// position by the drag scaled from the bar to the content, within the content's width.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Rect view = Place(position);
			Event e = Event.current;
			if (viewRect.width > position.width && e.type == EventType.MouseDrag && Input.GetMouseButton(0) && new Rect(view.x, view.yMax - 20, view.width, 20).Contains(pressedAt))
				scrollPosition.x = Mathf.Clamp(scrollPosition.x + e.delta.x * viewRect.width / position.width, 0, viewRect.width - position.width);
			Push(new Vector2(view.x, view.y) - scrollPosition, view);
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			Pop();
		}
	}

	/// <summary>Areas whose controls are laid left to right, each as wide as its text.</summary>
	public static class GUILayout
	{
		static Rect area;
		static float cursor;

		public static void BeginArea(Rect screenRect)
		{
			area = GUI.Place(screenRect);
			cursor = area.x;
		}

		public static void EndArea()
		{
		}

		public static void BeginHorizontal()
		{
		}

		public static void EndHorizontal()
		{
		}

		static Rect Next(string text)
		{
			Rect rect = new Rect(cursor, area.y, text.Length * 10 + 10, area.height);
			cursor += rect.width;
			return rect;
		}

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			Rect rect = Next(text);
			GUI.Draw("Button", rect, text, style);
			return GUI.Clicked(rect);
		}

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Draw("Label", Next(text), text, style);
		}

		public static GUILayoutOption ExpandWidth(bool expand)
		{
			return new GUILayoutOption();
		}
	}
}
