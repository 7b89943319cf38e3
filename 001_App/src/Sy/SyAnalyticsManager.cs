using System.Collections.Generic;
using UnityEngine;
using App.Util;

namespace Sy
{
	/// <summary>
	/// Marketing events (event tokens) and the route that led the player to the coin shop, sent on
	/// the next purchase. There is no analytics SDK behind it here, so an event is written to the
	/// log.
	/// </summary>
	public static class SyAnalyticsManager
	{
		// The Rakuten coin notices (the title's refund, the coin shop's warning and block) follow the server's
		// settings (SyServerConfig.RakutenCoin*), which turn each on.
		private const bool IsRakutenApp = true;

		private static string coinRoute = string.Empty;
		private static Dictionary<CommonEnum.TimerType, string> coinRouteTypes = new Dictionary<CommonEnum.TimerType, string>();

		public static bool openBannerCountInterval;
		public static bool closeBannerCountInterval;

		public static bool IsNotRakutenApp()
		{
			return !IsRakutenApp;
		}

		public static string GetCoinRoute()
		{
			return coinRoute;
		}

		public static void SetCoinRoute(string eventToken)
		{
			coinRoute = eventToken ?? string.Empty;
		}

		public static void ResetCoinRoute()
		{
			coinRoute = string.Empty;
		}

		/// <summary>
		/// Routes that stay open for a while (a timer per kind), each with its event token.
		/// </summary>
		public static Dictionary<CommonEnum.TimerType, string> GetCoinRouteType()
		{
			return coinRouteTypes;
		}

		public static void SetCoinRouteType(CommonEnum.TimerType type, string eventToken)
		{
			coinRouteTypes[type] = eventToken;
		}

		public static void RemoveCoinRouteType(CommonEnum.TimerType type)
		{
			coinRouteTypes.Remove(type);
		}

		public static void SendEventCommon(string eventToken)
		{
			Debug.Log("Analytics event: " + eventToken);
		}

		public static void SendEventTutorialCompleted()
		{
			Debug.Log("Analytics event: tutorial completed");
		}

		public static void SendEventPaymentCompleted(string productId, string productName, int price)
		{
			Debug.Log(string.Format("Analytics event: payment completed {0} ({1}) {2}", productId, productName, price));
		}
	}
}
