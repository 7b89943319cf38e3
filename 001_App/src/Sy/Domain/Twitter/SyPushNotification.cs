using UnityEngine;

namespace Sy.Domain.Twitter
{
	/// <summary>
	/// Registers the device for push notifications once the player has agreed to them.
	/// </summary>
	public static class SyPushNotification
	{
		// No push service reaches this machine; registering is logged.
		public static void RegistService()
		{
			Debug.Log("SyPushNotification.RegistService");
		}
	}
}
