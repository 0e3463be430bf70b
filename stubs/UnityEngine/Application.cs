// Stand-in for the Unity engine's Application and PlayerPrefs. Scenes load at the end of the
// frame, as in Unity; PlayerPrefs are a readable JSON file in the data folder (setting GAME_DATA).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		public static bool runInBackground;
		public static string persistentDataPath = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA") ?? "data");

		public static string loadedLevelName { get { return Engine.loadedLevel < 0 ? "" : Engine.scenes[Engine.loadedLevel].Key; } }
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static bool isLoadingLevel { get { return Engine.pendingLevel >= 0; } }

		public static bool CanStreamedLevelBeLoaded(string name) { return Engine.scenes.FindIndex(s => s.Key == name) >= 0; }

		public static void LoadLevel(string name)
		{
			int index = Engine.scenes.FindIndex(s => s.Key == name);
			if (index < 0) Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			else Engine.pendingLevel = index;
		}

		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= Engine.scenes.Count) Debug.LogError("Level index " + index + " is out of range.");
			else Engine.pendingLevel = index;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, object>();
					if (File.Exists(FilePath))
						foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
							prefs[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
				}
				return prefs;
			}
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static string GetString(string key) { object v; return Prefs.TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static int GetInt(string key) { object v; return Prefs.TryGetValue(key, out v) && v is int ? (int)v : 0; }

		/// <summary>
		/// Nothing reaches the file until Save is called, unlike Unity, which also writes the
		/// preferences when the application quits.
		/// </summary>
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs, new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
		}
	}
}
