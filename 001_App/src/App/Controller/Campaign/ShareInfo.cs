/*
 * Describes the share campaign and decides whether a given SNS can still pay out by checking
 * whether its name is in providers.
 */
using System.Collections.Generic;

using App.Model;

namespace App.Controller.Campaign
{
	/// <summary>
	/// SNSシェアキャンペーンの情報。providersは報酬をまだ受け取れるSNS（"facebook"・"twitter"）、開催していなければnull
	/// </summary>
	public class ShareInfo : ModelBase
	{
		public const string PROVIDER_FACEBOOK = "facebook";
		public const string PROVIDER_TWITTER = "twitter";

		public List<string> providers;
		public string message;
		public string image_url;

		public bool CanReceiveFacebook
		{
			get { return CanReceiveByProvider(PROVIDER_FACEBOOK); }
		}

		public bool CanReceiveTwitter
		{
			get { return CanReceiveByProvider(PROVIDER_TWITTER); }
		}

		public bool CanReceiveByProvider(string provider)
		{
			// A null providers list, meaning no campaign, gives false for every provider.
			return providers != null && providers.Contains(provider);
		}

		// 受け取ったSNSは一覧から外す
		public void ReceiveByProvider(string provider)
		{
			if (providers != null) {
				// List.Remove drops only the first match and does nothing when the name is absent.
				providers.Remove(provider);
			}
		}
	}
}
