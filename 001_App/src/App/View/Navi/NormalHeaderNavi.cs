/*
 * Adds peco and diamond displays to a header. Each method writes userStruct first and then the
 * matching label, and increases also play a sound and start the icon animation. Decreases and
 * UpdatePeco clamp at zero, UpdateDiamond ignores negative input, and zero changes return early.
 */
using UnityEngine;
using App.View.Animation;
using Sy.Util;

namespace App.View.Navi
{
	/// <summary>
	/// 「うまりょく」「ダイヤ」を表現する
	/// </summary>
	public abstract class NormalHeaderNavi : HeaderNavi
	{
		/// <summary>
		/// うまりょく
		/// </summary>
		[SerializeField] private UILabel peco = null;
		/// <summary>
		/// ダイヤ
		/// </summary>
		[SerializeField] private UILabel diamond = null;

		/// <summary>
		/// うまりょくの通知マーク
		/// </summary>
		[SerializeField] private GameObject pecoMark = null;
		/// <summary>
		/// ダイヤの通知マーク
		/// </summary>
		[SerializeField] private GameObject diamondMark = null;

		/// <summary>
		/// 「うまりょく」獲得時のアニメーション
		/// </summary>
		[SerializeField] private HeaderIconAnimation pecoIconAnimation = null;

		/// <summary>
		/// 「ダイヤ」獲得時のアニメーション
		/// </summary>
		[SerializeField] private HeaderIconAnimation diamondIconAnimation = null;

		protected override void InitialDraw()
		{
			base.InitialDraw();
			// Shows the starting values once the base drawing is done.
			this.peco.text = userStruct.peco.ToString();
			this.diamond.text = userStruct.diamond.ToString();
		}

		public sealed override GameObject GetPecoMark()
		{
			return this.pecoMark;
		}

		public sealed override GameObject GetDiamondMark()
		{
			return this.diamondMark;
		}

		public override sealed void UpdatePeco(int peco)
		{
			// A negative value is stored as 0, whereas UpdateDiamond keeps the old value for
			// negative input.
			if (peco < 0) {
				peco = 0;
			}

			this.userStruct.peco = peco;
			this.peco.text = userStruct.peco.ToString();
		}

		public sealed override void IncreasePeco(int peco)
		{
			if (peco == 0) return;
			// A negative argument also takes this path, lowering the value while still playing the
			// sound and animation.
			SyAudio.PlaySE("SE_015");

			this.userStruct.peco += peco;
			this.peco.text = userStruct.peco.ToString();

			// エフェクト開始
			pecoIconAnimation.gameObject.SetActive(true);
		}

		public sealed override void DecreasePeco(int peco)
		{
			if (peco == 0) return;

			this.userStruct.peco -= peco;
			// Example: 50 peco minus 80 gives -30, stored and shown as 0.
			this.userStruct.peco = this.userStruct.peco < 0 ? 0 : this.userStruct.peco;
			this.peco.text = userStruct.peco.ToString();
		}

		public sealed override void UpdateDiamond(int diamond)
		{
			if (diamond < 0) return;
			userStruct.diamond = diamond;
			this.diamond.text = userStruct.diamond.ToString();
		}

		public sealed override void IncreaseDiamond(int diamond)
		{
			if (diamond == 0) return;
			SyAudio.PlaySE("SE_015");

			this.userStruct.diamond += diamond;
			this.diamond.text = userStruct.diamond.ToString();

			// エフェクト開始
			diamondIconAnimation.gameObject.SetActive(true);
		}

		public sealed override void DecreaseDiamond(int diamond)
		{
			if (diamond == 0) return;

			this.userStruct.diamond -= diamond;
			this.userStruct.diamond = this.userStruct.diamond < 0 ? 0 : this.userStruct.diamond;
			this.diamond.text = userStruct.diamond.ToString();
		}
	}
}
