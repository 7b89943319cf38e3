using System;
using UnityEngine;

namespace App.Util
{
	/// <summary>
	/// Decides when the game asks the player to allow push notifications. Once the system's own
	/// prompt has been shown the game never asks again; after the player declines, it does not
	/// ask again the same day.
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

		private const string KEY_SHOWN_SYSTEM = "PushConfirm_ShownSystem";
		private const string KEY_CANCEL_DATE = "PushConfirm_CancelDate";

		public static bool IsNeedShowAppPushConfirmDialog(type confirmType)
		{
			if (PlayerPrefs.GetInt(KEY_SHOWN_SYSTEM, 0) == 1) {
				return false;
			}
			return PlayerPrefs.GetString(KEY_CANCEL_DATE, string.Empty) != Today();
		}

		public static void ShownSystemPushDialog()
		{
			PlayerPrefs.SetInt(KEY_SHOWN_SYSTEM, 1);
			PlayerPrefs.Save();
		}

		public static void CancelPushConfirmDialog()
		{
			PlayerPrefs.SetString(KEY_CANCEL_DATE, Today());
			PlayerPrefs.Save();
		}

		private static string Today()
		{
			return DateTime.Now.ToString("yyyyMMdd");
		}
	}
}
