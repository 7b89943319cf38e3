/*
 * Drives the main header's level, experience, stamina and serving-count displays from the
 * userStruct values. Stamina and experience changes update userStruct, clamp it and redraw through
 * DrawStamina and DrawExp, which either tween a slider with HOTween or set it at once. When
 * IncreaseExp detects a level-up, LevelupRoutine shows the level-up dialog, waits for its
 * callback, reloads the user and rebuilds userStruct. isLevelupDialogActive marks that span, so
 * TryWaitLevelup can wait on it and later experience gains only update the level label. Stamina
 * auto recovery is hooked in Initialize and unhooked in DeInitialize.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using App.Util;
using App.View.Common;
using App.View.Animation;
using App.Controller;
using App.Controller.Common;
using App.Controller.My;
using Sy.Util;

namespace App.View.Navi
{
	/// <summary>
	/// メイン用ヘッダーナビ
	/// </summary>
	public class MainHeaderNavi : NormalHeaderNavi
	{
		// レベル
		[SerializeField] protected UILabel				level				= null;
		// 食べられる量
		[SerializeField] private UILabel				saleNum				= null;
		// 次のレベルまでの経験値
		[SerializeField] private UILabel				exp					= null;
		// 次のレベルアップまでに必要な残り経験値


		[SerializeField] private UILabel				nextExp				= null;

		// スタミナ
		[SerializeField] private UILabel				stamina				= null;
		// タイマー
		[SerializeField] private FormatTimer			staminaRecoveryTimer= null;

		// レベルアップ用マーク
		[SerializeField] private GameObject				levelMark			= null;

		// 「経験値」獲得時のアニメーション (Level:経験値をもらったときのアイコンのアニメーション)

		[SerializeField] protected HeaderIconAnimation	levelIconAnimation	= null;

		// 食べられる量スライダー
		[SerializeField] private UISlider				saleNumSlider		= null;
		// レベルアップ状況スライダー
		[SerializeField] protected UISlider				expSlider			= null;

		// 詳細
		[SerializeField] private GameObject				detail				= null;
		/// <summary>
		/// Plays when the detail panel opens and is reset when it closes.
		/// </summary>
		[SerializeField] private TweenScale				tweenScale			= null;
		/// <summary>
		/// Disabled while the detail panel is open, so the opening tap area cannot fire again until
		/// OnCloseDetail restores it.
		/// </summary>
		[SerializeField] private BoxCollider			showDetailCollider	= null;
		
		// レベルアップダイアログ
		[SerializeField] private ChefLevelupDialogController levelupDialog = null;

		public delegate void OnLevelupDone();

		// レベルアップした瞬間に呼ばれる
		public event OnLevelupDone onLevelupDone;

		// 自動回復処理
		private AppStaminaAutoRecovery staminaAutoRecovery;

		// レベルアップダイアログの表示フラグ
		private bool isLevelupDialogActive = false;

		protected override void Initialize()
		{
			base.Initialize();

			staminaAutoRecovery = SySingleton<AppStaminaAutoRecovery>.GetInstance();
			// This is an assignment, not +=, so it replaces any handler already set on the shared
			// recovery object.
			staminaAutoRecovery.onFinished = IncreaseAutoRecoveryStamina;
		}

		protected override void DeInitialize()
		{
			base.DeInitialize();
			if (staminaAutoRecovery != null) {
				// Cleared so recovery ticks stop reaching a header that has been disabled or
				// destroyed.
				staminaAutoRecovery.onFinished = null;
			}
		}

		protected override void InitialDraw()
		{
			base.InitialDraw();
			this.level.text = userStruct.level.ToString();
			DrawExp(false);
			DrawStamina(false);
			detail.SetActive(false);
		}

		public sealed override GameObject GetLevelMark()
		{
			return levelMark;
		}

		public sealed override void IncreaseStamina(int stamina)
		{
			if (stamina == 0) return;
			Global.UserService.ReloadOwnUser = true;
			userStruct.stamina += stamina;
			// Example: stamina 8, max 10, +5 gives 13, clamped to 10; OnUpdateStamina still
			// receives the requested 5, not the 2 actually applied.
			if (userStruct.stamina >= userStruct.max_stamina) {
				userStruct.stamina = userStruct.max_stamina;
			}

			OnUpdateStamina(stamina);
			DrawStamina();
		}

		public sealed override void DecreaseStamina(int stamina)
		{
			if (stamina == 0) return;
			userStruct.stamina -= stamina;
			if (userStruct.stamina < 0) {
				userStruct.stamina = 0;
			}

			// Negated so OnUpdateStamina always receives a signed change, negative for a loss.
			OnUpdateStamina(stamina * -1);
			DrawStamina();
		}

		private void IncreaseAutoRecoveryStamina(int stamina)
		{
			// Adds to the service's own user as well as to userStruct through IncreaseStamina, so
			// both copies move together.
			Global.UserService.OwnUser.Stamina += stamina;
			IncreaseStamina(stamina);
		}

		public override void IncreaseExp(int exp)
		{
			if (exp == 0) return;
			SyAudio.PlaySE("SE_015");

			this.userStruct.exp += exp;

			levelIconAnimation.gameObject.SetActive(true);

			// レベルアップ
			bool isLevelup = Global.UserService.OwnUser.CheckLevelup(this.userStruct.exp, this.userStruct.level);
			// While a dialog is already open, only the level label changes here; the routine
			// redraws experience from the reloaded data when it ends.
			if (isLevelupDialogActive == false) {
				DrawExp();
				if (isLevelup) {
					StartCoroutine(LevelupRoutine());
				}
			} else {
				if (isLevelup) {
					this.level.text = Global.UserService.OwnUser.level.ToString();
				}
			}
		}

		public sealed override IEnumerator TryWaitLevelup()
		{
			// Yields once per frame until LevelupRoutine clears the flag, and ends at once when no
			// dialog is showing.
			while (isLevelupDialogActive) {
				yield return 0;
			}
			yield break;
		}

		protected IEnumerator LevelupRoutine()
		{
			this.isLevelupDialogActive = true;

			this.level.text = Global.UserService.OwnUser.level.ToString();

			userStruct.level += 1;

			bool waitFlag = false;
			// The dialog receives this handler under "OnLevelupDone"; the loop below polls each
			// fixed update until the handler sets waitFlag.
			System.Action handler = delegate {
				waitFlag = true;
			};
			Global.SceneManager.InstantiateDialog(levelupDialog.gameObject, ControllerRequest.Create("OnLevelupDone", handler));
			while (waitFlag == false) {
				yield return new WaitForFixedUpdate();
			}
			Global.SceneManager.RemoveDialog(levelupDialog.levelupResultDialog.gameObject);
			// Clearing the booking lets TryLevelupAppoint book the next level-up.
			this.isLevelupDialogAppointed = false;

			Global.UserService.ReloadOwnUser = true;
			// データの再取得
			yield return StartCoroutine(Global.UserService.RequestOwnUser());

			// Rebuilding from the reloaded user replaces every local increment made since the last
			// load.
			userStruct = new UserStruct(Global.UserService.OwnUser);

			// Setting the slider to empty first makes DrawExp's tween run up from zero for the new
			// level.
			if (this.nextRelativeExp != 0) this.expSlider.value = 0;
			this.level.text = userStruct.level.ToString();

			this.PlayStaminaFullAnimation();

			this.DrawExp();
			this.DrawStamina();

			if (this.onLevelupDone != null) {
				onLevelupDone();
			}

			this.isLevelupDialogActive = false;
		}

		protected void DrawExp()
		{
			DrawExp(true);
		}

		protected void DrawExp(bool isPlayAnimation)
		{
			// Example: exp 120 with nextAbsoluteExp 100 shows "100/100".
			int displayExp = (userStruct.exp <= this.nextAbsoluteExp ?
				userStruct.exp : this.nextAbsoluteExp);
			this.exp.text = string.Format("{0}/{1}",
				 displayExp, this.nextAbsoluteExp);

			this.nextExp.text = this.nextRelativeExp.ToString();

			if (isPlayAnimation == true)
			{
				this.PlaySliderAnimation(this.expSlider, this.nextExpRate);
			}
			else
			{
				this.expSlider.value = this.nextExpRate;
			}
		}

		protected void DrawStamina()
		{
			DrawStamina(true);
		}

		protected void DrawStamina(bool isPlayAnimation)
		{
			// 所持スタミナと最大スタミナから提供可能数を算出(icon表示)
			// 所持スタミナ/最大スタミナ(文字表示)

			float consumeStamina = Global.UserService.OwnUser.GetConsumeStamina();
			int consumeSum = 0;
			int maxConsumeSum = 0;

			// With a zero or negative cost, both counts stay 0 and the slider is drawn empty, so
			// no division by zero happens.
			if (consumeStamina > 0) {
				// Example: stamina 25, max 40, cost 10 gives 2 servings of a possible 4, and the
				// slider shows 0.5.
				consumeSum = Mathf.FloorToInt(userStruct.stamina / consumeStamina);
				maxConsumeSum = Mathf.FloorToInt(userStruct.max_stamina / consumeStamina);
			}

			// 画面に描画
			stamina.text = string.Format("{0}/{1}", userStruct.stamina, userStruct.max_stamina);
			saleNum.text = consumeSum.ToString();

			float sliderValue = (maxConsumeSum <= 0 ? 0 : Mathf.Clamp01(((float)consumeSum / maxConsumeSum)));
			if (isPlayAnimation == true)
			{
				this.PlaySliderAnimation(this.saleNumSlider, sliderValue);
			}
			else
			{
				this.saleNumSlider.value = sliderValue;
			}

			// 全回復までの残り時間を表示
			if (staminaRecoveryTimer != null) {

				// The existing timer is reused and stopped before being reset to the seconds until
				// full, then restarted.
				Timer timer = staminaRecoveryTimer.Timer();
				if (staminaRecoveryTimer.IsPlaying() == true) {
					staminaRecoveryTimer.Stop();
				}
				
				if (timer == null) {
					timer = new Timer();
				}

				timer.Initialize(Global.UserService.OwnUser.StaminaFullRemainingSeconds());
				staminaRecoveryTimer.Initialize(timer);
				staminaRecoveryTimer.Play();
			}
		}

		public sealed override void TryLevelupAppoint(int addExp)
		{
			if (isLevelupDialogAppointed) {
				return;
			}
			// Books a level-up when the current exp plus addExp would reach the next level; once
			// booked, later calls return early until LevelupRoutine clears it.
			isLevelupDialogAppointed = Global.UserService.OwnUser.CheckLevelup(userStruct.exp + addExp, userStruct.level);
		}

		public sealed override void RecoverStamina(int recoverdStamina)
		{
			// The argument is an absolute target: target 40 with current 25 adds 15, and a lower
			// target subtracts through a negative increase.
			int recoverdValue = recoverdStamina - userStruct.stamina;
			IncreaseStamina(recoverdValue);
			PlayStaminaFullAnimation();
			DrawStamina();
		}

		private void PlaySliderAnimation(UISlider slider, float value)
		{
			// Tweens to the absolute value over one second with ease-out cubic; false marks the
			// value as non-relative.
			HOTween.To(slider, 1f, new TweenParms().Prop("value", value, false).Ease(EaseType.EaseOutCubic));
		}

		// 体力全回復エフェクト
		private void PlayStaminaFullAnimation()
		{
		}

		// 詳細画面表示
		private void Update()
		{
			if (detail.activeSelf == false) {
				return;
			}

			// While the detail panel is open, any mouse click or single new touch anywhere closes
			// it.
			if ((Input.GetMouseButtonDown(0)) || (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began)) {
				OnCloseDetail();
			}
		}

		private void OnShowDetail()
		{
			showDetailCollider.enabled = false;
			detail.SetActive(true);
			tweenScale.Play();
		}

		private void OnCloseDetail()
		{
			detail.SetActive(false);
			tweenScale.Reset();
			showDetailCollider.enabled = true;
		}

		protected override void OnToScreenShot()
		{
			base.OnToScreenShot();

			// Screenshot mode on MyBaseController is switched only in the Myroom scene.
			if (sceneType == HeaderNavi.SceneType.Myroom) {
				MyBaseController.getMyBaseController().SetScreenShotMode(true);
			}
		}

		protected override void OnEndScreenShot()
		{
			base.OnEndScreenShot();

			if (sceneType == HeaderNavi.SceneType.Myroom) {
				MyBaseController.getMyBaseController().SetScreenShotMode(false);
			}
		}
	}
}
