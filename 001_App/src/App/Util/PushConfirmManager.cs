using System;

namespace App.Util
{
	/// <summary>
	/// Decides when the game asks the player to allow push notifications, from the device's
	/// PushConfirm prefs. Once the system's own prompt has been shown the game never asks again;
	/// after the player declines, it does not ask again the same day.
	/// </summary>
	public static class PushConfirmManager
	{
		public enum type
		{
			None,
			Cook,
			Stamina,
			Friend,
			Setting,
		}

		public static bool IsNeedShowAppPushConfirmDialog(type confirmType)
		{
			Prefs.PushConfirm prefs = Prefs.PushConfirm.GetInstance();
			return !prefs.IsConfirmed() && !(prefs.IsCanceled() && prefs.cancelTs == Today());
		}

		public static void ShownSystemPushDialog()
		{
			Prefs.PushConfirm prefs = Prefs.PushConfirm.GetInstance();
			prefs.Confirmed();
			prefs.Save();
		}

		public static void CancelPushConfirmDialog()
		{
			// The setter saves.
			Prefs.PushConfirm.GetInstance().cancelTs = Today();
		}

		private static string Today()
		{
			return DateTime.Now.ToString("yyyyMMdd");
		}
	}
}
