/*
 * Passes each call straight to Unity's PlayerPrefs; changes reach storage when Save is called or
 * when Unity saves on its own.
 */
using UnityEngine;

namespace Sy
{
	/// <summary>
	/// The game's preferences, kept in PlayerPrefs.
	/// </summary>
	public static class SyPlayerPrefs
	{
		public static bool Has(string key)
		{
			return PlayerPrefs.HasKey(key);
		}

		/// <summary>
		/// A missing key gives defaultValue, which is 0 unless the caller gives another.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0)
		{
			return PlayerPrefs.GetInt(key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return PlayerPrefs.GetString(key, defaultValue);
		}

		public static void SetString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
		}

		public static void Delete(string key)
		{
			PlayerPrefs.DeleteKey(key);
		}

		public static void Save()
		{
			PlayerPrefs.Save();
		}
	}
}
