/*
 * Runs the header's level, experience, stamina and currency display. It keeps two HeaderData
 * snapshots: headerData is the running tally that the Increase/Decrease calls add to, and
 * m_ShowHeaderData holds the values actually drawn. Each change updates the snapshot, clamps the
 * result, fires the matching event and refreshes labels or bars, partly through Dispatcher keys
 * that DispatchUser sets. A gain of experience that crosses a level starts LevelupRoutine. While
 * that runs, isLevelupDialogActive holds back experience redraws until the dialog reports it is
 * done. Stamina auto-recovery feeds in through the singleton's onFinished callback, which is set
 * in OnLoad and cleared in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.View.Common.Bind;
using App.View.Animation;
using Sy.Util;
using App.Model;
using App.Util;
using App.View.Common;
using Sy;

namespace App.Controller.Common
{
		public class CommonHeaderController : StaticController
		{

				public ChefLevelupDialogController levelupDialog;

				[SerializeField]
				protected GameObject pecoMark;

				[SerializeField]
				protected GameObject diamondMark;


				[SerializeField]
				protected GameObject hartMark;

				[SerializeField]
				protected GameObject levelMark;

				public BindScaleViewBase staminaBar;
				public BindScaleViewBase staminaConsumeBarBg;
				public BindScaleViewBase staminaConsumeBarFg;
				public BindScaleViewBase expBar;

				public UILabel stamina;
				public UILabel maxStamina;
				public UILabel level;
				public UILabel exp;
				public UILabel nextExp;
				public UILabel peco;
				public UILabel diamond;

				public HeaderIconAnimation pecoIconAnimation;
				public HeaderIconAnimation diamondIconAnimation;
				public HeaderIconAnimation expIconAnimation;

				public BarAnimation expBarAnimation;
				public BarAnimation staminaBarAnimation;

				[SerializeField]
				private FormatTimer staminaNextRecoveryTimer;

				/// <summary>
				/// Each event gets the signed delta, so decreases pass a negative value, for
				/// example -5 for DecreasePeco(5).
				/// </summary>
				public event Action<int> onUpdateStamina;
				public event Action<int> onUpdateDiamond;
				public event Action<int> onUpdatePeco;
				public event Action<int> onUpdateExp;

				protected HeaderData m_ShowHeaderData;
				protected HeaderData headerData;

				/// <summary>
				/// Set by TryLevelupAppoint when a pending experience gain would level up, and
				/// cleared when LevelupRoutine finishes, so only one level-up is booked at a time.
				/// </summary>
				public bool isLevelupDialogAppointed {
						get;
						private set;
				}
				private bool isLevelupDialogActive = false;

				private int consumeStamina = 0;

				/// <summary>
				/// Add* calls add pending amounts to these counters and the matching Increase*
				/// calls take them away again as the amounts are shown.
				/// </summary>
				private int uncommittedPeco = 0;

				private int uncommittedExp = 0;

				private int uncommittedDiamond = 0;

				private AppStaminaAutoRecovery staminaAutoRecovery;

				public static GameObject GetCommonHeader ()
				{
						GameObject header = GameObject.FindGameObjectWithTag ("CommonHeader");
						return header;
				}

				/// <summary>
				/// Unlike the footer lookup, this returns null when no object carries the
				/// "CommonHeader" tag.
				/// </summary>
				public static CommonHeaderController GetCommonHeaderController ()
				{
						GameObject obj = GetCommonHeader ();
						if (obj == null) {
								return null;
						}
						CommonHeaderController comp = obj.GetComponent<CommonHeaderController> ();
						return comp;
				}

				public override IEnumerator OnLoad (ControllerRequest request)
				{
						// Clears subscribers left from an earlier load, so handlers must subscribe
						// again after each OnLoad.
						this.onUpdateStamina = null;
						this.onUpdateDiamond = null;
						this.onUpdatePeco = null;
						this.onUpdateExp = null;

						staminaNextRecoveryTimer.format = Localization.instance.Get ("Common_Header_Format_StanimaNextRecoveryTime");

						staminaAutoRecovery = SySingleton<AppStaminaAutoRecovery>.GetInstance ();
						staminaAutoRecovery.onFinished = IncreaseAutoRecoveryStamina;

						// Animation stays off for the first frame, so the bars jump straight to
						// their starting values, and is turned back on after the yield.
						this.staminaBar.HasAnimation = false;
						this.expBar.HasAnimation = false;

						// Both snapshots start from the same user, so drawn and tallied values
						// agree until the first change.
						this.headerData = new HeaderData (Global.UserService.OwnUser);
						this.m_ShowHeaderData = new HeaderData (Global.UserService.OwnUser);

						DispatchUser ();

						Dispatcher.Notify ();

						yield return 0;

						this.staminaBar.HasAnimation = true;
						this.expBar.HasAnimation = true;

						UIAnchor anchor = this.GetComponent<UIAnchor> ();
						if (anchor.uiCamera == null) {
								anchor.uiCamera = anchor.transform.parent.GetComponent<Camera> ();
						}
				}

				/// <summary>
				/// Publishes the shown snapshot under named keys; level and experience rates come
				/// from the user model helpers with the shown level and experience, while max
				/// stamina is always read live from the own user.
				/// </summary>
				protected void DispatchUser ()
				{
						Dispatcher.Set ("Level", m_ShowHeaderData.level);
						Dispatcher.Set ("Stamina", m_ShowHeaderData.stamina);
						Dispatcher.Set ("MaxStamina", Global.UserService.OwnUser.max_stamina);
						Dispatcher.Set ("Peco", m_ShowHeaderData.peco);
						Dispatcher.Set ("Diamond", m_ShowHeaderData.diamond);
						Dispatcher.Set ("RelativeExpRate", Global.UserService.OwnUser.GetRelativeExpRate (m_ShowHeaderData.level, m_ShowHeaderData.exp));
						Dispatcher.Set ("CurrentRelativeExp", Global.UserService.OwnUser.GetCurrentRelativeExp (m_ShowHeaderData.level, m_ShowHeaderData.exp));
						Dispatcher.Set ("NextRelativeExp", Global.UserService.OwnUser.GetNextRelativeExp (m_ShowHeaderData.level));
						Dispatcher.Set ("StaminaRaito", Global.UserService.OwnUser.GetStaminaRatio (m_ShowHeaderData.stamina, Global.UserService.OwnUser.max_stamina));
				}

				public override IEnumerator OnUnload ()
				{
						yield return 0;
				}

				public GameObject GetPecoMark ()
				{
						return this.pecoMark;
				}

				public GameObject GetDiamondMark ()
				{
						return this.diamondMark;
				}

				public GameObject GetHartMark ()
				{
						return this.hartMark;
				}

				public GameObject GetLevelMark ()
				{
						return this.levelMark;
				}

				public void AddPeco (int peco)
				{
						this.uncommittedPeco += peco;
				}

				public void AddExp (int exp)
				{
						this.uncommittedExp += exp;
				}

				public void AddDiamond (int diamond)
				{
						this.uncommittedDiamond += diamond;
				}




				/// <summary>
				/// A zero amount returns at once, with no sound, event or animation.
				/// </summary>
				public virtual void IncreasePeco (int peco)
				{
						if (peco == 0) {
								return;
						}

						this.uncommittedPeco -= peco;

						SyAudio.PlaySE ("SE_015");

						// The tally is increased and its new total copied into the shown data, for
						// example 100 + 20 gives 120 in both.
						this.m_ShowHeaderData.peco = this.headerData.UpdatePeco (peco);
						this.peco.text = this.m_ShowHeaderData.peco.ToString ();
						if (this.onUpdatePeco != null) {
								this.onUpdatePeco (peco);
						}
						this.pecoIconAnimation.gameObject.SetActive (true);
				}

				public virtual void IncreaseDiamond (int diamond)
				{
						if (diamond == 0) {
								return;
						}

						this.uncommittedDiamond -= diamond;

						SyAudio.PlaySE ("SE_015");

						this.m_ShowHeaderData.diamond = this.headerData.UpdateDiamond (diamond);
						this.diamond.text = this.m_ShowHeaderData.diamond.ToString ();
						if (this.onUpdateDiamond != null) {
								this.onUpdateDiamond (diamond);
						}
						this.diamondIconAnimation.gameObject.SetActive (true);
				}

				/// <summary>
				/// Sets an absolute value in both snapshots; negative values are ignored, and no
				/// event or sound fires.
				/// </summary>
				public void UpdateDiamond (int diamond)
				{
						if (diamond < 0)
								return;

						this.m_ShowHeaderData.diamond = this.headerData.diamond = diamond;
						this.diamond.text = this.m_ShowHeaderData.diamond.ToString ();
				}

				public virtual void IncreaseExp (int exp)
				{
						if (exp == 0) {
								return;
						}

						this.uncommittedExp -= exp;

						SyAudio.PlaySE ("SE_015");

						// Experience is added to the shown snapshot only, because HeaderData is a
						// struct and this calls its UpdateExp in place on that field; headerData's
						// experience is left alone until LevelupRoutine rebuilds it.
						this.m_ShowHeaderData.exp = this.m_ShowHeaderData.UpdateExp (exp);

						if (this.onUpdateExp != null) {
								this.onUpdateExp (exp);
						}

						this.expIconAnimation.gameObject.SetActive (true);

						// The level-up check uses the shown experience and level, so it has to
						// come after the add above.
						bool increasedLevel = Global.UserService.OwnUser.CheckLevelup (m_ShowHeaderData.exp, m_ShowHeaderData.level);
						if (!this.isLevelupDialogActive) {
								this.UpdateExp ();
								if (increasedLevel) {
										StartCoroutine (this.LevelupRoutine ());
								}
						} else {
								// While a level-up dialog is open, only the level label changes;
								// the bar is redrawn when the routine ends.
								if (increasedLevel) {
										this.level.text = Global.UserService.OwnUser.level.ToString ();
								}
						}
				}

				/// <summary>
				/// Writes the recovered amount into the user model first, and then animates the
				/// header through IncreaseStamina.
				/// </summary>
				public void IncreaseAutoRecoveryStamina (int stamina)
				{
						Global.UserService.OwnUser.Stamina = Global.UserService.OwnUser.Stamina + stamina;

						//スタミナ増加
						IncreaseStamina(stamina);
				}

				public virtual void IncreaseStamina (int stamina)
				{

						if (stamina == 0) {
								return;
						}

						//userを一旦再取得する
						Global.UserService.ReloadOwnUser = true;

						//表示スタミナがMax以上の場合はMaxに揃える。
						if (this.m_ShowHeaderData.stamina >= Global.UserService.OwnUser.max_stamina) {
								this.m_ShowHeaderData.stamina = Global.UserService.OwnUser.max_stamina;
								this.headerData.stamina = Global.UserService.OwnUser.max_stamina;
						}

						//スタミナ増加
						this.m_ShowHeaderData.stamina = this.headerData.UpdateStamina (stamina);

						//スタミナがMAXより多くならないようにする。
						if (this.m_ShowHeaderData.stamina >= Global.UserService.OwnUser.max_stamina) {
								this.m_ShowHeaderData.stamina = this.headerData.stamina = Global.UserService.OwnUser.max_stamina;
						}

						if (onUpdateStamina != null) {
								onUpdateStamina (stamina);
						}

						//アニメーション
						if (stamina > 1) {
								staminaBarAnimation.Play ();
						}
						this.ShowConsumeStamina ();
						this.UpdateStamina ();
				}

				public virtual void DecreaseStamina (int stamina)
				{

						if (stamina == 0) {
								return;
						}
		

						//現在値を計算 
						this.m_ShowHeaderData.stamina = this.headerData.UpdateStamina (stamina * -1);

						// Stamina is floored at zero in both snapshots, so 3 - 5 ends at 0.
						if (this.m_ShowHeaderData.stamina < 0) {
								this.m_ShowHeaderData.stamina = this.headerData.stamina = 0;
						}

						if (onUpdateStamina != null) {
								onUpdateStamina (stamina * -1);
						}
						this.HideConsumeStamina ();
						this.UpdateStamina ();
				}

				/// <summary>
				/// Only stores the amount; ShowConsumeStamina draws it, and HideConsumeStamina or
				/// DecreaseStamina reset it to zero.
				/// </summary>
				public void SetConsumeStamina (int consume)
				{

						consumeStamina = consume;
				}

				public void ShowConsumeStamina ()
				{

						if (consumeStamina == 0) {
								return;
						}

						//次の回復時間消す
						staminaNextRecoveryTimer.gameObject.SetActive (false);
		
						// スタミナバーの消耗値をアニメーションさせる
						float ratio = Mathf.Clamp01 ((float)(m_ShowHeaderData.stamina - consumeStamina) / Global.UserService.OwnUser.max_stamina) * 100;
						staminaConsumeBarFg.gameObject.SetActive (true);
						this.staminaConsumeBarFg.UpdateView (ratio);
						// スタミナバーの隠蔽部分
						staminaConsumeBarBg.gameObject.SetActive (true);
						this.staminaConsumeBarBg.UpdateView (Global.UserService.OwnUser.GetStaminaRatio (m_ShowHeaderData.stamina, Global.UserService.OwnUser.max_stamina));
				}

				public void HideConsumeStamina ()
				{
						consumeStamina = 0;
						staminaConsumeBarFg.gameObject.SetActive (false);
						staminaConsumeBarBg.gameObject.SetActive (false);
				}

				/// <summary>
				/// Shows nothing when shown stamina already covers the need.
				/// </summary>
				public void ShowNextRecoveryStaminaTime (int needStamina)
				{
						//次の回復時間出す場合はスタミナが足りない時だけ
						int diff = needStamina - m_ShowHeaderData.stamina;
						if (diff <= 0) {
								return;
						}

						//最後のスタミナは切りのいい残り時間にしてあげる
						int remainTime = (diff - 1) * 180
		           + staminaAutoRecovery.GetRemainTime();

						if (staminaNextRecoveryTimer.IsPlaying ()) {
								staminaNextRecoveryTimer.Stop ();
						}
		
						// 時間が変わるケースもあるのでタイマーを作り直す
						staminaNextRecoveryTimer.gameObject.SetActive (true);
						// The timer object may not exist yet, so it is created through Initialize
						// on first use and reinitialized on later calls.
						if (staminaNextRecoveryTimer.Timer () == null) {
								staminaNextRecoveryTimer.Initialize (remainTime);
						} else {
								staminaNextRecoveryTimer.Timer ().Initialize (remainTime);
						}

						// When the countdown ends the timer object hides itself.
						staminaNextRecoveryTimer.PlayCallback (delegate() {
								staminaNextRecoveryTimer.gameObject.SetActive(false);
						});

				}

				public virtual void DecreasePeco (int peco)
				{

						if (peco == 0) {
								return;
						}

						// Like the stamina decrease, the result is floored at zero in both
						// snapshots.
						this.m_ShowHeaderData.peco = this.headerData.UpdatePeco (peco * -1);
						if (this.m_ShowHeaderData.peco < 0) {
								this.m_ShowHeaderData.peco = this.headerData.peco = 0;
						}

						if (onUpdatePeco != null) {
								onUpdatePeco (peco * -1);
						}

						this.peco.text = this.m_ShowHeaderData.peco.ToString ();
				}

				public virtual void DecreaseDiamond (int diamond)
				{

						if (diamond == 0) {
								return;
						}

						this.m_ShowHeaderData.diamond = this.headerData.UpdateDiamond (diamond * -1);
						if (this.m_ShowHeaderData.diamond < 0) {
								this.m_ShowHeaderData.diamond = this.headerData.diamond = 0;
						}

						if (onUpdateDiamond != null) {
								onUpdateDiamond (diamond * -1);
						}

						this.diamond.text = this.m_ShowHeaderData.diamond.ToString ();
				}

				/// <summary>
				/// Sets an absolute value, raising a negative input to zero; no event fires.
				/// </summary>
				public void UpdatePeco (int peco)
				{

						if (peco < 0) {
								peco = 0;
						}

						this.m_ShowHeaderData.peco = this.headerData.peco = peco;
						this.peco.text = this.m_ShowHeaderData.peco.ToString ();
				}

				/// <summary>
				/// Callers can yield on this to wait until any running level-up dialog has closed.
				/// </summary>
				public IEnumerator TryWaitLevelup ()
				{
						while (this.isLevelupDialogActive) {
								yield return 0;
						}
				}

				/// <summary>
				/// Rebuilds only the shown snapshot from the given user and republishes it;
				/// headerData keeps its tally, and a null user is ignored.
				/// </summary>
				public void _updateUserDataForHeader (User user)
				{
						if (user == null) {
								return;
						}

						this.m_ShowHeaderData = new HeaderData (user);
						UpdateUserDataForHeader ();
				}

				private void UpdateUserDataForHeader ()
				{
						DispatchUser ();
						Dispatcher.Notify ();
				}

				protected void UpdateExp ()
				{
						DispatchUser ();
						this.expBarAnimation.Play ();

						// The current experience is capped at the next-level amount, so an
						// overflow before the level-up is drawn still reads as a full bar.
						int current = Global.UserService.OwnUser.GetCurrentRelativeExp (m_ShowHeaderData.level, m_ShowHeaderData.exp);
						int next = Global.UserService.OwnUser.GetNextRelativeExp (m_ShowHeaderData.level);
						if (current > next) {
								current = next;
						}
		
						exp.text = current.ToString ();
						nextExp.text = next.ToString ();
						this.expBar.UpdateView (Global.UserService.OwnUser.GetRelativeExpRate (m_ShowHeaderData.level, m_ShowHeaderData.exp));
				}

				protected void UpdateStamina ()
				{
						DispatchUser ();
						this.stamina.text = m_ShowHeaderData.stamina.ToString ();
						this.maxStamina.text = Global.UserService.OwnUser.max_stamina.ToString ();
						this.staminaBar.UpdateView (Global.UserService.OwnUser.GetStaminaRatio (m_ShowHeaderData.stamina, Global.UserService.OwnUser.max_stamina));
				}

				/// <summary>
				/// Returns false when a level-up is already booked; otherwise it books one if the
				/// shown experience plus addExp would level up.
				/// </summary>
				public bool TryLevelupAppoint (int addExp)
				{
						if (this.isLevelupDialogAppointed) {
								return false;
						}
						this.isLevelupDialogAppointed = Global.UserService.OwnUser.CheckLevelup (m_ShowHeaderData.exp + addExp, m_ShowHeaderData.level);
						return this.isLevelupDialogAppointed;
				}

				/// <summary>
				/// Marks the dialog active, opens it with a callback that the dialog is expected to
				/// call through "OnLevelupDone", and polls every fixed update until then. It then
				/// resets the experience bar and reloads level and stamina from the own user before
				/// rebuilding headerData.
				/// </summary>
				protected virtual IEnumerator LevelupRoutine ()
				{
						this.isLevelupDialogActive = true;
						this.level.text = Global.UserService.OwnUser.level.ToString ();

						//dialogの表示
						bool isLevelupDone = false;
						Action callback = delegate() {
								isLevelupDone = true;
						};
						Global.SceneManager.InstantiateDialog (levelupDialog.gameObject, ControllerRequest.Create ("OnLevelupDone", callback));

						while (!isLevelupDone) {
								yield return new WaitForFixedUpdate ();
						}

						Global.SceneManager.RemoveDialog (levelupDialog.levelupResultDialog.gameObject);

						//ゲーム内の情報を設定し直す
						this.isLevelupDialogAppointed = false;
						this.expBar.ScaleZero ();
						this.level.text = Global.UserService.OwnUser.level.ToString ();
						this.m_ShowHeaderData.stamina = Global.UserService.OwnUser.stamina;
						this.m_ShowHeaderData.level = Global.UserService.OwnUser.level;

						this.PlayStaminaFullAnimation ();
						this.UpdateExp ();
						this.UpdateStamina ();
						// headerData is rebuilt only after the redraws, so
						// PlayStaminaFullAnimation above still compares the new shown stamina with
						// the tally from before the level-up.
						this.headerData = new HeaderData (Global.UserService.OwnUser);
						this.isLevelupDialogActive = false;
			
		}

	//スタミナが自然回復した時の構成
	public void StaminaRecoverRoutine(int stamina)
	{
		m_ShowHeaderData.stamina = stamina;
		this.IncreaseStamina(Global.UserService.OwnUser.max_stamina);

		this.PlayStaminaFullAnimation();
		this.UpdateStamina();
	}

				/// <summary>
				/// The full-bar animation plays only when the shown stamina is above the tallied
				/// value.
				/// </summary>
				public void PlayStaminaFullAnimation ()
				{
						if (m_ShowHeaderData.stamina > this.headerData.stamina) {
								this.staminaBarAnimation.PlayFull ();
						}
				}

				private void OnDestroy ()
				{
						if (this.staminaAutoRecovery != null) {
								this.staminaAutoRecovery.onFinished = null;
						}
				}

				/// <summary>
				/// A value type, so every copy is separate; the Update* helpers add the delta to
				/// their own field and return the new total.
				/// </summary>
				protected struct HeaderData
				{
						public User user;
						public int level;
						public int peco;
						public int diamond;
						public int exp;
						public int stamina;

						public HeaderData (User user)
						{
								this.user = user;
								this.level = user.level;
								this.peco = user.peco;
								this.diamond = user.diamond;
								this.exp = user.exp;
								this.stamina = user.Stamina;
						}

						public int UpdatePeco (int peco)
						{
								this.peco += peco;
								return this.peco;
						}

						public int UpdateDiamond (int diamond)
						{
								this.diamond += diamond;
								return this.diamond;
						}

						public int UpdateStamina (int stamina)
						{
								this.stamina += stamina;
								return this.stamina;
						}

						public int UpdateExp (int exp)
						{
								this.exp += exp;
								return this.exp;
						}
			
				}
		}
}
