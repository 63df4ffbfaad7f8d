// Stand-in for Unity's IMGUI: OnGUI runs once a frame as a Repaint event; a control reports the click
// that the host queued for its label, and the controls of the last frame are kept for the host to show.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class IMGUI
	{
		internal static readonly List<string> clicks = new List<string>();
		internal static List<string> thisFrame = new List<string>(), lastFrame = new List<string>();

		internal static void Begin() { thisFrame = new List<string>(); Event.current = new Event { type = EventType.Repaint }; }

		internal static void End()
		{
			lastFrame = thisFrame;
			foreach (string label in clicks) System.Console.WriteLine("No IMGUI control labelled '" + label + "' this frame");
			clicks.Clear();
		}

		internal static void Reset() { clicks.Clear(); thisFrame.Clear(); lastFrame.Clear(); }

		internal static bool Control(string kind, string label)
		{
			thisFrame.Add(kind + " " + label);
			return clicks.Remove(label);
		}
	}

	public enum EventType { Repaint, Layout }

	public class Event
	{
		public static Event current;
		public EventType type;
	}

	public class GUILayoutOption { }

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static Color contentColor = Color.white;
		public static void Box(Rect position, string text) { IMGUI.Control("box", text); }
		public static bool Button(Rect position, string text) { return IMGUI.Control("button", text); }
		/// <summary>
		/// Does nothing in this stub, unlike Unity, where it lets the user drag the window by its
		/// title area.
		/// </summary>
		public static void DragWindow() { }
	}

	public static class GUILayout
	{
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
		{
			IMGUI.Control("window", text);
			func(id);
			return screenRect;
		}

		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		/// <summary>
		/// Returns the position it was given, so scrolling never moves, whereas Unity returns the
		/// position after the user's scroll input.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void Label(string text, params GUILayoutOption[] options) { IMGUI.Control("label", text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return IMGUI.Control("button", text); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return IMGUI.Control(value ? "toggle[x]" : "toggle[ ]", text) ? !value : value; }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}
}
