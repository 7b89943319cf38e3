/*
 * Debug button that asks the character preview controller to dress the debug avatar with the
 * texture size, pixel size and character number set in the inspector.
 */
using UnityEngine;
using App.View;
using App.View.Common;

namespace App.View.DebugTool
{
	public class CharaTextureSizeButtonView : ViewBase
	{
		[SerializeField] protected int TextureSize;					//指定したいテクスチャサイズ
		[SerializeField] protected int pixelSize;					//テクスチャのデフォルトピクセルサイズ
		[SerializeField] protected int charaNumber=-1;				//描画対象のキャラクター（画像要求に行く時に必要）
		
		/// <summary>
		/// 本当は親クラスにやらせたかったけど色々（競合とか）で
		/// おかしかったのでこの子のボタンだけ衣装切り替えするようにした。
		/// </summary>
		public void Submit()
		{
			// Any other controller type makes cv null, and the next call throws.
			var cv = this.controller as App.Controller.DebugTool.CharaPreviewDebugController;
			cv.DressUpDebugAvatar(this.TextureSize,this.pixelSize,this.charaNumber);
		}

		public override void UpdateView()
		{
		}
	}

}
