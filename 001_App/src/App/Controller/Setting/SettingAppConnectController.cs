/*
 * Dialog that shows and toggles the Facebook and Twitter links through SNSManager. OnLoad queries
 * both providers and colours their status labels. If the last change removed a link while provider
 * held "facebook", it first runs the friend-list Facebook disconnect. A toggle adds or removes the
 * link, then builds an alert request and closes this dialog, with unloadAnimationCompleted set so
 * the alert opens after the close animation. OnDisable clears isRunning, so failure callbacks that
 * arrive later do not chain a dialog.
 */
using Sollevik;
using Sy.Util;
using UnityEngine;
using System.Collections;
using App.Service;
using App.Model;
using App.Util;
using App.View.Common;

namespace App.Controller.Setting
{
	public class SettingAppConnectController : DialogController
	{
		[SerializeField]
		AlertDialogController alertDialog;
		[SerializeField]
		TextView facebookStatus;
		[SerializeField]
		TextView twitterStatus;
		[SerializeField]
		GameObject facebookIcon;

		SNSManager manager;
		ControllerRequest request;
		/// <summary>
		/// provider and isDisconnect survive a close: they are set when a link is toggled and read
		/// on the next OnLoad.
		/// </summary>
		string provider;
		bool isDisconnect;

		bool isRunning;

		public override IEnumerator OnLoad (ControllerRequest request)
		{
			// Cleared so a fresh load does not reopen an alert left over from an earlier chain.
			unloadAnimationCompleted = null;

			manager = SNSManager.GetInstance ();
			
			if (isDisconnect && provider == "facebook")
			{
				yield return StartCoroutine(FriendListService.Instance.TryDissconnectFacebook());
			}
			// Reset after the check so the Facebook cleanup runs once per disconnect.
			isDisconnect = false;
			
			
			
			yield return StartCoroutine (manager.ConnectedProvider (CommonEnum.Provider.Facebook));
			
			yield return StartCoroutine (manager.ConnectedProvider (CommonEnum.Provider.Twitter));
			ChangeStatusLabel (facebookStatus, manager.IsConnected (CommonEnum.Provider.Facebook));

			ChangeStatusLabel (twitterStatus, manager.IsConnected (CommonEnum.Provider.Twitter));
			
			// In examination mode the Facebook icon is hidden.
			if (Sy.SyServerConfig.IsExamination)
			{
				facebookIcon.SetActive (false);
			}
			
		}

		void ChangeStatusLabel (TextView label, bool status)
		{
			if (status)
			{
				label.text = Localization.instance.Get ("Common_Label_Connected");
				label.setFontColor (TextView.FontColor.Default);
			}
			else
			{
				label.text = Localization.instance.Get ("Common_Label_NotConnected");
				label.setFontColor (TextView.FontColor.Red);
			}
		}

		void ToggleConnection (string provider)
		{
			isRunning = true;
			this.provider = provider;
			if (!manager.IsConnected (provider))
			{
				manager.Add (provider, (Sollevik.Model model) =>
				{
					CreateRequest (provider, "Common_Dialog_Alert_Format_SnsConnect");
					ChainDialog ();
				}, 
					(Error error) =>
				{
					// Only failure callbacks check isRunning; success callbacks chain the alert
					// even after the dialog is disabled.
					if (!isRunning)
						return;
					CreateRequest (provider, "Common_Dialog_Alert_Format_SnsConnectFail");
					ChainDialog ();
				});
			}
			else
			{
				manager.Remove (provider, (Delete delete) =>
				{
					// Set only after a successful removal; the next OnLoad consumes it.
					isDisconnect = true;
					CreateRequest (provider, "Common_Dialog_Alert_Format_SnsDisConnect");
					ChainDialog ();
				}, 
					(Error error) =>
				{
					if (!isRunning)
						return;
					CreateRequest (provider, "Common_Dialog_Alert_Format_SnsDisConnectFail");
					ChainDialog ();
				});
			}
		}

		void ChainDialog ()
		{
			// The alert is not opened here. Closing the dialog triggers LoadAlertDialog once the
			// close animation completes.
			unloadAnimationCompleted = LoadAlertDialog;
			Global.SceneManager.CloseDialog (this);
		}

		void CreateRequest (string provider, string key)
		{
			// The request is created once with IsBack true and then reused. Only its Text is
			// overwritten, with the localized format filled in with the provider name.
			if (request == null)
			{
				request = ControllerRequest.Create ("IsBack", true);
			}
			request.Set ("Text", string.Format (Localization.instance.Get (key), provider));
		}

		IEnumerator LoadAlertDialog ()
		{
			Global.SceneManager.InstantiateDialog (alertDialog.gameObject, request);
			yield break;
		}

		// ブリッジに接続成功したら呼ばれる
		void OnBridgeConnect()
		{
			// 設定→アプリ連携への遷移はShowCommonButtonButtonにより、deActive→activeが作用するので、
			// それで接続しに行ってる云々
		}
		
		void OnToggleFacebook ()
		{
			ToggleConnection(CommonEnum.Provider.Facebook);
			// The flag copies whatever the manager reports right after the toggle was started.
			if(manager.IsConnected(CommonEnum.Provider.Facebook))
			{
				Global.UserService.OwnUser.is_connected_facebook = 1;
			}
			else
			{
				Global.UserService.OwnUser.is_connected_facebook = 0;
			}
		}
		
		void OnToggleTwitter ()
		{
			ToggleConnection(CommonEnum.Provider.Twitter);
		}
		
		void OnDisable ()
		{
			isRunning = false;
		}
	}
}
