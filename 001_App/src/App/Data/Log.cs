/*
 * Passes an error message unchanged to Unity's Debug.LogError.
 */
namespace App.Data
{
	public class Log
	{
		public static void Error(string message)
		{
			UnityEngine.Debug.LogError(message);
		}
	}
}
