using UnityEngine;

public class LanguagePlugin
{
	private static string language = null; //the string of language

	public LanguagePlugin ()
	{
	}

	private static string _LanguagePlugin_CurrentLanguage ()
	{
		AndroidJavaClass cls_Locale = new AndroidJavaClass ("java.util.Locale"); //access java Locale
		AndroidJavaObject obj_Locale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault"); //use method getDefault
		string currentLanguage = obj_Locale.Call<string> ("getLanguage");

		switch (currentLanguage) {
		case "zh":
			string country = obj_Locale.Call<string> ("getCountry");

			//distinguish Chinese Taiwan and Chinese Mainland
			switch (country) {
			case "CN":
				currentLanguage += "-Hans"; //国 simplified, Chinese Unity language code zh-Hans
				break;
			case "TW":
				currentLanguage += "-Hant"; //國 traditional, Chinese Unity language code zh-Hant
				break;
			// Other Chinese regions, such as HK, return plain "zh".
			default:
				break;
			}

			break;
		}

		// Release the Java references.
		obj_Locale.Dispose ();
		cls_Locale.Dispose ();

		return currentLanguage;
	}

	public static string CurrentLanguage ()
	{
		// Queried once and cached, so later device locale changes are not seen; an empty result is
		// queried again.
		if (string.IsNullOrEmpty (language)) {
			language = _LanguagePlugin_CurrentLanguage ();
		}

		return language;
	}
}
