/*
 * Debug scene that walks a range of user numbers, loads each user's avatar through a capture
 * service, captures the displayed avatar and asks the service to save it. StartOnClick drives the
 * loop, running one CaptureImage coroutine at a time; the two share the isStart and isError flags,
 * which let a stop request or a failed capture end the loop. FixedUpdate shows elapsed time while
 * a run is active.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using ICSharpCode.SharpZipLib.Zip;
using App.Model;
using App.View.Common;
using App.View.Common.Bind;
using App.Service;

namespace App.Controller.DebugTool {
	public class UserCaptureDebugController : SceneController
	{
		public AvatarViewBase currentAvatar;				// 現在のアバター
        public GameObject capturedImageGroup;               // キャプチャ結果格納オブジェクト
        public GameObject background;
        public GameObject userCapturePanel;

        public UILabel uID;
        public UILabel lblStartTime;
        public UILabel lblTotalTime;
        public UIInput inputFrom;
        public UIInput inputTo;
        public UILabel status;

		protected User user;
        
		private bool isStart;
        private bool isError;
        private DateTime startTime;
        private DebugUserCaptureService userCapture;

		public override IEnumerator OnLoad (ControllerRequest request)
		{
            isStart = false;

            // ユーザー取得
            user = Global.UserService.OwnUser;
            // Binds the own user's avatar first, so the scene shows an avatar before any capture
            // starts.
            dispatcher.Set("User", user);
            dispatcher.Set("MyAvatar", user.avatar);
            dispatcher.Notify();

            yield return 0;
		}

        void FixedUpdate()
        {   
            if (isStart) {
                // TimeSpan text starts with hh:mm:ss, so the first 8 characters of
                // 00:01:05.1234567 give 00:01:05.
                string elapsedTime = (DateTime.Now - this.startTime).ToString().Substring(0, 8);
                this.lblTotalTime.text = elapsedTime;
            }
        }

        private IEnumerator StartOnClick()
        {   
            status.text = "実行中";

            int f = int.Parse(inputFrom.value);
            int t = int.Parse(inputTo.value);
            // Runs only for a positive start not above the end and when no run is active;
            // otherwise it goes straight to the finished status. int.Parse above throws on
            // non-numeric input.
            if (f <= t && !this.isStart && f > 0) {
                this.startTime = DateTime.Now;
                this.isStart = true;
                this.lblStartTime.text = this.startTime.ToString("HH:mm:ss");

                // Inputs are 1-based and i is 0-based: from 3 to 5 gives i = 2, 3, 4, labelled 3,
                // 4 and 5.
                for (int i = (f - 1); i < t; i++) {

                    if (!this.isStart) {
                        break;
                    }

                    uID.text = (i + 1).ToString();
                    yield return StartCoroutine(this.CaptureImage(f, t, i));   

                    // isError is set by the catch block in CaptureImage; it is cleared here so the
                    // next run starts with it false.
                    if (isError) {
                        isError = false;
                        this.isStart = false;
                        status.text = "異常終了";
                        yield break;
                    }
                }   
                
                this.isStart = false;
            } 

            status.text = "終了";
        }

        private void StopOnClick()
        {
            this.isStart = false;
            StopCoroutine("CaptureImage");
        }

        public IEnumerator CaptureImage(int From, int to, int uid)
        {   
            userCapture = new DebugUserCaptureService();
            yield return StartCoroutine(userCapture.UserCapture(From, to, uid));


            UserAvatar captureAvatar = userCapture.CurrentAvatar;
            dispatcher.Set("MyAvatar", captureAvatar);
            dispatcher.Notify();

            // After three seconds the background and panel are hidden, so only the avatar is on
            // screen for the capture.
            yield return new WaitForSeconds(3f);

            SetActivePanel(false);

            Texture2D image = new Texture2D(168, 186);
            
            // Screen.width / 2 is integer division; a 1280-wide screen with the avatar at x 100
            // gives 640 + 50 = 690.
            float centerX = Screen.width / 2 + currentAvatar.transform.localPosition.x / 2;
            float centerY = Screen.height / 2 + currentAvatar.transform.localPosition.y / 2 - 5;

            // The capture reads the rendered frame, so it waits until the frame has finished
            // drawing.
            yield return new WaitForEndOfFrame();

            try
            {
                captureAvatar.FullCaptureBytes = currentAvatar.GetCaptureAvatarFullBytes(centerX, centerY);
            }
            catch (System.Exception)
            {
                isError = true;
                SetActivePanel(true);
                yield break;
            }

            // LoadImage replaces the placeholder texture's size and content with the decoded
            // bytes.
            image.LoadImage(captureAvatar.FullCaptureBytes);

            if (!capturedImageGroup.activeSelf) {
                capturedImageGroup.SetActive(true);
            }

            UITexture capturedImage = capturedImageGroup.transform.FindChild("Captured Image").GetComponent<UITexture>();
            capturedImage.mainTexture = image;
            capturedImage.MakePixelPerfect();

            SetActivePanel(true);

            // 保存 APIを投げる
            yield return StartCoroutine(userCapture.RequestSaveCapture(userCapture.CurrentUser.uid, captureAvatar));
        }

        public void SetActivePanel(bool active)
        {   
            background.SetActive(active);
            userCapturePanel.SetActive(active);
        }
	}
}
