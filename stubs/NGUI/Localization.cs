// Stand-in for NGUI's Localization: the texts of the game's keys, read from the text asset "Localization"
// (001_App/Resources/Localization.txt), one "key = value" line each; a key it lacks is given back as is.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;

	Dictionary<string, string> mDictionary;
	string mLanguage = "";

	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = Object.FindObjectOfType<Localization>();
				if (mInstance == null)
				{
					GameObject go = new GameObject("_Localization");
					Object.DontDestroyOnLoad(go);
					mInstance = go.AddComponent<Localization>();
				}
			}
			return mInstance;
		}
	}

	public string currentLanguage
	{
		get { return mLanguage; }
		// Setting a language only stores its name here, and Get always reads the one asset, while
		// NGUI's setter loads the texts of the language it is given.
		set { mLanguage = value ?? ""; }
	}

	void Awake()
	{
		if (mInstance == null)
		{
			mInstance = this;
			Object.DontDestroyOnLoad(gameObject);
		}
		else if (mInstance != this)
		{
			Object.Destroy(gameObject);
		}
	}

	void OnDestroy()
	{
		if (mInstance == this)
		{
			mInstance = null;
		}
	}

	public string Get(string key)
	{
		if (key == null)
		{
			return null;
		}
		if (mDictionary == null)
		{
			mDictionary = Load();
		}
		string val;
		return mDictionary.TryGetValue(key, out val) ? val : key;
	}

	public static string Localize(string key)
	{
		return instance.Get(key);
	}

	static Dictionary<string, string> Load()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null)
		{
			return dict;
		}
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.TrimEnd('\r');
			if (line.Length == 0 || line.StartsWith("//"))
			{
				continue;
			}
			int eq = line.IndexOf('=');
			if (eq <= 0)
			{
				continue;
			}
			string key = line.Substring(0, eq).Trim();
			string val = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			dict[key] = val;
		}
		return dict;
	}
}
