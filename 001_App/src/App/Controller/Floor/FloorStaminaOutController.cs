/*
 * Runs the dialog shown when stamina runs out, which offers recovery by hearts or by diamonds,
 * either as a single step or as a full recovery. OnLoad attaches the stamina gauge to the header,
 * starts the display timer and the full-recovery timer, and calls SwitchView to pick the heart or
 * diamond panel and fill in the button costs. FixedUpdate then keeps the full-recovery diamond
 * price current by recomputing it from the timer and pushing changes to the bindings. A recovery
 * button runs OnClickRecoverStamina, which calls the recovery request, updates the user and the
 * header, and closes the dialog. OnUnload moves the gauge back off screen.
 */
using System.Collections;
using App.Model;
using App.Util;
using App.View.Animation;
using App.View.Common;
using App.View.Navi;
using Sy.Util;
using UnityEngine;
using TimeshortService = App.Service.TimeshorteningService;

namespace App.Controller.Floor
{
	/// <summary>
	/// スタミナ切れダイアログ用コントローラー
	/// </summary>
	public class FloorStaminaOutController : DialogController
	{
		/// <summary>
		/// 回復方法
		/// </summary>
		public enum RecoverType
		{
			/// <summary> ダイヤ </summary>
			Diamond,
			/// <summary> ダイヤ(時短) </summary>
			DiamondAll,
			/// <summary> ハート </summary>
			Heart,
			/// <summary> ハート(時短) </summary>
			HeartAll
		}

		/// <summary> contentTop </summary>
		[SerializeField]
		protected GameObject content;

		/// <summary> ダイヤ獲得ダイアログ </summary>
		[SerializeField]
		protected GameObject shopCoinDialog;

		/// <summary> ゲージアンカー </summary>
		[SerializeField]
		protected UIAnchor gaugeAnchor;

		/// <summary> ゲージ位置 </summary>
		[SerializeField]
		protected Vector2 gaugePosition;

		/// <summary> ゲージ位置Hide </summary>
		[SerializeField]
		protected Vector3 hidePosition;

		/// <summary> 回復時間Timer </summary>
		[SerializeField]
		protected FormatTimer recoveryTimer;

		/// <summary> TimeshortStaminaPopup </summary>
		[SerializeField]
		protected GameObject TimeshortStaminaPopup;

		/// <summary> ハート切れパネル </summary>
		[SerializeField]
		protected GameObject panelHeart;

		/// <summary> ダイヤ切れパネル </summary>
		[SerializeField]
		protected GameObject panelDiamond;

		/// <summary> ハートは足りるよ ボタンユニット </summary>
		[SerializeField]
		protected GameObject panelHeartUnit;

		/// <summary> ダイヤが足りるよ ボタンユニット </summary>
		[SerializeField]
		protected GameObject panelDiamondUnit;

		/// <summary> ダイヤはありません ボタン </summary>
		[SerializeField]
		protected ButtonManagerView btnDiamondAll;

		/// <summary> ダイヤはあります ボタン </summary>
		[SerializeField]
		protected ButtonManagerView btnDiamond;

		/// <summary> ハートは足りません ボタン </summary>
		[SerializeField]
		protected ButtonManagerView btnHeartAll;

		/// <summary> ハートはあります ボタン </summary>
		[SerializeField]
		protected ButtonManagerView btnHeart;

		/// <summary> 残りハート数 </summary>
		[SerializeField]
		protected TextView remainHeartText;

		/// <summary> ダイヤはありません消費数表示 </summary>
		[SerializeField]
		protected TextView diamondRecoverAllText;

		/// <summary> ダイヤはあります消費数表示 </summary>
		[SerializeField]
		protected TextView diamondRecoverText;

		/// <summary> ハートは足りません消費数表示 </summary>
		[SerializeField]
		protected TextView heartRecoverAllText;

		/// <summary> ハートはあります消費数表示 </summary>
		[SerializeField]
		protected TextView heartRecoverText;

		/// <summary> Header </summary>
		protected HeaderNavi header;

		/// <summary> TimeShortStaminaPopup用のTween達 </summary>
		protected UITweener[] popupTweens;

		/// <summary> User </summary>
		protected User user;

		/// <summary> 回復所要時間 </summary>
		protected long remain;

		/// <summary> 必要ダイヤ数 </summary>
		protected int diamond;

		/// <summary> 時短用timer </summary>
		protected Timer diamondTimer;

		/// <summary> スタミナが回復済みかどうか </summary>
		protected bool isFull;

		/// <summary> 回復時間Timerバインド用 </summary>
		private Timer t = new Timer();

		/// <summary> 時短用Service </summary>
		private TimeshortService service = new TimeshortService();

		/// <summary>
		/// Start.
		/// </summary>
		/// <returns>IEnumerator.</returns>
		public override IEnumerator Start()
		{
			// Caches the popup tweens once; ShowStaminaRecover replays this array after every load
			// animation.
			popupTweens = TimeshortStaminaPopup.GetComponentsInChildren<UITweener>();
			yield return 0;
		}

		/// <summary>
		/// Raises the load event.
		/// </summary>
		/// <param name="request">Request.</param>
		/// <returns>IEnumerator.</returns>
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			// The user is set here, and FixedUpdate returns early until it is non-null.
			user = Global.UserService.OwnUser;
			header = HeaderNavi.GetInstance();

			// gauge位置制御
			gaugeAnchor.container = header.gameObject;
			// Pins the gauge to the header while the dialog is open; OnUnload moves it back.
			gaugeAnchor.pixelOffset = gaugePosition;

			// 回復までの時間
			recoveryTimer.format = Localization.instance.Get("FloorScene_StaminaOutDialog_Format_RecoveryRemainTime");
			// t counts down the seconds until stamina is full and only drives the recoveryTimer
			// display.
			t.Initialize(user.StaminaFullRemainingSeconds());
			recoveryTimer.Initialize(t);
			recoveryTimer.Play();

			// 時短用Timer
			diamondTimer = new Timer();
			// The start value is the missing stamina times 180, passed as both arguments, e.g. max
			// 10 and stamina 4 give 6 * 180 = 1080; RequiredDiamond later prices the remaining
			// time of this timer.
			diamondTimer.Initialize((user.max_stamina - user.Stamina) * 60 * 3, (user.max_stamina - user.Stamina) * 60 * 3);
			diamondTimer.Start();

			CloseEnable = true;
			// Must follow the timer setup, because the diamond panel reads diamondTimer.remainTime
			// to price full recovery.
			SwitchView();

			unloadAnimationCompleted += OnUnloadAnimationCompleted;

			// The popup animation starts only after the dialog's own load animation has completed.
			loadAnimationCompleted += ShowStaminaRecover;

			yield return 0;
		}

		/// <summary>
		/// 時短ポップアップ表示
		/// </summary>
		/// <returns>IEnumerator.</returns>
		public IEnumerator ShowStaminaRecover()
		{
			// Reset before Play so each showing starts the tweens from their beginning rather than
			// from where they last stopped.
			foreach (UITweener popupTween in popupTweens)
			{
				popupTween.Reset();
				popupTween.Play();
			}

			yield break;
		}

		/// <summary>
		/// ダイヤモンド数更新
		/// </summary>
		public void UpdateDiamond()
		{
			// Pushes the current full-recovery price to the bound views under the key "Diamond".
			dispatcher.Set("Diamond", diamond);
			dispatcher.Notify();
		}

		/// <summary>
		/// 回復ボタンクリックイベント
		/// </summary>
		/// <param name="recoverTypeStr">回復方法種別文字列</param>
		/// <returns>IEnumerator.</returns>
		public IEnumerator OnClickRecoverStamina(string recoverTypeStr)
		{
			// The button passes the enum member name as a string; Enum.Parse is case-sensitive
			// here and throws on a name that is not a RecoverType member.
			RecoverType recoverType = (RecoverType)System.Enum.Parse(typeof(RecoverType), recoverTypeStr);

			// All four buttons are disabled and closing is blocked so that a second tap cannot
			// start another request while this one runs.
			btnDiamondAll.Disable();
			btnDiamond.Disable();
			btnHeartAll.Disable();
			btnHeart.Disable();

			CloseEnable = false;
			string paramType = string.Empty;
			int paramNum = 0;

			if (recoverType == RecoverType.Diamond || recoverType == RecoverType.DiamondAll)
			{
				// ダイヤ消費時
				if (recoverType == RecoverType.Diamond)
				{
					// A single step costs a fixed diamond count, while DiamondAll is priced from
					// the time left on diamondTimer.
					paramNum = Global.UserService.OwnUser.GetDiamondNumForConsumeStamina();
				}
				else
				{
					paramNum = Global.MasterService.timeShortTable.RequiredDiamond(diamondTimer.remainTime);
				}

				// When the user holds too few diamonds, the shop dialog opens in place of this one
				// and no request is sent.
				if (paramNum > Global.UserService.OwnUser.diamond)
				{
					Global.SceneManager.InstantiateDialog(shopCoinDialog.gameObject);
					Global.SceneManager.CloseDialog(this);
					yield break;
				}

				// Gives "diamond" or "diamondall" as the request type.
				paramType = recoverType.ToString().ToLower();
			}
			else
			{
				// HeartAll spends the hearts needed for full stamina and Heart spends one; both
				// are sent with the type "heart" and differ only in the count.
				paramNum = (recoverType == RecoverType.HeartAll) ? Global.UserService.OwnUser.GetHeartNumForStaminaFull() : 1;
				paramType = RecoverType.Heart.ToString().ToLower();
			}

			yield return StartCoroutine(service.RequestStaminaRecover(paramType, paramNum));

			// When the request has switched to an error scene, the dialog closes without touching
			// local values.
			if (Global.SceneManager.IsErrorChangeScene)
			{
				Global.SceneManager.CloseDialog(this);
				yield break;
			}

			SyAudio.PlaySE("SE_009");

			// API側で減算cv取得できたかどうか
			if (service.diamond != -1)
			{
				Global.UserService.OwnUser.diamond = service.diamond;
				Global.UserService.OwnUser.Stamina = service.stamina;

				if (recoverType == RecoverType.Diamond || recoverType == RecoverType.DiamondAll)
				{
					header.UpdateDiamond(service.diamond);
				}
				else
				{
					int beforeHeart = GetHeart().num;
					// Subtracts the difference between the local and returned heart counts, e.g. 5
					// held locally and 3 returned subtracts 2, so the local count matches the
					// response.
					SubtractHeart(beforeHeart - service.heart);
				}
			}
			else
			{
				// cvの値が-1ならクライアント側の値を参照して減算する
				if (recoverType == RecoverType.Diamond || recoverType == RecoverType.DiamondAll)
				{
					Global.UserService.OwnUser.diamond -= paramNum;
					header.DecreaseDiamond(paramNum);
				}
				else
				{
					SubtractHeart(paramNum);
				}

				// Full-recovery types fill stamina to max; a single step adds GetConsumeStamina
				// capped at max, e.g. max 10, consume 5: stamina 3 becomes 8, stamina 7 would
				// reach 12 and becomes 10.
				if (recoverType == RecoverType.DiamondAll || recoverType == RecoverType.HeartAll)
				{
					Global.UserService.OwnUser.Stamina = Global.UserService.OwnUser.max_stamina;
				}
				else if ((Global.UserService.OwnUser.Stamina + Global.UserService.OwnUser.GetConsumeStamina()) <= Global.UserService.OwnUser.max_stamina)
				{
					Global.UserService.OwnUser.Stamina += Global.UserService.OwnUser.GetConsumeStamina();
				}
				else
				{
					Global.UserService.OwnUser.Stamina = Global.UserService.OwnUser.max_stamina;
				}
			}

			// Runs for both branches so the header gauge shows the stamina just stored on the
			// user.
			header.RecoverStamina(Global.UserService.OwnUser.Stamina);

			CloseEnable = true;
			Global.SceneManager.CloseDialog(this);

			sceneController.OnTapGirdGlobal(true);
		}

		/// <summary>
		/// FixedUpdate.
		/// 値変更したときだけUpdateDiamond
		/// 時間経過監視
		/// </summary>
		private void FixedUpdate()
		{
			// FixedUpdate can run before OnLoad has set the user, and nothing is computed until
			// then.
			if (user == null)
			{
				return;
			}

			// Once isFull is set it stays set, so the price stops being recomputed for the rest of
			// the dialog's life.
			if (isFull)
			{
				return;
			}

			if (!user.IsStaminaFull() || diamondTimer.isFinished)
			{
				int previous = diamond;
				// The bindings are notified only when the price changes, not on every fixed step.
				diamond = Global.MasterService.timeShortTable.RequiredDiamond(diamondTimer.remainTime);
				if (previous != diamond)
				{
					UpdateDiamond();
				}

				// RequiredDiamond returning -1 is taken as nothing left to price, and
				// recomputation stops.
				if (diamond == -1)
				{
					isFull = true;
				}

				if (remain < 0)
				{
					remain = 0;
					isFull = true;
					recoveryTimer.Stop();
				}
			}
		}

		/// <summary>
		/// 閉じる処理.
		/// </summary>
		/// <returns>IEnumerator.</returns>
		public override IEnumerator OnUnload()
		{
			// Undoes the OnLoad anchoring by parenting the gauge to the main camera at
			// hidePosition.
			gaugeAnchor.container = Camera.main.gameObject;
			gaugeAnchor.pixelOffset = hidePosition;
			yield break;
		}

		/// <summary>
		/// hasHeart判定
		/// </summary>
		/// <returns><c>true</c>, if heart was hased, <c>false</c> otherwise.</returns>
		protected bool HasHeart()
		{
			UserConsume c = GetHeart();
			// A missing consume entry counts as having no hearts.
			return c != null && c.Has();
		}

		/// <summary>
		/// GetHeart
		/// </summary>
		/// <returns>UserConsume.</returns>
		protected UserConsume GetHeart()
		{
			// Hearts are read as user consume entry 1, the same id SubtractHeart uses.
			return Global.UserConsumeService.GetUserConsume(1);
		}

		/// <summary>
		/// ハート減算.
		/// </summary>
		/// <param name="subtractNum">Subtract number.</param>
		protected void SubtractHeart(int subtractNum)
		{
			Global.UserConsumeService.SubtractUserConsume(1, subtractNum);
		}

		/// <summary>
		/// View切り替え
		/// </summary>
		public void SwitchView()
		{
			bool hasHeart = HasHeart();
			// Exactly one of the two panels is visible: the heart panel when hearts are held,
			// otherwise the diamond panel.
			panelHeart.SetActive(hasHeart);
			panelDiamond.SetActive(!hasHeart);

			if (hasHeart)
			{
				UserConsume c = GetHeart();
				int heartNum = Global.UserService.OwnUser.GetHeartNumForStaminaFull();
				// True when the held hearts cover a full recovery, e.g. 3 needed and 2 held gives
				// false, and that value is passed to btnHeartAll.Toggle.
				bool consumeAllFlag = heartNum <= c.num;

				// The unit with the full-recovery choice shows only when more than one heart is
				// needed, since with one heart the single step already fills stamina.
				panelHeartUnit.SetActive((heartNum > 1));
				btnHeartAll.Toggle(consumeAllFlag);
				btnHeart.Enable();

				string remainHeartFormat = Localization.instance.Get("FloorScene_StaminaOutDialog_Label_Format_Ramin_Heart");
				string recoverHeartFormat = Localization.instance.Get("FloorScene_StaminaOutDialog_Label_Format_Consume_Heart");
				remainHeartText.text = string.Format(remainHeartFormat, c.num);
				heartRecoverAllText.text = string.Format(recoverHeartFormat, heartNum);
				heartRecoverText.text = string.Format(recoverHeartFormat, "1");
			}
			else
			{
				int consumeDiamond = Global.MasterService.timeShortTable.RequiredDiamond(diamondTimer.remainTime);
				int manualConsumeDiamond = Global.UserService.OwnUser.GetDiamondNumForConsumeStamina();

				// The full-recovery option shows only when its price is above the single-step
				// price, e.g. 12 against 5 shows it and 5 against 5 hides it.
				panelDiamondUnit.SetActive((consumeDiamond > manualConsumeDiamond));
				btnDiamondAll.Enable();
				btnDiamond.Enable();

				string recoverDiamondFormat = Localization.instance.Get("FloorScene_StaminaOutDialog_Label_Format_Consume_Diamond");
				diamondRecoverText.text = string.Format(recoverDiamondFormat, Global.UserService.OwnUser.GetDiamondNumForConsumeStamina().ToString());
				diamondRecoverAllText.text = string.Format(recoverDiamondFormat, consumeDiamond);
			}
		}
	}
}
