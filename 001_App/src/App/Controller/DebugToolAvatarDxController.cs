/*
 * Debug scene that shows the own user's avatar and switches its image URLs between the getavatar
 * and getAvatarDx forms. The original URL map is cached on first use, and each refresh writes a
 * rewritten or original copy back into the user's avatar. It also points the thumbnail at the
 * matching thumb URL and publishes "MyAvatar". OnGUI buttons change scene, turn the avatar, toggle
 * URL mode and full effect, and play any AvatarAnimation from a scroll list.
 */
using App.Service;
using System.Collections.Generic;
using System.Collections;
using App.View.Common;
using App.Model;
using System.Linq;
using App.View.Common.Bind;
using App.Config;
using System;
using UnityEngine;

namespace App.Controller
{
	/// <summary>
	/// アバター表示のサンプル
	/// </summary>
	public class DebugToolAvatarDxController : SceneController
	{
		protected App.View.Common.Bind.MyAvatarView myAvatarView;
		private bool isNewAvatarImage = true;
		private bool isUseEffect;
		[SerializeField] private WebImageView   thumbnail;
		[SerializeField] private GameObject     effects;
		private Dictionary<string, Dictionary<string, string>> tmpImageUrl;

		public override IEnumerator OnLoad(ControllerRequest request)
		{
			myAvatarView = gameObject.GetComponentInChildren<App.View.Common.Bind.MyAvatarView>(); // inspector指定できなかったので。。
			RefreshAvatar();
			yield return 0;
		}

		protected void RefreshAvatar()
		{
			User user = Global.UserService.OwnUser;
			// Without an avatar it only logs a warning, leaving image URLs, thumbnail and
			// dispatcher unchanged.
			if (user.avatar == null)
			{
				UnityEngine.Debug.LogWarning("user avatar not found.");
				return;
			}

			// Overwrites the user's URL map; GetImageUrl's cached original keeps repeated
			// refreshes from rewriting already rewritten URLs.
			user.avatar.image_url = GetImageUrl();
			thumbnail.ImageUrl = GetThumbUrl();
			UnityEngine.Debug.Log(thumbnail.ImageUrl);
			thumbnail.Repaint();

			dispatcher.Set("MyAvatar" , user.avatar);
			dispatcher.Notify();
		}

		/// <summary>
		/// モードに応じてImageUrlのgetAvatar or getAvatarDxに変換
		/// </summary>
		protected Dictionary<string, Dictionary<string, string>> GetImageUrl()
		{
			// Cached on first call only; later calls always start from this map, never from the
			// overwritten one.
			if(tmpImageUrl==null) {
				tmpImageUrl = Global.UserService.OwnUser.avatar.image_url;
			}
			if(isNewAvatarImage)
			{
				// Case-sensitive replacement, so "...getavatar?x" becomes
				// "...getAvatarDx?x&debug=1"; URLs without "getavatar" still get "&debug=1"
				// appended.
				Func<string, string> UrlReplace = (url) => {
					return url.Replace("getavatar", "getAvatarDx")+"&debug=1";
				};

				// Builds new outer and inner dictionaries, so the cached map is not modified.
				var replacedUrls = tmpImageUrl.ToDictionary(
					urlDict => urlDict.Key,
					urlDict => urlDict.Value.ToDictionary(
						url => url.Key,
						url => UrlReplace(url.Value)
					)
				);
				return replacedUrls;
			}
			// In old mode the cached map itself is returned, not a copy.
			return tmpImageUrl;
		}

		/// <summary>
		/// user/thumb?でぶごバナーに使う画像を取得する
		/// </summary>
		protected string GetThumbUrl() {
			string url = string.Empty;

			Dictionary<string, Dictionary<string, string>> image_url = GetImageUrl();
			// Only the "front" entry is used, and only its first inner value; other keys are
			// ignored.
			foreach (KeyValuePair<string, Dictionary<string, string>> kvp in image_url) {
				if( kvp.Key == "front" ) {
					foreach (KeyValuePair<string, string> item in kvp.Value) {
						if( isNewAvatarImage ) {
							// Works on the already rewritten URL, so it matches "getAvatarDx"
							// produced by GetImageUrl.
							url = item.Value.Replace("getAvatarDx", "getUserThumbDx");
						} else {
							url = item.Value.Replace("getavatar", "getthumb");
						}
						break;
					}
				}
			}

			// With no "front" entry the result is an empty string, which is logged and returned as
			// is.
			if( string.IsNullOrEmpty(url) ) {
				UnityEngine.Debug.LogWarning("url missing");
			}

			return url;
		}

		/// <summary>
		/// full効果をかける
		/// </summary>
		protected void ShowFullEffect() {
			// The effects object follows the flag in both directions, while the refresh and
			// animation run only when turning it on.
			effects.SetActive(isUseEffect);
			if(isUseEffect) {
				// Turning the effect on forces Dx mode, so the effect is always shown with
				// rewritten URLs.
				if(!isNewAvatarImage){
					isNewAvatarImage=true;
				}
				RefreshAvatar();
				myAvatarView.PlayAnimation(AvatarAnimation.KISS_TRHOW2);
			}
		}

		private Vector2 scrollViewVector = Vector2.zero;
		
		private void OnGUI()
		{
			if (GUI.Button (new Rect (300, 10, 110, 40), "My")) {
				Global.SceneManager.LoadScene("My");
			}
			if (GUI.Button (new Rect (300, 60, 110, 40), "DebugTool")) {
				Global.SceneManager.LoadScene("DebugTool");
			}
			if (GUI.Button (new Rect (300, 110, 110, 40), "Turn Right")) {
				myAvatarView.TurnRight();
			}
			if (GUI.Button (new Rect (300, 160, 110, 40), "Turn Left")) {
				myAvatarView.TurnLeft();
			}

			//	avatarAPIの結果・モード変更ボタンが押された時の動作
			string newImgString = isNewAvatarImage ? "Yes" : "No";
			if (GUI.Button (new Rect (300, 210, 110, 40), "New Img? "+newImgString)) {
				isNewAvatarImage = !isNewAvatarImage;
				RefreshAvatar();
			}
			string fullEffectString = isUseEffect ? "Yes" : "No";
			if (GUI.Button (new Rect (300, 260, 110, 40), "Full Effect? "+fullEffectString)) {
				isUseEffect = !isUseEffect;
				ShowFullEffect();
			}


			// Content height is 100 per AvatarAnimation name, matching the 100-pixel step of the
			// buttons below.
			scrollViewVector = GUI.BeginScrollView (new Rect (10, 170, 220, Screen.height-170), scrollViewVector, new Rect (0, 0, 100, Enum.GetNames (typeof(AvatarAnimation)).Length * 100));
			int count = 0;
			foreach (AvatarAnimation anim in Enum.GetValues(typeof(AvatarAnimation)))
			{
				if (GUI.Button (new Rect (10, count, 180, 100), anim.ToString()))
				{
					myAvatarView.PlayAnimation (anim);
				}
				count += 100;
			}
			GUI.EndScrollView ();
		}
	}
	
} // end namespace
