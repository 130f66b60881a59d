// Stand-in for the Unity engine (UnityEngine): IMGUI, plain: what OnGUI draws is recorded for the host
// (EngineHost.guiDrawn); a button or text field answers the host's click or typing once.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUISkin : Object
	{
		GUISkin() { }
	}

	public static class GUI
	{
		static GUISkin defaultSkin;
		static GUISkin current;
		public static GUISkin skin
		{
			get { return current ?? (defaultSkin ?? (defaultSkin = (GUISkin)System.Activator.CreateInstance(typeof(GUISkin), true))); }
			set { current = value; }
		}
		public static Color color = Color.white;

		// the host's side
		internal static string pendingClick;   // a click for the next OnGUI pass: the first button whose text contains it
		internal static string pendingText;    // typing for the next OnGUI pass: the first text field
		static List<string> drawing = new List<string>();
		internal static List<string> drawn = new List<string>();

		internal static void BeginFrame()
		{
			drawing = new List<string>();
			current = null;   // each OnGUI pass starts with the default skin
		}

		internal static void EndFrame()
		{
			drawn = drawing;
			pendingClick = null;   // a click or typing where nothing took it is lost
			pendingText = null;
		}

		internal static void Reset()
		{
			drawing = new List<string>(); drawn = new List<string>();
			pendingClick = pendingText = null; current = null; color = Color.white;
		}

		public static void Label(Rect position, string text) { drawing.Add("Label: " + text); }

		public static bool Button(Rect position, string text)
		{
			drawing.Add("Button: " + text);
			if (pendingClick != null && text != null && text.Contains(pendingClick))
			{
				pendingClick = null;
				return true;
			}
			return false;
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			if (pendingText != null)
			{
				text = pendingText;
				pendingText = null;
			}
			if (text == null) text = "";
			if (maxLength >= 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
			drawing.Add("TextField: " + text);
			return text;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) => scrollPosition;
		public static void EndScrollView() { }
	}
}
