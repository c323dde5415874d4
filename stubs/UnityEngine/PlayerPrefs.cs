// Stand-in for the engine (UnityEngine): PlayerPrefs, kept in the JSON file Host.PlayerPrefsPath names
// (in memory when it is null); Save writes the file.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
				{
					string path = Host.PlayerPrefsPath;
					values = path != null && File.Exists(path)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
						: new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}

		public static string GetString(string key, string defaultValue)
		{
			return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		}
		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
		}
		public static void SetString(string key, string value) { Values[key] = JsonSerializer.SerializeToElement(value); }
		public static void SetInt(string key, int value) { Values[key] = JsonSerializer.SerializeToElement(value); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			if (Host.PlayerPrefsPath != null) File.WriteAllText(Host.PlayerPrefsPath, JsonSerializer.Serialize(Values));
		}

		internal static void Clear() { values = null; }
	}
}
