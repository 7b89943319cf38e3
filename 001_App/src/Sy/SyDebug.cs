/*
 * Passes messages on unchanged to Unity's Debug.Log.
 */
namespace Sy
{
	public static class SyDebug
	{
		public static void Log(object message)
		{
			UnityEngine.Debug.Log(message);
		}
	}
}
