/*
 * Shows a share campaign dialog and grants its reward. OnLoad fetches the campaign once per dialog
 * instance. It then either binds the message, image and per-network receive flags, or shows the
 * no-campaign object with both flags off. GetRequest adds an OnSuccess callback that, after a
 * successful share, claims the reward for the chosen provider and updates the user's diamond count
 * and the header.
 */
using UnityEngine;
using System.Collections;

using App.Controller.Common;
using App.Model.Campaign;
using App.Service;

namespace App.Controller.Campaign
{
	public class CampaignShareDialog : SnsPostDialogController {
		[SerializeField]
		private GameObject noCampaign;

		private ShareInfo shareInfo;
		private CampaignShareService service = new CampaignShareService();

		public override IEnumerator OnLoad(ControllerRequest request) {
			unloadAnimationCompleted = null;

			// shareInfo is kept across loads of the same object, so the index is requested only
			// the first time.
			if (shareInfo == null) {
				yield return StartCoroutine(service.RequestIndex());
				shareInfo = service.shareInfo;
			}

			if (shareInfo.providers != null) {
				noCampaign.SetActive(false);
				postMessage = shareInfo.message;

				Dispatcher.Set("ImageUrl", shareInfo.image_url);
				Dispatcher.Set("CanReceiveFacebook", shareInfo.CanReceiveFacebook);
				Dispatcher.Set("CanReceiveTwitter", shareInfo.CanReceiveTwitter);
			} else {
				noCampaign.SetActive(true);

				Dispatcher.Set("CanReceiveFacebook", false);
				Dispatcher.Set("CanReceiveTwitter", false);
			}

			Dispatcher.Notify();
		}

		protected override ControllerRequest GetRequest() {
			System.Action action = () => {
				SyGlobal.BeginCoroutine(ReceiveRoutine());
			};

			var request = base.GetRequest();
			request.Set("OnSuccess", action);
			return request;
		}
		
		private IEnumerator ReceiveRoutine() {
			// Claims only when this provider's reward is still available. The local info is then
			// marked as received whatever the response, and diamonds update only when a receive
			// result came back.
			if(shareInfo.CanReceiveByProvider(provider)) {
				yield return SyGlobal.BeginCoroutine(service.RequestReceive(provider));
				shareInfo.ReceiveByProvider(provider);

				if (service.shareReceive != null) {
					Global.UserService.OwnUser.diamond = service.shareReceive.diamond;
					App.View.Navi.HeaderNavi.GetInstance().UpdateDiamond(service.shareReceive.diamond);
				}
			}
		}
	}
}
