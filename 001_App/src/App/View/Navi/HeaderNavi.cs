/*
 * Abstract header shared by the app's scenes. It is reached as a singleton through the
 * CommonHeader tag and draws a localized title chosen by sceneType. It also routes the back button
 * by scene and runs a sequence of tweens that ends by opening a screenshot view. Initialize
 * registers the instance, clears the level-up reservation and snapshots the own user's level,
 * currencies, exp and stamina into userStruct, which the exp properties read. DeInitialize clears
 * the singleton and resets the tweens. Subclasses implement the currency, exp and stamina updates
 * and the marks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.View.Common.Animation;
using App.Lang;

namespace App.View.Navi
{
	public abstract class HeaderNavi : NaviBase
	{
		#region シーンの種類
		/// <summary>
		/// Member names form localization keys in GetTitleFormat, for example Gacha gives
		/// "Header_Navi_Title_Gacha", so renaming a member changes its key.
		/// </summary>
		protected enum SceneType
		{
			Myroom,
			Kitchen,
			Floor,
			Interior,
			Avatar,
			Bbs,
			Friend,
			Shop,
			ShopAvatar,
			ShopInterior,
			Gacha,
			Setting,
			History,
			KitchenOther,
			SocialFeed,
			SocialFeedOther,
		}
		#endregion


		#region Protected Menber

		// シーンの種類
		[SerializeField] protected SceneType sceneType;

		[SerializeField] private UILabel title;
		[SerializeField] private ScreenShot screenShotPrefab;
		[SerializeField] private List<ScreenShotTween> ssTweenList;
		[SerializeField] private SceneBackButton sceneBackButton;

		/// <summary>
		/// A snapshot that is refreshed only by Initialize and InitUserStatus, not by the update
		/// methods.
		/// </summary>
		protected UserStruct userStruct;

		// メニューボタン
		[SerializeField] protected BoxCollider[] buttonColliders;

		#endregion

		#region Private Menber
		/// <summary>
		/// Created by the first ShowScreenShot and reused after that.
		/// </summary>
		private GameObject screenShotCache;
		#endregion

		#region HeaderManagement

		// スタミナ更新イベント
		public event System.Action<int> onUpdateStamina;

		// レベルアップダイアログの予約状態
		public bool isLevelupDialogAppointed { get; protected set; }

		// プロパティ
		public string Title {
			get {
				return title.text;
			}
			set {
				title.text = value;
			}
		}
		#endregion

		#region Singleton Management

		// シングルトン参照
		private static HeaderNavi instance;

		/// <summary>
		/// インスタンスの取得
		/// </summary>
		public static HeaderNavi GetInstance()
		{
			// The lookup is lazy: when nothing carries the tag, the method returns null and
			// searches again on the next call.
			if (instance == null) {
				GameObject go = GameObject.FindGameObjectWithTag("CommonHeader");
				if (go != null) {
					instance = go.GetComponent<HeaderNavi>();
				}
			}

			return instance;
		}

		/// <summary>
		/// インスタンスの取得（取得とキャストを一緒に行う）
		/// </summary>
		public static T GetInstance<T>() where T : HeaderNavi
		{
			// Returns null when the header is a different subclass than T.
			return GetInstance() as T;
		}
		#endregion

		#region Life Cycle

		protected override void Initialize()
		{
			// The most recently initialized header replaces any earlier instance.
			instance = this;

			this.isLevelupDialogAppointed = false;

			userStruct = new UserStruct(Global.UserService.OwnUser);

			// Runs after userStruct is filled, so overrides of InitialDraw can read the user
			// values.
			InitialDraw();
		}

		public void CallInitialize()
		{
			// Re-running Initialize also re-takes the user snapshot and clears the level-up
			// reservation.
			Initialize();
		}

		public virtual void InitUserStatus()
		{
			userStruct = new UserStruct(Global.UserService.OwnUser);
		}

		protected override void DeInitialize()
		{
			// Clearing the instance makes the next GetInstance search by tag again.
			instance = null;
			if(ssTweenList != null)
			{
				foreach(ScreenShotTween tween in this.ssTweenList) {
					if(tween != null) {
						tween.ResetPosition();
					}
				}
			}
		}
		#endregion

		#region Protected Method

		protected struct UserStruct
		{
			public UserStruct(Model.User user)
			{
				this.level = user.level;
				this.peco = user.peco;
				this.diamond = user.diamond;
				this.exp = user.exp;
				this.stamina = user.Stamina;
				this.max_stamina = user.max_stamina;
			}

			public int level;
			public int peco;
			public int diamond;
			public int exp;
			public int stamina;
			public int max_stamina;
		}

		/// <summary>
		/// 初期描画
		/// </summary>
		protected virtual void InitialDraw()
		{
			DrawTitle(string.Empty);
		}

		/// <summary>
		/// タイトルの更新
		/// </summary>
		public void UpdateTitle(string title)
		{
			DrawTitle(title);
		}

		public void SwitchSceneBackButton(bool active)
		{
			if (sceneBackButton != null)
			{
				sceneBackButton.Switch(active);
			}
		}

		/// <summary>
		/// スタミナ更新の通知
		/// </summary>
		protected void OnUpdateStamina(int stamina)
		{
			if (onUpdateStamina != null)
			{
				onUpdateStamina(stamina);
			}
		}

		protected virtual int nextAbsoluteExp
		{
			get
			{
				// Uses the next level's exp threshold; at the top level GetNext gives null, so the
				// current level's value is used, and 0 if that is missing too.
				var mt = Global.MasterService.chefTree.GetNext(userStruct.level);
				if (mt == null)
					mt = Global.MasterService.chefTree.GetCurrent(userStruct.level);
				return mt == null ? 0 : mt.exp;
			}
		}
		protected virtual int nextRelativeExp
		{
			get
			{
				// Remaining exp, floored at 0: a threshold of 500 with exp 420 gives 80.
				return Mathf.Max(0, this.nextAbsoluteExp - this.userStruct.exp);
			}
		}
		protected virtual float nextExpRate
		{
			get
			{
				var t = Global.MasterService.chefTree.GetCurrent(this.userStruct.level);
				// Fill rate is 1 minus remaining divided by the current record's NextExp, clamped:
				// 80 remaining of 200 gives 0.6; the current level's record must exist.
				var c = 1f - Mathf.Clamp01((float)this.nextRelativeExp / (float)t.NextExp());
				return c;
			}
		}

		#endregion

		#region Private Method

		/// <summary>
		/// タイトル用の文字列をローカライズする
		/// </summary>
		private void DrawTitle(string text)
		{
			// The localized format gets text as {0}; without Localization the format is empty, so
			// the title is empty.
			Title = string.Format(GetTitleFormat(), text);
		}
		#endregion


		#region Abstract method

		public abstract GameObject GetPecoMark();
		public abstract GameObject GetDiamondMark();
		public abstract GameObject GetLevelMark();
		public abstract void UpdatePeco(int peco);
		public abstract void IncreasePeco(int peco);
		public abstract void DecreasePeco(int peco);
		public abstract void UpdateDiamond(int diamond);
		public abstract void IncreaseDiamond(int diamond);
		public abstract void DecreaseDiamond(int diamond);
		public abstract void IncreaseExp(int exp);
		public abstract IEnumerator TryWaitLevelup();
		public abstract void TryLevelupAppoint(int addExp);
		public abstract void IncreaseStamina(int stamina);
		public abstract void DecreaseStamina(int stamina);
		public abstract void RecoverStamina(int stamina  );
		#endregion

		#region ローカライズ処理
		// 表示用文字列を取得
		string GetTitleFormat()
		{
			Localization localize = Localization.instance;

			if (localize == null)
			{
				return string.Empty;
			}

			string format = string.Format("Header_Navi_Title_{0}", sceneType);

			string title = localize.Get(format);

			return title;
		}

		#endregion

		#region コールバック関係
		void ShowScreenShot()
		{
			if (screenShotCache == null) {
				// Built once as a child of the header, with its close callback wired to
				// OnEndScreenShot.
				screenShotCache = NGUITools.AddChild(gameObject,this.screenShotPrefab.gameObject);
				screenShotCache.GetComponent<ScreenShot>().onClose = OnEndScreenShot;
			}

			if(TouchGuard.GetInstance() != null)
			{
				// Restores the touch that OnToScreenShot turned off before the last tween.
				TouchGuard.GetInstance().EnableTouch();
			}


			screenShotCache.SetActive(true);
		}

		public void SetActiveButtons(bool isActive)
		{
			// buttonColliders must be assigned; each collider is set to the same state.
			foreach (BoxCollider buttonCollider in buttonColliders)
			{
				buttonCollider.enabled = isActive;
			}
		}

		void OnSceneBack()
		{
			// Avatar and the social feeds let the current scene handle the back action; several
			// scenes return to My; the shop sub-scenes and Gacha return to Shop; Bbs and all other
			// scenes do nothing.
			switch (sceneType)
			{
				case SceneType.Avatar:
				case SceneType.SocialFeed:
				case SceneType.SocialFeedOther:
					Global.SceneManager.GetCurrentScene().SendMessage("OnClickBackButton");
					break;
				case SceneType.Interior:
				case SceneType.Friend:
				case SceneType.Shop:
				case SceneType.Setting:
				case SceneType.History:
					Global.SceneManager.LoadScene("My");
					break;
				case SceneType.ShopAvatar:
				case SceneType.ShopInterior:
				case SceneType.Gacha:
					Global.SceneManager.LoadScene("Shop");
					break;
				case SceneType.Bbs:
					break;
				default:
					break;
			}
		}

		protected virtual void OnToScreenShot()
		{
			if (ssTweenList == null || screenShotPrefab == null){
				return;
			}

			int count = this.ssTweenList.Count;

			for (int i = 0; i < count; i++) {
				if (this.ssTweenList[i] != null) {
					// Every tween except the last plays with no callback; the last turns off touch
					// and plays with ShowScreenShot as its callback, so the screenshot opens when
					// that tween ends.
					if (i < count - 1 && this.ssTweenList[i] != null) {
						this.ssTweenList[i].Play(null);
					}
					else {
						if(TouchGuard.GetInstance() != null) {
							TouchGuard.GetInstance ().DisableTouch();
						}
						this.ssTweenList[i].Play(this.ShowScreenShot);
					}
				}
			}
		}

		protected virtual void OnEndScreenShot()
		{
			if(this.ssTweenList==null)
				return;

			// Reached through the screenshot's onClose; plays each tween with false and no
			// callback.
			foreach (ScreenShotTween ssTween in this.ssTweenList){
				if(ssTween != null){
					ssTween.Play(false, null);
				}
			}
		}
		#endregion

		[System.Serializable]
		private class SceneBackButton
		{
			[SerializeField] private BoxCollider boxCollider;
			[SerializeField] private UIButton button;

			public void Toggle()
			{
				// The collider's state decides the toggle, and the button is set to match it.
				var isActive = boxCollider.enabled;
				boxCollider.enabled = !isActive;
				button.enabled = !isActive;
			}

			public void Switch(bool active)
			{
				// The collider and button are always set together, so they never disagree after
				// this call.
				boxCollider.enabled = active;
				button.enabled = active;
			}
		}

	}
}
