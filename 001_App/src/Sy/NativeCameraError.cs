using System;
using JsonFx;

namespace Sy
{
	/// <summary>
	/// A failure reported by the native camera as JSON, or a local exception.
	/// </summary>
	public class NativeCameraError
	{
		public NativeCameraError() { }

		public NativeCameraError(Exception e)
		{
			Message = e.Message;
		}

		[JsonName("code")]
		public int Code { get; set; }

		[JsonName("message")]
		public string Message { get; set; }
	}
}
