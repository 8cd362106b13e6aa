// Stands in for Unity's Time, Input, KeyCode, Debug and RuntimePlatform; time and input come from Host.
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Math.Round(Host.time, 6); } }
		public static float deltaTime { get { return Host.dt; } }
		public static float timeScale = 1;
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return Host.mousePosition; } }
		/// <summary>
		/// Buttons 1 and 2 always read false here, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && Host.mouseDown; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Host.mouseDown && !Host.mouseWasDown; }
		public static bool GetKeyDown(KeyCode key) { return Host.keysNow.Contains(key); }
	}

	public enum KeyCode
	{
		Escape = 27, BackQuote = 96
	}

	public static class Debug
	{
		public static void Log(object message) { MonoBehaviour.print(message); }
		/// <summary>
		/// Draws nothing, unlike Unity's Scene-view line.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8
	}
}
