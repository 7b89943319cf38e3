/*
 * Scales the opening movie player object to match the UI root's manual width while keeping the
 * movie's aspect ratio. It does this first for 720×960 in Awake, and again whenever UpdateView
 * finds positive movieWidth and movieHeight values.
 */
using UnityEngine;

namespace App.View.Top
{
	public class OpeningMovieView : ViewBase
	{
		/// <summary>
		/// uGUI座標スケール値から、NGUI座標スケール値への変換係数
		/// </summary>
		private const float scaleToNGUI = 0.1f;

		/// <summary>
		/// 動画サイズの初期設定
		/// </summary>
		[SerializeField]
		private UIRootScale uiRootScale;

		/// <summary>
		/// 動画のRoot
		/// </summary>
		[SerializeField]
		private GameObject playerGo;

		public override void Awake()
		{
			base.Awake();

			// 暫定的にアスペクト比変更の場合を考慮して初期状態の動画を設定
			ResizePlayer(720, 960);
		}

		public override void UpdateView()
		{
			object oWidth = Get("movieWidth");
			object oHeight = Get("movieHeight");
			if(oWidth != null && oHeight != null) {
				// The values must be boxed ints; any other boxed type makes these casts throw
				// InvalidCastException.
				int width = (int)oWidth;
				int height = (int)oHeight;
				if(width > 0 && height > 0) {
					ResizePlayer(width, height);
				}
			}
		}

		private void ResizePlayer(int movieWidth, int movieHeight)
		{
			// x works out to manualWidth × 0.1 and z to movieHeight × manualWidth / movieWidth ×
			// 0.1; y stays 1. With a manual width of 640 and a 720×960 movie, x is 64 and z is
			// about 85.3.
			float scale = ((float)uiRootScale.manualWidth / movieWidth) * scaleToNGUI;
			float aspectRatio = movieHeight / (float)movieWidth;
			float baseWidth = movieWidth;
			float baseHeight = baseWidth * aspectRatio;

			playerGo.transform.localScale = new Vector3(baseWidth * scale, 1, baseHeight * scale);
		}
	}
}
