using System.IO;
using System.Runtime.CompilerServices;

namespace Sollevik
{
	public static class Logger
	{
		/// <summary>
		/// Traces an SDK call: logs the calling class and method.
		/// </summary>
		public static void Trace([CallerMemberName] string member = "", [CallerFilePath] string file = "")
		{
			UnityEngine.Debug.Log("Sollevik " + Path.GetFileNameWithoutExtension(file) + "." + member);
		}
	}
}
