/*
 * Shows one friend row. UpdateWidget copies a Friend model into labels, icons, the thumbnail and
 * an action button, and the On* handlers report a choice to the controller with the friend's uid.
 * Optional widgets may be left unassigned and are skipped when null.
 */
using UnityEngine;
using App.View.Common;
using App.Model.FriendList;
using App.Controller;

namespace App.View.FriendList {
	public class FriendItemView : ListViewBase {
		
		#region Assets
		
		/// <summary>
		/// The nickname.
		/// </summary>
		[SerializeField]	UILabel		nickname			= null;
		
		/// <summary>
		/// The profile.
		/// </summary>
		[SerializeField]	UILabel		profile 			= null;
		
		/// <summary>
		/// The level.
		/// </summary>
		[SerializeField]	UILabel		level				= null;
		
		/// <summary>
		/// The fb icon.
		/// </summary>
		[SerializeField]	GameObject	fbIcon 				= null;
		
		/// <summary>
		/// The new icon.
		/// </summary>
		[SerializeField]	GameObject	newIcon				= null;
		
		/// <summary>
		/// The help icon.
		/// </summary>
		[SerializeField]	GameObject	helpIcon			= null;
		
		/// <summary>
		/// The migration icon.
		/// </summary>
		[SerializeField]	GameObject	migrationIcon		= null;
		
		/// <summary>
		/// The thumbnail.
		/// </summary>
		[SerializeField]	WebImageView thumbnail 			= null;
		
		/// <summary>
		/// The button.
		/// </summary>
		[SerializeField]	GameObject	button				= null;
		
		/// <summary>
		/// そのまま適応するとたまにBoxColliderが半分になってる時がある
		/// </summary>
		[SerializeField]	bool		isDisableButton		= false;
		
		#endregion

		#region Property
		/// <summary>
		/// The friend.
		/// </summary>
		Friend 	friend	= null;
		#endregion
		
		public override void Awake()
		{
			base.Awake();
			// Hides the loading icon once the web thumbnail finishes loading.
			this.thumbnail._onWebImageLoaded = new App.View.Common.WebImageView.WebImageLoaded( this.OnWebImagedLoaded );
		}
		
		public override void UpdateWidget(App.Model.ModelBase model) {
			
			base.UpdateWidget(model);
			
			friend = model as Friend;
			nickname.text = friend.nickname;
			thumbnail.ImageUrl = friend.thumb_url;
			if (profile != null)
			{
				profile.text = friend.profile;	
			}
			if (level != null)
			{
				level.text = friend.level.ToString();	
			}
			if (fbIcon != null)
			{
				fbIcon.SetActive(friend.IsFacebook());
			}
			if (newIcon != null)
			{
				newIcon.SetActive(friend.is_new);
			}
			if (helpIcon != null)
			{
				helpIcon.SetActive(friend.can_help);	
			}
			//パーティクルを同期して再生する
			if (friend.is_new && friend.can_help && newIcon != null && helpIcon != null)
			{
				// Both tweens are enabled in the same update so the new and help icons pulse
				// together.
				newIcon.GetComponent<TweenAlpha>().enabled = true;
				helpIcon.GetComponent<TweenAlpha>().enabled = true;
			}
			// isDxFriend is the negation of IsDx; when it is true, the migration icon shows and
			// the Facebook, new and help icons are switched off again, overriding the settings
			// above.
			bool isDxFriend = !friend.IsDx;
			if (migrationIcon != null)
			{
				migrationIcon.SetActive(isDxFriend);	
			}
			if (isDxFriend)
			{
				//DX引き継ぎ対象ならSAGAマークは非表示にする
				if (fbIcon != null) fbIcon.SetActive(!isDxFriend);	
				if (newIcon != null) newIcon.SetActive(!isDxFriend);	
				if (helpIcon != null) helpIcon.SetActive(!isDxFriend);	
			}
			// With no thumbnail URL, the loading icon is hidden directly instead of waiting for
			// the loaded callback.
			if (friend.thumb_url == null)
			{
				//画像がないならローディングアイコンを隠す
				HideLoadingIcon();
			}
			
			if (button != null)
			{
				// isDisableButton forces the button hidden; otherwise it is shown only while
				// nothing has been sent for this friend.
				if (isDisableButton)
				{
					button.SetActive(false);
				}
				else
				{
					button.SetActive(!friend.isSent);
				}
			}
			thumbnail.Repaint();
		}
		
		private void DeactivateButton() {
			if (button == null) {
				return;
			}
			
			var boxCollider = button.GetComponent<BoxCollider>();
			// The collider is disabled first so the button cannot be tapped again while it fades
			// out.
			boxCollider.enabled = false;
			
			var fadeAnimation = button.GetComponent<FadeAnimation>();
			if (fadeAnimation != null) {
				// After the fade, widget alphas are reset to 1 and the collider is re-enabled, so
				// the button looks and works normally if it is activated again.
				fadeAnimation.PlayCallback(() => {
					var widgets = button.GetComponentsInChildren<UIWidget>();
					foreach (var w in widgets) {
						w.alpha = 1f;
					}
					
					button.SetActive(false);
					boxCollider.enabled = true;
				});
			} else {
				button.SetActive(false);
				boxCollider.enabled = true;
			}
		}
		
		private void OnSend(string method, int uid) {
			// isSent is set before the controller call, so a later UpdateWidget with this model
			// keeps the button hidden.
			friend.isSent = true;
			DeactivateButton();
			GetController().SendMessage(method, uid);
		}
		
		private void OnRequest () {
			OnSend("OnRequest", friend.uid);
		}
		
		private void OnCancel () {
			OnSend("OnCancel", friend.uid);
		}

		private void OnAccept () {
			OnSend("OnAccept", friend.uid);
		}
		
		private void OnAcceptFacebook () {
			OnSend("OnAcceptFacebook", friend.uid);
		}

		private void OnLoadDialog () {
			// Opens the friend dialog without marking the friend as sent or hiding the button.
			GetController().SendMessage("OnLoadFriendDialog", friend.uid);
		}
		
		
		void OnWebImagedLoaded( WebImageView scr )
		{
            HideLoadingIcon();
		}

	}
	
}
