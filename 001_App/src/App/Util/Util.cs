using UnityEngine;

namespace App.Util
{
	public static class Util
	{
		/// <summary>
		/// Height over width rounded to two places, so 1136x640 gives 1.78 and 960x640 gives 1.5.
		/// </summary>
		public static float GetAspect()
		{
			float aspect = (float)Screen.height / Screen.width;
			return float.Parse(aspect.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The tall 16:9 screens of the iPhone 5 kind.
		/// </summary>
		public static bool Is4InchDisplay()
		{
			return GetAspect() >= 1.7f;
		}

		/// <summary>
		/// Parses JSON into T; text that does not parse gives default(T) and a log line instead of
		/// an exception.
		/// </summary>
		public static T JsonDeserializeSafely<T>(string json)
		{
			try {
				return JsonFx.JsonReader.Deserialize<T>(json);
			} catch (System.Exception e) {
				Debug.LogWarning("JsonDeserializeSafely: " + e.Message);
				return default(T);
			}
		}
	}
}
