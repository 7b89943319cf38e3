using UnityEngine;

namespace Sy
{
	public static class SyDevice
	{
		/// <summary>
		/// The platform name the server knows; everything but an iPhone build (the editor too)
		/// counts as the Android build.
		/// </summary>
		public static string GetPlatform()
		{
			return Application.platform == RuntimePlatform.IPhonePlayer ? "ios" : "android";
		}
	}
}
