/*
 * Tutorial version of the main header that replaces loaded level data with fixed tables: level 1
 * needs 5 experience and later levels 17, with maximum stamina 10 or 12. Initialize builds
 * userStruct from inspector start values and does not call the base Initialize, so the stamina
 * auto-recovery hook is never set. IncreaseExp only adds and redraws, and the tutorial flow calls
 * Levelup and RecoverStaminaFull itself.
 */
using UnityEngine;
using Sy.Util;

namespace App.View.Navi
{
	public class TutorialMainHeaderNavi : MainHeaderNavi
	{
		#region レベルアップ必要最低限経験値(チュートリアル時は固定値)
		private const int EXP_LV2 = 5;
		private const int EXP_LV3 = 17;
		#endregion

		#region 最大スタミナ(チュートリアル時のレベルは固定)
		private const int MAX_STAMINA_LV1 = 10;
		private const int MAX_STAMINA_LV2 = 12;
		#endregion

		/// <summary>
		/// チュートリアル開始時のダイヤ
		/// </summary>
		[SerializeField] private int startDiamond = 0;
		/// <summary>
		/// チュートリアル開始時の経験値
		/// </summary>
		[SerializeField] private int startExp = 0;
		/// <summary>
		/// チュートリアル開始時のレベル
		/// </summary>
		[SerializeField] private int startLevel = 1;
		/// <summary>
		/// チュートリアル開始時のうまりょく
		/// </summary>
		[SerializeField] private int startPeco = 3000;
		/// <summary>
		/// チュートリアル開始時のスタミナ
		/// </summary>
		[SerializeField] private int startStamina = 10;

		#region override プロパティ
		protected override int nextAbsoluteExp
		{
			get
			{
				// Any level other than 1 uses the level-3 threshold.
				return userStruct.level != 1 ? EXP_LV3 : EXP_LV2;
			}
		}

		protected override int nextRelativeExp
		{
			get
			{
				// Example: level 1 with 3 exp gives 5 - 3 = 2; exp past the threshold gives 0.
				return Mathf.Max(0, this.nextAbsoluteExp - userStruct.exp);
			}
		}

		protected override float nextExpRate
		{
			get
			{
				int gap = userStruct.level != 1 ? EXP_LV3 : EXP_LV2;
				// Continuing the example: 1 - 2/5 = 0.6 of the bar filled.
				return (1f - Mathf.Clamp((float)this.nextRelativeExp / gap, 0f, 1f));
			}
		}

		#endregion

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Initialize()
		{
			userStruct = new UserStruct
			{
				level = this.startLevel,
				peco = this.startPeco,
				diamond = this.startDiamond,
				exp = this.startExp,
				stamina = this.startStamina,
				max_stamina = this.startLevel != 1 ? MAX_STAMINA_LV2 : MAX_STAMINA_LV1
			};

			this.InitialDraw();
			
			if (sceneType == SceneType.Myroom) {
				this.Title = Global.UserService.OwnUser.nickname;
			}
		}

		/// <summary>
		/// 経験値加算(チュートリアル用に簡易に作成)
		/// </summary>
		public override void IncreaseExp(int exp)
		{
			// No level-up check is made here, so the level changes only through Levelup.
			if (exp == 0) return;
			SyAudio.PlaySE("SE_015");

			userStruct.exp += exp;

			levelIconAnimation.gameObject.SetActive(true);
			DrawExp();
		}

		/// <summary>
		/// レベルアップ(チュートリアル用に簡易に作成)
		/// </summary>
		public void Levelup()
		{
			// Always sets level 2 and refills stamina to 12; the slider reset makes DrawExp tween
			// up from empty.
			userStruct.level = 2;
			userStruct.max_stamina = MAX_STAMINA_LV2;
			userStruct.stamina = userStruct.max_stamina;
			this.expSlider.value = 0f;
			this.level.text = userStruct.level.ToString();

			this.DrawExp();
			this.DrawStamina();
		}

		/// <summary>
		/// スタミナ回復エフェクト(チュートリアル用に簡易に作成)
		/// </summary>
		public void RecoverStaminaFull()
		{
			// Passes max_stamina as the absolute target, so RecoverStamina adds exactly the
			// missing amount.
			RecoverStamina(this.userStruct.max_stamina);
		}

		public void UpdateTitle(string titleKey)
		{
			// The key is looked up in the localization table before display.
			Title = Localization.instance.Get(titleKey);
		}
	}
}
