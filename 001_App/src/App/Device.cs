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

		public static bool IsLowMemoryDevice()
		{
			return GC.GetGCMemoryInfo().TotalAvailableMemoryBytes < LOW_MEMORY_BYTES;
		}
	}
}
