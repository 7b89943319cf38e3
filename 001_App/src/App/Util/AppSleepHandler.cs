using UnityEngine;

namespace App.Util
{
	/// <summary>
	/// Sends the game back to the title when it returns from the background, so the session is
	/// made again. Screens that hand the device to the system for a moment (a store purchase, a
	/// photo save, the push permission prompt) turn this off until they are done.
	/// </summary>
	public class AppSleepHandler : SySingleton<AppSleepHandler>
	{
		private bool isEnabled = true;
		private bool isPaused;

		public void DisableProcess()
		{
			isEnabled = false;
		}

		public void EnableProcess()
		{
			isEnabled = true;
		}

		void OnApplicationPause(bool isPause)
		{
			if (isPause) {
				isPaused = true;
				return;
			}
			if (isPaused && isEnabled && Global.SceneManager != null) {
				Global.SceneManager.LoadScene("Top", null);
			}
			isPaused = false;
		}
	}
}
