// Stands in for Unity's immediate-mode GUI (GUI, GUILayout, GUISkin, GUILayoutOption) and the GUI half of Host:
// controls are recorded per frame for Show; taps, Host.Click and Host.Type feed them.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static partial class Host
	{
		static List<string> guiDrawn = new List<string>();
		static string clickNext, clickNow;
		static Dictionary<int, string> typedNext = new Dictionary<int, string>(), typedNow = new Dictionary<int, string>();
		internal static int guiFields;
		internal static bool guiTapUsed;
		internal static Vector2 guiOrigin;

		public static void Click(string text) { clickNext = text; }
		public static void Type(int n, string text) { typedNext[n] = text; }

		internal static void GuiFrameStart()
		{
			guiDrawn = new List<string>();
			clickNow = clickNext; clickNext = null;
			typedNow = typedNext; typedNext = new Dictionary<int, string>();
			guiFields = 0; guiTapUsed = false; guiOrigin = Vector2.zero;
		}

		internal static void GuiReset()
		{
			GuiFrameStart(); clickNow = null; typedNow.Clear();
			GUI.skin = null; AudioListener.volume = 1;
		}

		internal static IEnumerable<string> GuiLines() { return guiDrawn; }

		internal static void GuiRecord(string line) { guiDrawn.Add(line); }

		internal static bool GuiClicked(string text)
		{
			if (clickNow == null || clickNow != text) return false;
			clickNow = null;
			return true;
		}

		internal static string GuiTyped(int n)
		{
			string t;
			return typedNow.Remove(n, out t) ? t : null;
		}

		// The GUI-space point of a tap that went down this frame inside r (and that no earlier control took).
		internal static bool GuiTap(Rect r, out Vector2 p)
		{
			Vector3 m = Input.mousePosition;
			p = new Vector2(m.x - guiOrigin.x, Screen.height - m.y - guiOrigin.y);
			if (guiTapUsed || !Input.GetMouseButtonDown(0) || !r.Contains(p)) return false;
			guiTapUsed = true;
			return true;
		}

		internal static string Q(string text) { return "\"" + text.Replace("\n", "\\n") + "\""; }

		internal static string Fmt(Rect r)
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:0.#},{1:0.#},{2:0.#},{3:0.#})", r.x, r.y, r.width, r.height);
		}
	}

	public enum ScaleMode { ScaleAndCrop = 1, ScaleToFit }

	public class GUISkin : Object { }

	public class GUILayoutOption { }

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static GUISkin skin;

		public static bool Button(Rect position, string text)
		{
			Host.GuiRecord("button " + Host.Q(text) + " " + Host.Fmt(position));
			Vector2 p;
			// Fires on the frame the mouse goes down inside the rect, where Unity's button fires
			// on release after a press inside it.
			return Host.GuiTap(position, out p) | Host.GuiClicked(text);
		}

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, 0); }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image, scaleMode, true, 0); }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			Host.GuiRecord("texture " + (image ? image.name : "none") + " " + Host.Fmt(position));
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Vector2 p;
			// Only the press sets the value; dragging afterwards does not move it as it would in
			// Unity.
			if (Host.GuiTap(position, out p)) value = leftValue + (p.x - position.x) / position.width * (rightValue - leftValue);
			return Slider(position, value);
		}

		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue)
		{
			Vector2 p;
			if (Host.GuiTap(position, out p)) value = topValue + (p.y - position.y) / position.height * (bottomValue - topValue);
			return Slider(position, value);
		}

		static float Slider(Rect position, float value)
		{
			Host.GuiRecord("slider " + Host.Fmt(position) + " " + value.ToString("0.##", CultureInfo.InvariantCulture));
			return value;
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Host.GuiRecord("window " + Host.Q(text) + " " + Host.Fmt(clientRect));
			Vector2 o = Host.guiOrigin;
			Host.guiOrigin = new Vector2(o.x + clientRect.x, o.y + clientRect.y);
			// The window function runs here at once, with taps offset by the window's corner,
			// where Unity calls window functions after the rest of OnGUI.
			try { func(id); }
			finally { Host.guiOrigin = o; }
			return clientRect;
		}
	}

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { Host.GuiRecord("label " + Host.Q(text)); }

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			Host.GuiRecord("button " + Host.Q(text));
			// Taps never press a layout button, since no layout rects exist here; only Host.Click
			// does, unlike Unity, where a mouse click works.
			return Host.GuiClicked(text);
		}

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			int n = Host.guiFields++;
			text = Host.GuiTyped(n) ?? text;
			Host.GuiRecord("textfield #" + n + " " + Host.Q(text));
			return text;
		}

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static void FlexibleSpace() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
