/*
 * Shows one present in the present list and lets the user receive it. UpdateWidget binds a
 * PresentBox and fills whichever labels, reward image and receive button the prefab assigns.
 * Receive passes the present to MyPresentController.OnReceive as a coroutine. When the present can
 * be received, it fades the button and plays the base class's drop effect. The receiving flag and
 * the disabled button collider block repeated taps until the row is bound to a different model.
 */
using UnityEngine;
using Util;
using App.Controller.My;
using App.Model.Myrstn;
using App.View.Common;

namespace App.View.My
{
	public class PresentItemView : PresentItemViewBase
	{
		//--------------------------------
		// インスペクターから指定
		//--------------------------------

		[SerializeField]
		protected ButtonPresentReceiveView button = null; // 受取ボタン

		[SerializeField]
		protected TextView type = null; // プレゼントの種類(コメントから分割)

		[SerializeField]
		protected TextView name = null; // プレゼント名

		[SerializeField]
		protected TextView message = null; // プレゼントのメッセージ文

		[SerializeField]
		protected TextView date = null; // 表示日

		[SerializeField]
		protected TextView remainDate = null; // 期限日

		[SerializeField]
		protected RewardImageView rewardImage = null; // 報酬画像


		//--------------------------------
		// プライベート
		//--------------------------------

		protected PresentBox present = null; //プレゼント情報

		/// <summary>
		/// Set by Receive; cleared in UpdateWidget only when a different model is bound.
		/// </summary>
		private bool receiving = false; //受け取り中


		//--------------------------------
		// Widget Interface
		//--------------------------------

		public override void Awake()
		{
			base.Awake();
		}

		public override void UpdateWidget(Model.ModelBase model)
		{
			// 自分自身のModelを保存しておく
			this.model = model;

			// このViewに関わるModelを取り出す
			if (present != model) {
				// A pooled row bound to another present takes taps again.
				receiving = false;
				button.collider.enabled = true;
				button.ResetFade();
			}
			// The model must be a PresentBox, because the steps below dereference present without
			// a null check.
			present = model as PresentBox;

			// タイプ
			if(type != null) {
				// Each label is optional in the prefab; labels left unassigned are skipped.
				type.text = present.TypeName();
			}

			// プレゼント名
			if(name != null) {
				name.text = present.DisplayName();
			}

			// メッセージ
			if(message != null) {
				message.text = present.description;
			}

			// 操作日
			if(date != null) {
				// The timestamp is formatted from its string form with format option 0, like
				// remainDate below.
				date.text = StringHelper.Date2FormatString(present.timestamp.ToString(), 0);
			}

			// 報酬画像
			var reward = new Model.Common.Reward();
			// A Reward is built from the present's target id and type so the reward image can
			// resolve its picture.
			reward.id = present.target_id.ToString();
			reward.type = present.type;
			if(rewardImage != null) {
				rewardImage.UpdateView(reward, false);
			}

			// 期限日
			if(remainDate != null) {
				remainDate.text = StringHelper.Date2FormatString(present.remainDate.ToString(), 0);
			}

			// 操作ボタン
			button.UpdateWidget(this);
		}
		public void Receive()
		{
			// Guards against double taps; the flag is never cleared here, so each row can receive
			// only once per bound present.
			if(this.receiving) return;
			this.receiving = true;

			// Turning off the collider keeps the button from registering more taps while
			// receiving.
			button.collider.enabled = false;

			var controller = GetController() as MyPresentController;
			// StartCoroutine runs OnReceive up to its first yield before the check below, so
			// CanReceive sees whatever state that first segment leaves.
			StartCoroutine(controller.OnReceive(present));

			// Only a receivable present fades its button and plays the drop; otherwise the row
			// stays locked.
			if(present.CanReceive()) {
				FinishRecive();
			}
		}

		protected override string GetPresentType()
		{
			// The base class matches this string against peco, exp or diamond to choose the
			// effect.
			return present.type;
		}

		protected override int GetPresentNum()
		{
			return present.target_num;
		}

		protected override GameObject GetDropTarget()
		{
			// The receive button is where the drop effect starts.
			return button.gameObject;
		}


		//--------------------------------
		// プレゼント受取完了（目標まで到達）
		//--------------------------------
		private void FinishRecive()
		{
			// Fades the button out and plays the reward effect for this present's type and amount.
			button.FadeOut();
			PlayDrop();
		}


	}
}
