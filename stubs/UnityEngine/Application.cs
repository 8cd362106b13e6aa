// Stands in for Unity's Application: settings from Host, scene loads through Host, URLs and external calls printed.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform { get { return Host.platform; } }
		public static string srcValue { get { return Host.srcValue; } }
		public static bool isEditor { get { return false; } }
		public static int loadedLevel { get { return Host.loadedLevel; } }

		public static void LoadLevel(string name) { Host.RequestLoad(name); }
		public static void LoadLevel(int index) { Host.RequestLoad(Host.SceneNames[index]); }

		public static void OpenURL(string url) { Host.Log("OpenURL " + url); }

		public static void ExternalCall(string functionName, params object[] args)
		{
			Host.Log("ExternalCall " + functionName + "(" + string.Join(", ", args) + ")");
		}
	}
}
