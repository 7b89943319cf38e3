/*
 * Runs the roulette dialog: it loads a Roulette model, spins on a flick, shows the won reward and
 * then closes itself. OnLoad sets up the chart view from the colour, label and event-line tables,
 * converts the roulette reward into a common Reward, and enables the flick area. StartRoulette
 * disables that area and runs RouletteRoutine. RouletteRoutine plays the spin, shows a reward
 * animation for up to two seconds, fades the roulette, opens the result dialog and closes this
 * dialog.
 */
using UnityEngine;
using App.Service;
using System.Collections;
using App.View.Floor.Events;
using App.Model.Floor.Events;
using Holoville.HOTween;
using System.Collections.Generic;
using App.Controller.Common;
using App.View.Common.Bind;


namespace App.Controller.Floor
{
        
    /// <summary>
    /// ルーレットイベント
    /// </summary>
	public class FloorRouletteController : DialogController {

		[SerializeField]
		protected RouletteChartView rouletteView;

		[SerializeField]
		protected GameObject flickCollider;

		[SerializeField]
		protected RouletteResultDialogController result;
		
		// ダイアログに表示するアニメーション 獲得品表示
		[SerializeField]
		protected GameObject itemResultAnimation;

		/// <summary>
		/// ルーレットのセグメント 背景色設定
		/// </summary>
		[SerializeField]
		protected RouletteColor[] colors = new RouletteColor[] {
			new RouletteColor(RouletteBonusType.Default, Color.white),
			new RouletteColor(RouletteBonusType.Diamond, Color.magenta),
			new RouletteColor(RouletteBonusType.Exp, Color.blue),
			new RouletteColor(RouletteBonusType.Peco, Color.red),
			new RouletteColor(RouletteBonusType.StaminaRecover, Color.green),
		};

		/// <summary>
		/// ルーレットのセグメント ラベル設定
		/// </summary>
		[SerializeField]
		protected RouletteBonusLabel[] labels = new RouletteBonusLabel[] {
			new RouletteBonusLabel(RouletteBonusType.Default, string.Empty),
			new RouletteBonusLabel(RouletteBonusType.Diamond, "ダイアモンド獲得"),
			new RouletteBonusLabel(RouletteBonusType.Exp, "シェフ経験値獲得"),
			new RouletteBonusLabel(RouletteBonusType.Peco, "ペコ獲得"),
			new RouletteBonusLabel(RouletteBonusType.StaminaRecover, "体力回復"),
		};

		/// <summary>
		/// 各セグメント側面でのイベントの起こり方
		/// ex)
		/// {90f}
		///   ↓
		/// ⅠⅡⅢⅣⅤⅥⅠ
		/// 6213651236251
		/// ||||||||||||
		/// </summary>
		/// <value>The event line.</value>
		[SerializeField]
		protected float[] eventLine = new float[] {90f};
		
		[SerializeField]
		private UIPanel mainPanel;

		private App.Service.FloorService floorService;

		private Roulette roulette;

		private App.Model.Common.Reward reward;

		/// <summary>
		/// 前画面からのリクエスト
		/// </summary>
		/// <returns>The load.</returns>
		/// <param name="request">Request.</param>
		public override IEnumerator OnLoad(ControllerRequest request) {
			rouletteView.Initialize(colors, eventLine, labels);
			roulette = request.Get<Roulette>("Roulette");
			// Stamina-recover rewards carry their amount in recover and other rewards in
			// reward_num. For example, a stamina reward with recover 30 gives a Reward with num
			// 30.
			int rewardValue = roulette.reward.IsStaminaRecover() ? roulette.reward.recover : roulette.reward.reward_num;
			reward = new App.Model.Common.Reward {
				type = roulette.reward.reward_type,
				comment = roulette.reward.comments,
				num = rewardValue
			};

			// The panel is refreshed and made fully opaque, since a previous spin dimmed it to
			// 0.33.
			mainPanel.Refresh();

			mainPanel.alpha = 1f;
			dispatcher.Set("Roulette", roulette);
			dispatcher.Notify();
			flickCollider.SetActive(true);
			yield return 0;
		}
		
		public override IEnumerator OnUnload() {
			yield return 0;
		}
		
		/// <summary>
		/// ルーレット終了の為のダイアログ表示管理コルーチン
		/// 条件を満たした場合は、前画面に戻る
		/// </summary>
		/// <returns>The roulette routine.</returns>
		protected IEnumerator RouletteRoutine(float distance) {

			// 結果を表示し終わったら消す
			yield return StartCoroutine(rouletteView.RouletteAnimation(distance));
				
			// 結果表示
				yield return new WaitForSeconds(0.25f);
				bool waitAnimation = true;
				// The reward animation is created under contentTop and moved to the roulette's
				// position.
				GameObject itemGetAnimation = Global.SceneManager.InstantiateDialog(itemResultAnimation, ControllerRequest.Create("Reward", reward), contentTop.gameObject);
				float endTime = 2.0f;
				itemGetAnimation.transform.localPosition = rouletteView.transform.localPosition;
				RewardGetDialogController getDialog = itemGetAnimation.GetComponent<RewardGetDialogController>();
				// Closing the animation dialog by any means ends the wait loop below.
				getDialog.onUnload += () => {
					waitAnimation = false;
				};
			
				mainPanel.Refresh();
				mainPanel.SetAlphaRecursive(1f, true);
				// Dims the roulette panel to 0.33 over 0.25 seconds behind the reward animation.
				HOTween.To(mainPanel, 0.25f, new TweenParms().Prop("alpha", 0.33f).Ease(EaseType.EaseInOutCubic));
				while (waitAnimation) {
					endTime -= Time.deltaTime;
					// After 2.0 seconds the animation dialog is closed here, so the routine waits
					// no longer than that.
					if (endTime <= 0) {
						Global.SceneManager.CloseDialog(getDialog);
						break;
					}
					yield return new WaitForFixedUpdate();
				}
			
			// フェード
			yield return StartCoroutine(HideRoulette());
			
			// reuslt表示
			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(result.gameObject,
				ControllerRequest.Create("Reward", reward), contentTop.gameObject));
			// Closes the roulette only after the result dialog has been closed.
			Global.SceneManager.CloseDialog(this);
			
					
		}

		public void StartRoulette (float distance) {
			// Turning the flick area off before starting keeps a second flick from starting
			// another spin.
			flickCollider.SetActive(false);
			StartCoroutine(RouletteRoutine(distance));
		}
		
		// フェードパネル消す
		public IEnumerator HideRoulette() {
			yield return StartCoroutine(rouletteView.Fade(FadeAnimation.FadeType.OUT));
		}
	}
}
