/*
 * Full-screen screenshot overlay driven by a three-state machine. Enabling it slides in the
 * capture, close and UID elements, and the end of the capture tween opens the Capture state.
 * OnCapture reads the rendered frame into a PNG, flashes, shows the still and moves to Download.
 * OnDownload hands the PNG to NativeCamera, whose save callbacks show a localized alert and return
 * to Capture. OnClose leaves the overlay from Capture or drops the shot from Download, and Block
 * ignores input.
 */
using System;
using System.Collections;

using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Sy;
using Sy.Util;
using App.Controller;
using App.Util;
using App.View.Common.Animation;

namespace App.View
{
	using Common;

	public class ScreenShot : MonoBehaviour, INativeCameraHandler
	{
		// ui
		[SerializeField]
		ScreenShotTween closeButtonTween;
		[SerializeField]
		ScreenShotTween captureButtonTween;
		[SerializeField]
		ScreenShotTween downloadButtonTween;
		[SerializeField]
		ScreenShotTween uidTextTween;
		[SerializeField]
		AlertDialogController alertDialog;
		[SerializeField]
		UITexture captureTex;
		[SerializeField]
		UITexture flashTex;
		[SerializeField]
		TextView uidText;
		/// <summary>
		/// Holds the PNG bytes of the current shot; it is null while no shot is held.
		/// </summary>
		byte[] captureData;
		UIRootScale uiRootScale;

		#region property
		/// <summary>
		/// Only this class reads this callback; it runs after the closing tweens, just before the
		/// object deactivates.
		/// </summary>
		public Action onClose {
			private get;
			set;
		}
		#endregion

		/// <summary>
		/// Block is the initial state and is set first in every transition, so taps during tweens
		/// and saves are dropped.
		/// </summary>
		private enum State
		{
			Capture,
			Download,
			Block
		}
		State state = State.Block;

		#region close method
		void ShowCloseButton ()
		{
			this.closeButtonTween.Play (null);
		}

		void HideCloseButton ()
		{
			this.closeButtonTween.Play (false, null);
		}
		#endregion

		#region capture method
		void ShowCaptureButton ()
		{
			ShowCaptureButton (null);
		}

		void ShowCaptureButton (TweenDelegate.TweenCallback onFinish)
		{
			// The Capture state begins only when the button tween completes, not when it starts.
			this.captureButtonTween.Play (() => {
				this.state = State.Capture;
				if (onFinish != null) {
					onFinish ();
				}
			});
		}

		void HideCaptureButton ()
		{
			this.HideCaptureButton (null);
		}

		void HideCaptureButton (TweenDelegate.TweenCallback onFinish)
		{
			this.captureButtonTween.Play (false, onFinish);
		}
		#endregion

		#region download method
		void ShowDonwloadButton ()
		{
			this.ShowDonwloadButton (null);
		}

		void ShowDonwloadButton (TweenDelegate.TweenCallback onFinish)
		{
			this.downloadButtonTween.Play (() => {
				this.state = State.Download;
				if (onFinish != null) {
					onFinish ();
				}
			});
		}

		void HideDonwloadButton ()
		{
			this.HideDonwloadButton (null);
		}

		void HideDonwloadButton (TweenDelegate.TweenCallback onFinish)
		{
			this.downloadButtonTween.Play (false, onFinish);
			// Hiding the download button also discards the shot, so every return to Capture starts
			// without one.
			this.ReleaseCaptureResource ();
		}
		#endregion

		#region UID text method
		void ShowUIDText ()
		{
			this.ShowUIDText (null);
		}

		void ShowUIDText (TweenDelegate.TweenCallback onFinish)
		{
			// The end of the UID tween also opens the Capture state.
			this.uidTextTween.Play (() => {
				this.state = State.Capture;
				if (onFinish != null) {
					onFinish ();
				}
			});
		}

		void HideUIDText ()
		{
			this.HideUIDText (null);
		}

		void HideUIDText (TweenDelegate.TweenCallback onFinish)
		{
			this.uidTextTween.Play (false, onFinish);
		}
		#endregion

		IEnumerator TakeCapture (Action onFinish)
		{
			// 画面更新終了を待つ (※ 必須)
			yield return new WaitForEndOfFrame ();

			// The RGB24 texture is sized to the screen, and ReadPixels copies the whole
			// framebuffer from the origin, which is only complete after the end-of-frame wait.
			Texture2D texture = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, false);
			texture.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0, false);
			texture.Apply ();

			// png
			this.captureData = texture.EncodeToPNG ();
			this.captureTex.mainTexture = texture;
			SyAudio.PlaySE ("SE_053");

			// Two linear 0.3 s flash tweens run in sequence, taking alpha to 1 and back to 0 (0.6
			// s in total). The still appears at full flash, and onFinish runs when the sequence
			// completes.
			Sequence sequence = new Sequence (new SequenceParms ().OnComplete (() => {
				onFinish();
			}));
			sequence.Append (HOTween.To (this.flashTex, 0.3f, new TweenParms ().Prop ("alpha", 1.0f).Ease (EaseType.Linear).OnComplete (() => {
				this.captureTex.gameObject.SetActive (true);
			})));
			sequence.Append (HOTween.To (this.flashTex, 0.3f, new TweenParms ().Prop ("alpha", 0.0f).Ease (EaseType.Linear)));
			sequence.Play ();
		}

		IEnumerator DownloadDone (string key)
		{
			// Pairs with DisableProcess in OnDownload and runs before the alert is shown.
			SySingleton<AppSleepHandler>.GetInstance ().EnableProcess ();

			yield return StartCoroutine (Global.SceneManager.InstantiateDialogModal (
				this.alertDialog.gameObject,
				ControllerRequest.Create (new object[]{
				"Text", Localization.instance.Get (key)
			})));
			// Runs only after the alert coroutine has finished.
			HideDonwloadButton (ShowCaptureButton);
		}

		void ReleaseCaptureResource ()
		{
			this.captureTex.gameObject.SetActive (false);
			this.captureData = null;
			// Unity textures are not freed by garbage collection alone, so the capture texture is
			// destroyed explicitly.
			UnityEngine.Object.Destroy (this.captureTex.mainTexture);
		}

		#region callbacl methods
		void Awake ()
		{
			// 画面サイズ指定
			this.captureTex.width = Screen.width;
			this.captureTex.height = Screen.height;
			if (this.uiRootScale == null) {
				this.uiRootScale = FindObjectOfType<UIRootScale> ();
			}
			// When a UIRootScale exists, its manual size replaces the screen size for the still.
			if (this.uiRootScale != null) {
				// UIRoot.scalingStyleがAdaptiveHeightの時対策
				this.captureTex.width = this.uiRootScale.manualWidth;
				this.captureTex.height = this.uiRootScale.manualHeight;
			}

			// uid
			this.uidText.text = Global.UserService.OwnUser.uid.ToString ();
		}

		void OnEnable ()
		{
			this.flashTex.alpha = 0.0f;
			this.captureTex.gameObject.SetActive (false);
			this.ShowCaptureButton ();
			this.ShowCloseButton ();
			this.ShowUIDText ();
		}

		void OnDisable ()
		{
			// OnDisable also runs when a parent is deactivated; clearing activeSelf keeps the
			// overlay off when that parent becomes active again.
			if (this.gameObject.activeSelf) {
				this.gameObject.SetActive (false);
			}
			this.closeButtonTween.ResetPosition ();
			this.captureButtonTween.ResetPosition ();
			this.downloadButtonTween.ResetPosition ();
			this.uidTextTween.ResetPosition ();
			this.state = State.Block;
			this.ReleaseCaptureResource ();
		}
		#endregion

		#region SendMessage methods
		void OnCapture ()
		{
			if (this.state != State.Capture) {
				return;
			}
			this.state = State.Block;

			// The close and capture tweens are reset before the frame is read at the end of this
			// frame, while the UID tween is left as it is.
			this.closeButtonTween.ResetPosition ();
			this.captureButtonTween.ResetPosition ();
			
			StartCoroutine (this.TakeCapture (() => {
				this.ShowCloseButton ();
				this.ShowDonwloadButton ();
			}));
		}

		void OnDownload ()
		{
			if (this.state != State.Download) {
				return;
			}
			this.state = State.Block;

			// Each DisableProcess call is matched by EnableProcess in DownloadDone, which both
			// save callbacks reach.
			SySingleton<AppSleepHandler>.GetInstance ().DisableProcess ();

			NativeCamera nativeCamera = new NativeCamera (this);
			nativeCamera.SaveImageToLibrary (this.captureData);
		}

		void OnClose ()
		{
			switch (this.state) {
			case State.Capture:
				this.state = State.Block;
				this.HideUIDText ();
				this.HideCloseButton ();
				// onClose and the deactivation wait until the capture button's hide tween
				// finishes.
				this.HideCaptureButton (() => {
					if (this.onClose != null) {
						this.onClose ();
					}
					this.gameObject.SetActive (false);
				});
				break;
			case State.Download:
				this.state = State.Block;
				// Closing from Download drops the shot and goes back to Capture without an alert.
				this.HideDonwloadButton (this.ShowCaptureButton);
				break;
			}
		}
		#endregion

		#region INativeCameraHandler implementation

		public void OnPickImageSuccess (byte[] data)
		{
			// do nothing
		}
		public void OnPickImageFail (NativeCameraError error)
		{
			// do nothing
		}
		/// <summary>
		/// Both save outcomes go through DownloadDone; only the alert text key differs.
		/// </summary>
		public void OnSaveImageSuccess ()
		{
			StartCoroutine (this.DownloadDone ("ScreenShot_Success"));
		}

		public void OnSaveImageFail (NativeCameraError error)
		{
			StartCoroutine (this.DownloadDone ("ScreenShot_Failed"));
		}
		#endregion
	}
}
