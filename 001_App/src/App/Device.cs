using System;

namespace App
{
	/// <summary>
	/// 端末の情報
	/// </summary>
	public class Device
	{
		// 2GB未満をメモリの少ない端末とみなす
		private const long LOW_MEMORY_BYTES = 2L * 1024 * 1024 * 1024;

		public static string DeviceModel
		{
			get { return Environment.MachineName; }
		}

		public static string OSVersion
		{
			get { return Environment.OSVersion.ToString(); }
		}

		// The screen's kind, as ChangeScaleByAspect tells them: 16:9 is iPhone5, anything else iPhone4S.
		public static string GetResolutionType()
		{
			float ratio = (float)UnityEngine.Screen.height / UnityEngine.Screen.width;
			return ratio.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) == "1.78" ? "iPhone5" : "iPhone4S";
		}

		public static bool IsLowMemoryDevice()
		{
			return GC.GetGCMemoryInfo().TotalAvailableMemoryBytes < LOW_MEMORY_BYTES;
		}
	}
}
