using UnityEngine;

namespace App.View
{
	/// <summary>
	/// UIの基準サイズ。幅は固定で、高さは画面のアスペクト比に合わせる
	/// </summary>
	public class UIRootScale : MonoBehaviour
	{
		[SerializeField]
		private int baseWidth = 640;

		public int manualWidth
		{
			get { return baseWidth; }
		}

		// 640 wide on a 640x1136 screen gives 1136.
		public int manualHeight
		{
			get { return Mathf.RoundToInt(baseWidth * (float)Screen.height / Screen.width); }
		}
	}
}
