/*
 * On load the own avatar's hat is cleared and the avatar is bound to "MyAvatar". An on-screen
 * Capture button then saves the displayed avatar through AvatarService.
 */
using System.Collections;
using UnityEngine;
using App.Controller;
using App.Model;
using App.Service;
using App.Util;
using App.View.Common.Bind;

using Object = UnityEngine.Object;
namespace App.Controller
{
	public class CaptureAvatar : SceneController
	{
		[SerializeField]
		protected MyAvatarView avatarView;

		public override IEnumerator OnLoad(ControllerRequest request)
		{
			//帽子外す
			Global.UserService.OwnUser.avatar.hat = "";

			dispatcher.Set("MyAvatar", Global.UserService.OwnUser.avatar);
			yield return StartCoroutine(dispatcher.NotifyAsync());
		}

		private void OnGUI()
		{
			if(GUI.Button( new Rect(450, 0, 100, 30), "Capture"))
			{
				StartCoroutine(Capture());
			}
		}

		protected IEnumerator Capture()
		{
		  	// Waits until the frame has finished rendering, so the save sees the drawn avatar.
		  	yield return new WaitForEndOfFrame();
            AvatarService s = new AvatarService();

            // The save runs as its own coroutine. Capture ends without waiting for it, so each
            // click can start another save.
            StartCoroutine( s.RequestSave(avatarView.Avatar) );

			yield break;
		}
	}
}
