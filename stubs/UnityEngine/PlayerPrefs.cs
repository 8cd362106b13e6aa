// Stands in for Unity's PlayerPrefs: int / float / string keys kept in a JSON file at Host.PlayerPrefsPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static partial class Host
	{
		public static string PlayerPrefsPath = "playerprefs.json";
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string loadedPath;

		static Dictionary<string, object> Prefs()
		{
			if (prefs != null && loadedPath == Host.PlayerPrefsPath) return prefs;
			loadedPath = Host.PlayerPrefsPath;
			prefs = new Dictionary<string, object>();
			if (File.Exists(loadedPath))
				foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(loadedPath)))
					prefs[kv.Key] = kv.Value.ValueKind == JsonValueKind.Number ? kv.Value.GetDouble() : (object)kv.Value.GetString();
			return prefs;
		}

		static void Set(string key, object value)
		{
			Prefs()[key] = value;
			// Each set rewrites the whole file at once, whereas Unity writes its prefs on quit or
			// on PlayerPrefs.Save.
			File.WriteAllText(loadedPath, JsonSerializer.Serialize(prefs));
		}

		public static void SetInt(string key, int value) { Set(key, (double)value); }
		public static void SetFloat(string key, float value) { Set(key, (double)value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key, int defaultValue) { object v; return Prefs().TryGetValue(key, out v) && v is double ? (int)(double)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { object v; return Prefs().TryGetValue(key, out v) && v is double ? (float)(double)v : defaultValue; }

		public static bool HasKey(string key) { return Prefs().ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (Prefs().Remove(key)) File.WriteAllText(loadedPath, JsonSerializer.Serialize(prefs));
		}
	}
}
