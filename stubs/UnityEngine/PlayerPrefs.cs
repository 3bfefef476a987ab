// Stand-in for the engine's UnityEngine.PlayerPrefs: kept in a file under the data folder.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		static string FilePath {
			get { return Path.Combine(Host.DataPath, "PlayerPrefs.json"); }
		}

		internal static void Load()
		{
			values = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : new Dictionary<string, object>();
		}

		// Every change is written at once, so it survives however the game ends.
		public static void Save()
		{
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return values.TryGetValue(key, out v) ? System.Convert.ToInt32(v) : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			Save();
		}
	}
}
