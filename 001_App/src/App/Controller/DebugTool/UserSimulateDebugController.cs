/*
 * Debug scene that logs in as an entered user number, or logs out, through a simulate service,
 * then reloads the own user and rebinds uid, nickname and avatar to the view. Both DebugLogin and
 * DebugLogout end in PostLoad, which also writes the new uid into GameConfig.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ICSharpCode.SharpZipLib.Zip;
using App.View.Common;
using App.Service;
using App.Model;

namespace App.Controller.DebugTool {
	public class UserSimulateDebugController : SceneController
	{
        [SerializeField] protected DialogController emptyAlertDialog;
        [SerializeField] protected DialogController invalidAlertDialog;
        [SerializeField] protected UIInput inputUid;

        protected DebugUserSimulateService service = new DebugUserSimulateService();
        
		public override IEnumerator OnLoad (ControllerRequest request)
		{	
            SetAndNotify();
            yield return 0;
        }

        public IEnumerator DebugLogin()
        {
            string uid = inputUid.value;

            // An empty field shows the empty alert and stops; a non-numeric one makes int.Parse
            // throw.
            if (string.IsNullOrEmpty(uid))
            {
                Global.SceneManager.LoadDialog(emptyAlertDialog, null, null);
                yield break;
            }

            yield return StartCoroutine(service.RequestLogin(int.Parse(uid)));

            // Any non-zero error from the service shows the invalid alert and skips the user
            // reload.
            if (service.error != 0)
            {
                Global.SceneManager.LoadDialog(invalidAlertDialog, null, null);
                yield break;
            }

            yield return StartCoroutine(PostLoad());
        }

        public IEnumerator DebugLogout()
        {
            yield return StartCoroutine(service.RequestLogout());
            yield return StartCoroutine(PostLoad());
        }

        protected IEnumerator PostLoad()
        {
            yield return StartCoroutine(Global.UserService.RequestOwnUser());
            GameConfig.uid = Global.UserService.OwnUser.uid.ToString();
            SetAndNotify();
        }

        /// <summary>
        /// All three values are set first, and Notify is called once after them.
        /// </summary>
        protected void SetAndNotify()
        {
            Dispatcher.Set("Uid", Global.UserService.OwnUser.uid);
            Dispatcher.Set("Nickname", Global.UserService.OwnUser.nickname);
            Dispatcher.Set("MyAvatar", Global.UserService.OwnUser.avatar);
            Dispatcher.Notify();
        }
    }
}
