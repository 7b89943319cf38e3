/*
 * Debug scene whose on-screen buttons drive the cached SNS manager for the chosen provider and the
 * test service's SDK requests, logging to a text label. Each button clears the label and then
 * appends lines through the OutputConsole overloads, so the label holds only the latest action's
 * output. The provider defaults to facebook until OnChangeProvider replaces it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using App.Util;
using App.Model;
using Debug = UnityEngine.Debug;

namespace App.Controller.DebugTool
{
    public class SDKDevController : SceneController
	{
        public UILabel console;

		/// <summary>
		/// Vertical step between button rows: with y starting at 10 the rows sit at 10, 50, 90 and
		/// 130, then after a double step at 210, 250 and 290.
		/// </summary>
		protected float ySpace = 40f;
		protected float y;
		protected float width = 250f;
		protected float height = 35f;

        private App.Util.SNSManager manager;

        private string provider = "facebook";

		public override void Awake()
		{
			base.Awake();
            manager = SNSManager.GetInstance();
		}
		
        public override IEnumerator OnLoad(ControllerRequest request)
		{
			Global.CanDisplayDebugObject = false;

            ResetConsole();

			yield break;
		}

        private void OnChangeProvider(string prov)
        {
            provider = prov;
        }

		private void OnGUI()
        {
			// Reset on every call because Unity calls OnGUI several times per frame, and the
			// layout must restart at the top each time.
			y = 10f;
            string provider = this.provider;

            if (GUI.Button(new Rect(10,y,width,height), "SNS Add")) {

                ResetConsole();

                OutputConsole(provider);
                // Success and failure are reported only as fixed text from these callbacks; the
                // model and error values are not printed.
                manager.Add(provider
                 , model => {

                    OutputConsole("success.");

                 }, error => {

                    OutputConsole("error.");

                 });
            }
            y += ySpace;

			if (GUI.Button(new Rect(10,y,width,height), "SNS ConnectedProviders")) {

                ResetConsole();

                OutputConsole(provider);
			}
			y += ySpace;
			
			if (GUI.Button(new Rect(10,y,width,height), "SNS ConnectedProvider")) {

                ResetConsole();

                OutputConsole(provider);

                StartCoroutine(manager.ConnectedProvider(provider));
			}
			y += ySpace;
			
			if (GUI.Button(new Rect(10,y,width,height), "SNS PostMessage")) {

                ResetConsole();

                OutputConsole(provider);

                manager.PostMessage("test message.", provider
                 , model => {
                     
                    OutputConsole("success.");
                     
                 }, error => {
                     
                    OutputConsole("error.");
                     
                 });
			}
            // The double step leaves an empty row between the SNS buttons and the server SDK
            // buttons.
            y += ySpace;
            y += ySpace;
			
			if (GUI.Button(new Rect(10,y,width,height), "PHP-SNS-SDK")) {

                ResetConsole();

                StartCoroutine(App.Service.TestService.Sdk.RequestSns());
			}
			y += ySpace;

            if (GUI.Button(new Rect(10,y,width,height), "PHP-FRIEND-SDK")) {

                ResetConsole();

                StartCoroutine(App.Service.TestService.Sdk.RequestSnsFriend());
            }
            y += ySpace;

            if (GUI.Button(new Rect(10,y,width,height), "DebugTool")) {

                Global.SceneManager.LoadScene("DebugTool", null);
            }
		}

        /// <summary>
        /// Wraps a message in a closure so it can be handed over as a callback and printed only
        /// when invoked.
        /// </summary>
        private Action Log(string msg)
        {
            return () => {
                OutputConsole(msg);
            };
        }

        private void OnError(Sollevik.Error error)
        {
            OutputConsole(error);
        }

        private void ResetConsole()
        {
            console.text = string.Empty;
        }

        /// <summary>
        /// Prints token validity, token, token secret and provider on separate lines, or a fixed
        /// notice when the user is null.
        /// </summary>
        private void OutputConsole(Sollevik.UserSNS user)
        {
            if (user == null) {
                OutputConsole("User is NULL.");
                return;
            }

            string s = "ValidToken:" + user.HasValidToken()
                + "\nToken:" + user.getToken()
                + "\nTokenSecret:" + user.getTokenSecret()
                + "\nProvider:" + user.Provider;

            OutputConsole(s);
        }

        private void OutputConsole(Sollevik.Error error)
        {
            string s = "code:" + error.Code
                     + ", message:" + error.Message;
            OutputConsole(s);
        }

        /// <summary>
        /// Every other overload ends here; string arguments such as the provider name also resolve
        /// to this overload.
        /// </summary>
        private void OutputConsole(object msg)
        {
            console.text += msg.ToString() + "\n";
        }

    }
}
