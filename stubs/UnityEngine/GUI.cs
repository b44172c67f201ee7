// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI. Nothing is drawn: each control made
// during a frame's OnGUI is added to the frame's list, and a click or typing that the host queued is answered.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public int fontSize = 12;

		// The height of the text wrapped into that width, with characters half as wide as the font is high.
		public float CalcHeight(GUIContent content, float width)
		{
			int lines = 0;
			float perLine = System.Math.Max(1, width / (fontSize * 0.5f));
			foreach (string line in content.text.Split('\n'))
				lines += (int)System.Math.Ceiling(System.Math.Max(1, line.Length) / perLine);
			return lines * fontSize * 1.2f;
		}
	}

	public class GUISkin
	{
		public GUIStyle button = new GUIStyle(), label = new GUIStyle(), textField = new GUIStyle(), box = new GUIStyle();
	}

	public static class GUI
	{
		// A drawn control: a button shows as [text]; a box with no text only when its style is named, as (name).
		public class Control
		{
			public string kind, text;
			public GUIStyle style;
			public override string ToString() { return kind == "button" ? "[" + text + "]" : text.Length == 0 ? "(" + style.name + ")" : text; }
		}

		public static GUISkin skin = new GUISkin();
		internal static readonly List<Control> drawn = new List<Control>();
		internal static string click, typed;

		static void Draw(string kind, string text, GUIStyle style)
		{
			text = text ?? string.Empty;
			if (kind != "box" || text.Length > 0 || style.name.Length > 0) drawn.Add(new Control { kind = kind, text = text, style = style });
		}

		public static void Label(Rect position, string text) { Label(position, text, skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Draw("label", text, style); }
		public static void Box(Rect position, string text) { Box(position, text, skin.box); }
		public static void Box(Rect position, string text, GUIStyle style) { Draw("box", text, style); }
		public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }

		// True for the first button of the frame whose text the host clicked.
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Draw("button", text, style);
			if (click == null || click != text) return false;
			click = null;
			return true;
		}

		// The text the host typed, cut to maxLength, else the text it was given.
		public static string TextField(Rect position, string text, int maxLength)
		{
			if (typed != null) { text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed; typed = null; }
			Draw("textField", text, skin.textField);
			return text;
		}

		public static void BeginGroup(Rect position) { }
		public static void BeginGroup(Rect position, string text) { Box(position, text); }
		public static void EndGroup() { }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
