// Stand-in for the PreviewLabs PlayerPrefs plug-in: hands every call on to UnityEngine.PlayerPrefs.
namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		public static void SetString(string key, string value)
		{
			UnityEngine.PlayerPrefs.SetString(key, value);
		}

		public static string GetString(string key, string defaultValue)
		{
			return UnityEngine.PlayerPrefs.GetString(key, defaultValue);
		}

		public static void DeleteKey(string key)
		{
			UnityEngine.PlayerPrefs.DeleteKey(key);
		}

		public static void Flush()
		{
			UnityEngine.PlayerPrefs.Save();
		}
	}
}
