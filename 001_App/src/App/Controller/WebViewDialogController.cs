using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using App.Util;
using Sy;

namespace App.Controller
{
	/// <summary>
	/// A dialog holding a page of the game's web site, shown by the device's web view inside the
	/// margins (in pixels of the 640-wide UI). The page is given by path: a full http URL, or a
	/// path on the API server.
	/// </summary>
	public class WebViewDialogController : DialogController
	{
		protected const float UI_WIDTH = 640f;

		[SerializeField] protected CameraRect cameraRect;

		public string url;
		public string path;

		public int marginTop;
		public int marginLeft;
		public int marginRight;
		public int marginBottom;

		protected int[] modifiedMargins = new int[4];
		protected Action onWebViewClose;

		public override IEnumerator OnLoad(ControllerRequest request)
		{
			if (request != null) {
				string requestPath = request.Get<string>("Path");
				if (!string.IsNullOrEmpty(requestPath)) {
					path = requestPath;
				}
				onWebViewClose = request.Get<Action>("OnWebViewClose");
			}

			url = path;
			if (!string.IsNullOrEmpty(path) && !Regex.IsMatch(path, "^http")) {
				url = new SyApi().GetApiUrl(path);
			}

			SetMargins();
			// The platform's web view shows the page over the dialog, until the dialog closes.
			new Sollevik.WebView().Open<Sollevik.Model>(url, null, null, null);
			yield return 0;
		}

		/// <summary>
		/// Turns the margins into screen pixels for the web view. Subclasses set their margins
		/// first and then call this.
		/// </summary>
		protected virtual void SetMargins()
		{
			modifiedMargins = GetModifiedMargins();
		}

		/// <summary>
		/// The margins in screen pixels, as [top, left, bottom, right]; a camera narrower than the
		/// screen adds its side bars to left and right. A camera not yet awake (the dialog is still
		/// hidden while it loads) counts as the whole screen.
		/// </summary>
		public int[] GetModifiedMargins()
		{
			float scale = Screen.width / UI_WIDTH;
			float side = 0f;
			if (cameraRect != null && cameraRect.isActiveAndEnabled) {
				float cameraWidth = cameraRect.GetPixcelDimensions()[0];
				scale = cameraWidth / UI_WIDTH;
				side = (Screen.width - cameraWidth) / 2f;
			}
			return new int[4] {
				Mathf.RoundToInt(marginTop * scale),
				Mathf.RoundToInt(marginLeft * scale + side),
				Mathf.RoundToInt(marginBottom * scale),
				Mathf.RoundToInt(marginRight * scale + side),
			};
		}

		/// <summary>
		/// Closes the page and the dialog, then calls back whoever opened it.
		/// </summary>
		public void CloseDialog()
		{
			Global.SceneManager.CloseDialog(this);
			if (onWebViewClose != null) {
				Action callback = onWebViewClose;
				onWebViewClose = null;
				callback();
			}
		}
	}
}
