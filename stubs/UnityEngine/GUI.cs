// Stand-in for Unity 4's immediate-mode GUI (GUI, GUILayout): nothing is laid out or drawn; each
// frame's controls are recorded so the host can list them and click a button by its number.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUILayoutOption { }

	public static class GUI
	{
		public static bool enabled = true;
		/// <summary>What the last frame drew, one line a control, numbered by position.</summary>
		public static List<string> drawn = new List<string>();
		static List<string> current = new List<string>();
		static int clicked = -1;

		/// <summary>The host clicks control n of the last frame; its Button returns true in the next frame.</summary>
		public static void Click(int n) { clicked = n; }

		internal static void BeginFrame() { current = new List<string>(); enabled = true; }
		internal static void EndFrame() { drawn = current; clicked = -1; }

		internal static bool Control(string kind, string text)
		{
			current.Add(kind + " " + text + (enabled ? "" : " (disabled)"));
			return enabled && clicked == current.Count - 1;
		}
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static void BeginArea(Rect screenRect, string text, string style) { GUI.Control("Area", text + " " + screenRect); }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void Space(float pixels) { }
		public static void Box(string text, params GUILayoutOption[] options) { GUI.Control("Box", text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Control("Button", text); }
	}
}
