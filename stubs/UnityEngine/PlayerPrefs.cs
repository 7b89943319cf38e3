// Stand-in for Unity's PlayerPrefs: kept in memory, read from and saved to one JSON file in
// Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		static Dictionary<string, object> Values
		{
			get {
				if (values == null) {
					values = new Dictionary<string, object>();
					if (File.Exists(FilePath)) {
						Dictionary<string, object> read = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath));
						foreach (KeyValuePair<string, object> kv in read ?? values) {
							object v = kv.Value;
							if (v is long)
								v = (int)(long)v;
							else if (v is double)
								v = (float)(double)v;
							values[kv.Key] = v;
						}
					}
				}
				return values;
			}
		}

		// Forgets what is in memory; the next call reads the file again.
		internal static void Clear()
		{
			values = null;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? "";
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}

		/// <summary>
		/// Only this call writes the file; Unity also writes the prefs on its own when the
		/// application quits.
		/// </summary>
		public static void Save()
		{
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
		}
	}
}
