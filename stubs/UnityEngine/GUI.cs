// Stand-in for the engine (UnityEngine): the immediate-mode GUI. Nothing is drawn; a button is pressed only when a
// test presses it for a frame (Host.PressGUIButton); styles and skins keep their values.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIContent
	{
		internal string text;

		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
		internal string name;
		public int fontSize { get; set; }
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }
		public RectOffset padding { get; set; } = new RectOffset(0, 0, 0, 0);
		public RectOffset margin { get; set; } = new RectOffset(0, 0, 0, 0);

		// No font: each character is taken as half the font size wide and each line one font size high.
		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = (content == null ? "" : content.text ?? "").Split('\n');
			int longest = 0;
			foreach (string l in lines)
				longest = Mathf.Max(longest, l.Length);
			float size = fontSize > 0 ? fontSize : 12;
			float w = fixedWidth > 0f ? fixedWidth : longest * size / 2f + padding.left + padding.right;
			float h = fixedHeight > 0f ? fixedHeight : lines.Length * size + padding.top + padding.bottom;
			return new Vector2(w, h);
		}
	}

	public class GUISkin : ScriptableObject
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUIStyle verticalScrollbar { get; } = new GUIStyle();
		public GUIStyle verticalScrollbarThumb { get; } = new GUIStyle();

		// A style the skin does not hold yet is made blank and kept under its name.
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s;
			if (!styles.TryGetValue(styleName, out s))
				styles[styleName] = s = new GUIStyle { name = styleName };
			return s;
		}
	}

	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	public class GUI
	{
		// The button the person presses in this frame's OnGUI: its text, or for a button without text, its style's name.
		internal static string pressed;

		public static GUISkin skin { get; set; }

		public static void Box(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { }
		public static bool Button(Rect position, string text, GUIStyle style) { return Press(text, style); }

		// Whether this is the pressed button; a press acts on the first button that matches it.
		internal static bool Press(string text, GUIStyle style)
		{
			if (pressed == null || pressed != (string.IsNullOrEmpty(text) && style != null ? style.name : text)) return false;
			pressed = null;
			return true;
		}
	}

	public class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Press(text, null); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Press(text, style); }
		public static void BeginArea(Rect screenRect) { }
		public static void BeginArea(Rect screenRect, GUIStyle style) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
