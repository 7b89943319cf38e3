/*
 * Fills a full ranking row from a Ranking model: a medal icon and frame for ranks 1 to 3, a
 * background color by rank, the rank, score, level and nickname, a web-loaded thumbnail, and a
 * request button. The button is hidden on the player's own row and otherwise follows can_request.
 * Tapping the row or the button forwards the ranking's uid to the controller by SendMessage. A
 * request also clears can_request and fades the button out.
 */
using System.Collections.Generic;

using UnityEngine;
using App.Controller;
using App.Model;
using App.View.Common;

namespace App.View.Ranking
{
	public class RankingItemView : ListViewBase
	{
		[SerializeField]
		UISprite awardIcon;
		[SerializeField]
		UILabel rank;
		[SerializeField]
		UILabel score;
		[SerializeField]
		UILabel level;
		[SerializeField]
		UILabel nickname;
		[SerializeField]
		WebImageView thumbnail;
		[SerializeField]
		UISprite rankFrame;
		[SerializeField]
		GameObject buttonRequest;
		[SerializeField]
		UITexture background;
		[SerializeField]
		List<Color> colorCycle;
		Model.Ranking ranking = null;

		#region MonoBehaviour methods
		public override void Awake ()
		{
			base.Awake ();
			// Hides the row's loading icon once the thumbnail download reports completion.
			thumbnail._onWebImageLoaded = OnWebImagedLoaded;
		}
		#endregion

		#region ListViewBase methods
		public override void UpdateWidget (ModelBase model)
		{
			base.UpdateWidget (model);
			ranking = model as Model.Ranking;

			if (ranking.rank <= 3) {
				// The rank is zero-padded into the sprite names; for example, rank 2 gives
				// "event_icon_rank_02" and "event_rank_frame02".
				awardIcon.spriteName = string.Format ("event_icon_rank_0{0}", ranking.rank);
				rankFrame.spriteName = string.Format ("event_rank_frame0{0}", ranking.rank);
				awardIcon.gameObject.SetActive (true);
			} else {
				awardIcon.gameObject.SetActive (false);
				rankFrame.gameObject.SetActive (false);
			}
			SetBackgroundColor ();

			rank.text = string.Format (Localization.instance.Get ("RankingDialog_Format_Rank"), ranking.rank);
			score.text = ranking.score.ToString ();
			level.text = ranking.level.ToString ();
			nickname.text = ranking.nickname;
			thumbnail.ImageUrl = ranking.thumb_url;
			thumbnail.Repaint ();

			// The player's own row is recognised by comparing uids with the signed-in user, and it
			// never offers a request.
			if (ranking.uid == Global.UserService.OwnUser.uid) {
				buttonRequest.SetActive (false);
			} else {
				buttonRequest.SetActive (ranking.can_request);
			}
		}
		#endregion

		private void SetBackgroundColor()
		{
			switch (ranking.rank) {
			case 1:
				background.color = new Color (1.0f, 0.9372549176216125f, 0.52156865596771245f, 1.0f);
				break;
			case 2:
				background.color = new Color (0.90196079015731812f, 0.90196079015731812f, 0.9372549176216125f, 1.0f);
				break;
			case 3:
				background.color = new Color (0.92156863212585449f, 0.7411764860153198f, 0.54117649793624878f, 1.0f);
				break;
			default:
				// Rows below third place alternate between the first two colorCycle entries: rank
				// 4 uses index 0 and rank 5 uses index 1, so the list needs at least two colors.
				background.color = colorCycle [ranking.rank % 2];
				break;
			}
		}

		private void DeactivateButton()
		{
			BoxCollider hit = buttonRequest.GetComponent<BoxCollider>() as BoxCollider;
			// Disabling the collider stops further taps while the fade plays.
			hit.enabled = false;

			FadeAnimation hideAnimation = buttonRequest.GetComponent<FadeAnimation>();
			if (hideAnimation != null) {
				hideAnimation.PlayCallback (delegate() {
					// After the fade, widget alpha is restored to 1 so the button is visible when
					// a later binding activates it again, and the collider is re-enabled.
					foreach (UIWidget widget in buttonRequest.GetComponentsInChildren<UIWidget>()) {
						widget.alpha = 1.0f;
					}
					buttonRequest.SetActive (false);
					hit.enabled = true;
				});
			} else {
				buttonRequest.SetActive (false);
				hit.enabled = true;
			}
		}

		private void OnSend(string method)
		{
			GetController ().SendMessage (method, ranking.uid);
		}

		#region callback methods
		void OnClickDetail ()
		{
			OnSend ("OnLoadStatusDialog");
		}

		void OnClickRequest ()
		{
			// The flag is cleared on the model before the button goes, so a later UpdateWidget
			// with the same model keeps the button hidden.
			ranking.can_request = false;
			DeactivateButton ();
			OnSend ("OnRequest");
		}

		void OnWebImagedLoaded (WebImageView scr)
		{
			HideLoadingIcon ();
		}
		#endregion
	}
}
