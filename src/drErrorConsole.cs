/*
 * Keeps log messages in memory and shows them in a scrollable window, toggled with the backquote
 * key.
 */
using UnityEngine;
using System;

[Serializable]
public class drErrorConsole : MonoBehaviour {
	public bool showErrorConsole = false;
	private UnityScript.Lang.Array drErrorLog = new UnityScript.Lang.Array();
	private Vector2 consoleScrollPosition;

	public void Update() {
		if(Input.GetKeyDown(KeyCode.BackQuote)){
			showErrorConsole=!showErrorConsole;
		}
	}

	public void OnGUI() {
		if(!showErrorConsole) return;
		if(drClient.guiSkin) GUI.skin = drClient.guiSkin;
		GUI.Window(1, new Rect(Screen.width*0.1f, Screen.height*0.15f, Screen.width*0.8f, Screen.height*0.8f), Console, "solvoBex Error Console");
	}

	public void Console(int id) {
		consoleScrollPosition = GUILayout.BeginScrollView(consoleScrollPosition);
		// Reads through drClient.console, so the window lists the instance that drClient
		// registered.
		foreach(string entry in drClient.console.drErrorLog) GUILayout.Label(entry);
		GUILayout.EndScrollView();
		// Clear replaces the list with a new empty one.
		if(GUILayout.Button("Clear")) drClient.console.drErrorLog = new UnityScript.Lang.Array();
	}

	public void Log(string message) {
		drErrorLog.Add(message);
	}

	public void Main() {}
}
