/*
 * Reads and writes one version string under the Audio key prefix, and every assignment saves the
 * preferences at once.
 */
using System;

using Sy;

namespace App.Prefs
{
	public class Audio : Abstract<Audio>
	{
		public Audio() : base() {
		}

		#region プロパティ

		public string version {
			get {
				return GetString("Version");
			}
			set {
				SetString("Version", value);
			}
		}

		#endregion

		protected override string GetNs() {
			return "Audio";
		}
	}
}
