// The start: `dotnet run --project example -- SCENE` builds SCENE (loader, level1, examples), then runs the
// commands read from stdin, one a line (wait, tap, drag, key, click, type, show), and exits at end of input.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Install();
		Host.LoadScene(args.Length > 0 ? args[0] : "loader");
		string line;
		while ((line = Console.ReadLine()) != null) Run(line);
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// GUI pixels (origin top-left) to the pointer's screen point (origin bottom-left).
	static void Point(float x, float y) { Host.mousePosition = new Vector3(x, Screen.height - y, 0); }

	public static void Run(string line)
	{
		string[] a = line.Trim().Split(' ', 2);
		string[] p = a.Length > 1 ? a[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
		switch (a[0])
		{
			case "wait": Host.Run(F(p[0])); break;
			case "tap":
				Point(F(p[0]), F(p[1])); Host.mouseDown = true; Host.Step();
				Host.mouseDown = false; Host.Step(); break;
			case "drag":
				Point(F(p[0]), F(p[1])); Host.mouseDown = true; Host.Step();
				int n = Math.Max(1, (int)Math.Round(F(p[4]) / Host.FrameTime));
				for (int i = 1; i <= n; i++)
				{
					Point(Mathf.Lerp(F(p[0]), F(p[2]), (float)i / n), Mathf.Lerp(F(p[1]), F(p[3]), (float)i / n));
					Host.Step();
				}
				Host.mouseDown = false; Host.Step(); break;
			case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), p[0])); Host.Step(); break;
			case "click": Host.Click(a[1]); Host.Step(); break;
			case "type":
				string[] t = a[1].Split(' ', 2);
				Host.Type(int.Parse(t[0]), t.Length > 1 ? t[1] : ""); Host.Step(); break;
			case "show": Show(); break;
			case "": break;
			default: Host.Log("unknown command: " + line); break;
		}
	}

	// The GUI of the last frame, then each enabled renderer on screen at its GUI pixel (origin top-left, as tap
	// takes it); a Labeler on the UI camera is placed by that camera and tells the number it shows.
	static void Show()
	{
		foreach (string l in Host.Show().Split('\n')) if (l.Length > 0) Host.Log(l);
		foreach (Renderer r in (Renderer[])UnityEngine.Object.FindObjectsOfType(typeof(Renderer)))
		{
			var lab = (Labeler)r.GetComponent(typeof(Labeler));
			Camera cam = lab && lab.fixedPosition ? lab.uiCam : Camera.main;
			if (!r.enabled || !cam) continue;
			Vector3 p = cam.WorldToScreenPoint(r.transform.position);
			if (p.z < 0 || p.x < 0 || p.x > Screen.width || p.y < 0 || p.y > Screen.height) continue;
			string s = string.Format(CultureInfo.InvariantCulture, "renderer {0} ({1:0},{2:0})", r.gameObject.name, p.x, Screen.height - p.y);
			if (lab) s += " shows " + string.Join(",", lab.prefix) + (lab.prefixOnly ? "" : (lab.prefix.Length > 0 ? "," : "") + lab.number);
			Host.Log(s);
		}
	}
}
