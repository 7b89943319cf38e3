/*
 * Runs an invite campaign dialog. OnLoad fetches the campaign, binds its rewards, the invited
 * count and the user's invite code, then loads the banner image and waits for it to finish.
 * Without campaign data, only IsCampaigning is set to false and loading ends. Each share handler
 * posts the network-specific text from the campaign and logs the post.
 */
using UnityEngine;
using System.Collections;

using App.Model;
using App.Model.Campaign;
using App.View.Common;
using App.View.Common.Bind;
using App.Util;
using ActionLog = App.Util.ActionLog;
using App.Service;

namespace App.Controller.Common
{
	public class CampaignInviteDialogController : SnsPostDialogController {
		public const string INVITED_NUM_KEY = "InvitedNum";

		[SerializeField]
		private WebImageView image;
		[SerializeField]
		private BindPoolGridView gridView;

		private InviteInfo inviteInfo;
		CampaignInviteService service = new CampaignInviteService();
		bool isLoaded;

		public override IEnumerator OnLoad (ControllerRequest request)
		{
			isLoaded = false;
			unloadAnimationCompleted = null;

			yield return StartCoroutine(service.RequestLoad());
			inviteInfo = service.inviteInfo;

			if (inviteInfo == null) {
				Dispatcher.Set("IsCampaigning", false);
				Dispatcher.Notify();
				yield break;
			}

			Dispatcher.Set(gridView.BindPath, inviteInfo.rewards);	
			Dispatcher.Set(INVITED_NUM_KEY, inviteInfo.invited_num);
			Dispatcher.Notify();
			gridView.UpdateView();

			Dispatcher.Set("IsCampaigning", true);
			Dispatcher.Set("InviteCode", Global.UserService.OwnUser.invite_code);
			Dispatcher.Notify();

			image._onWebImageLoaded = OnWebImageLoaded;
			image.ImageUrl = inviteInfo.image_url;
			image.Repaint();

			// OnLoad does not finish until OnWebImageLoaded sets isLoaded, checking once per fixed
			// update, so the dialog appears with the image already sized.
			while(!isLoaded) {
				yield return new WaitForFixedUpdate();
			}
		}

		protected override ControllerRequest GetRequest() {
			var request = base.GetRequest();
			request.Set("IsEditable", true);
			return request;
		}

		private void AdjustCollider(UIWidget widget)
		{
			var collider = widget.GetComponent<BoxCollider>();
			NGUITools.UpdateWidgetCollider(collider, false);
		}

		/// <summary>
		/// Replaces postMessage with the Twitter text before the base post runs, then logs the
		/// post.
		/// </summary>
		protected override void OnShareTwitter() {
			postMessage = inviteInfo.twitter.body;
			base.OnShareTwitter ();
			ActionLog.Invite.LogPost("twitter");
		}

		private void OnShareLINE() {
			Share.LINE(inviteInfo.line.body);
			ActionLog.Invite.LogPost("line");
		}

		private void OnShareMail() {
			Share.Mail(inviteInfo.mail.title, inviteInfo.mail.body);
			ActionLog.Invite.LogPost("mail");
		}

		/// <summary>
		/// After the image loads, it is sized to its pixels and its BoxCollider is refitted to the
		/// new size. Setting isLoaded then releases the wait in OnLoad.
		/// </summary>
		private void OnWebImageLoaded(WebImageView src) {
			image.MakePixelPerfect();
			AdjustCollider(image);
			isLoaded = true;
		}
	}
}
