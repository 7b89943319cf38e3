using System.Collections.Generic;
using UnityEngine;

namespace Sy
{
	/// <summary>
	/// The game's settings. The domains are host[:port] without a scheme and start empty: the host
	/// running the game sets them. The named values read through Get (for example "AndroidVersion")
	/// come from the resource Config/Settings, one "name = value" a line.
	/// </summary>
	public class SyConfig
	{
		private static SyConfig instance;

		private static Dictionary<string, string> settings;

		public static string DomainApp
		{
			get { return GarlaTor.DomainApp; }
			set { GarlaTor.DomainApp = value; }
		}

		public static string DomainAppSSL = "";
		public static string DomainImg = "";

		public static string AppId = "";
		public static string ConsumerKey = "";
		public static string ConsumerSecret = "";
		public static string ApkSignatureHash = "";

		public static AppConfig.Environment environment = AppConfig.Environment.DEVELOPMENT;
		public static bool IsEnabledDebugAtProduction = false;
		public static bool UseImageUploadingSystem = false;

		public static SyConfig GetInstance()
		{
			if (instance == null) {
				instance = new SyConfig();
			}
			return instance;
		}

		/// <summary>
		/// null when the setting is not there.
		/// </summary>
		public static string Get(string name)
		{
			if (settings == null) {
				settings = new Dictionary<string, string>();
				foreach (string line in GetInstance().GetTextResource("Config/Settings").Split('\n')) {
					int eq = line.IndexOf('=');
					if (eq > 0) {
						settings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
					}
				}
			}
			string value;
			return settings.TryGetValue(name, out value) ? value : null;
		}

		/// <summary>
		/// The text of the resource at path; empty when there is none.
		/// </summary>
		public string GetTextResource(string path)
		{
			var asset = (TextAsset)Resources.Load(path, typeof(TextAsset));
			return asset == null ? string.Empty : asset.text;
		}
	}
}
