/*
 * Dialog for putting a stove's food into the ice box. OnLoad stores the success and failure
 * callbacks and the Stove, wires four buttons to OnClickTryInsert and draws the view. The slider
 * button passes selectNum, the slider fraction of stove.num clamped to at least 1 and at most
 * stove.num. The other buttons pass the fixed amounts 1, 10 and 100. OnClickTryInsert checks ice
 * box space for that amount. When space is short it opens the level-up dialog. Otherwise it sends
 * a store request for the stove, then closes and calls the success callback, or calls the failure
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

using App;
using App.Model;
using App.View;
using App.View.Common;
using App.View.Common.Bind;
using App.Service;
using App.Controller.Common;

namespace App.Controller.Kitchen
{
	/// <summary>
	/// アイスボックスに入れるダイアログコントローラー
	/// </summary>
	public class IceBoxInsertDialogController : PopupDialogController
	{
		/// <summary>
		/// 挿入量のステップ
		/// </summary>
		private const int insertNumMin = 1;

		/// <summary>
		/// 挿入量のステップ
		/// </summary>
		private const int insertNumMedium = 10;

		/// <summary>
		/// 挿入量のステップ
		/// </summary>
		private const int insertNumMany = 100;

		/// <summary>
		/// 食材名View
		/// </summary>
		[SerializeField]
		protected TextView textName;

		/// <summary>
		/// 画像View
		/// </summary>
		[SerializeField]
		protected BindZippedTextureView textureImage;

		/// <summary>
		/// ★View
		/// </summary>
		[SerializeField]
		protected StarsView stars;

		/// <summary>
		/// レベルアップのダイアログ
		/// </summary>
		[SerializeField]
		protected IceBoxLevelUpDialogController iceBoxLevelUpPrehab;

		/// <summary>
		/// カテゴリーオブジェクト
		/// </summary>
		[SerializeField]
		protected GameObject categoryObj;

		/// <summary>
		/// カテゴリーバックグラウンド
		/// </summary>
		[SerializeField]
		protected UISprite categoryBackground;

		/// <summary>
		/// カテゴリーアイコン
		/// </summary>
		[SerializeField]
		protected UISprite categoryIcon;

		/// <summary>
		/// ランクオブジェクト
		/// </summary>
		[SerializeField]
		protected GameObject rankObj;

		/// <summary>
		/// ランクラベル
		/// </summary>
		[SerializeField]
		protected UILabel rankLabel;

		[SerializeField]
		protected List<UISprite> rank;

		/// <summary>
		/// 選択数スライダー
		/// </summary>
		[SerializeField]
		protected UISlider sliderSelectNum;

		/// <summary>
		/// 選択数ボタン
		/// </summary>
		[SerializeField]
		protected TargetControllerEventButton buttonInsertSelect;

		/// <summary>
		/// 1ボタン
		/// </summary>
		[SerializeField]
		protected TargetControllerEventButton buttonInsertMin;

		/// <summary>
		/// 10ボタン
		/// </summary>
		[SerializeField]
		protected TargetControllerEventButton buttonInsertMedium;

		/// <summary>
		/// 100ボタン
		/// </summary>
		[SerializeField]
		protected TargetControllerEventButton buttonInsertMany;

		/// <summary>
		/// 挿入成功時のコールバック
		/// </summary>
		private Action insertSuccesCallback;

		/// <summary>
		/// 挿入失敗時のコールバック
		/// </summary>
		private Action insertFailedCallback;

		/// <summary>
		/// アイスボックスのデータ
		/// </summary>
		private Model.Kitchen.Stove stove;

		/// <summary>
		/// 選択ボリューム
		/// </summary>
		private float currentSelectNumVolume;

		/// <summary>
		/// 挿入量
		/// </summary>
		private int selectNum {
			get {
				// Example: with stove.num 25 and a slider at 0.5, floor(12.5) gives 12. At 1.0 the
				// result is 25. At 0 the result is raised to 1, and a stove.num of 0 also yields
				// 1.
				int num = (int)Math.Floor(stove.num * currentSelectNumVolume);
				num = (num >= stove.num) ? stove.num : num;
				num = (num >= 1) ? num : 1;
				return num;
			}
		}

		/// <summary>
		/// 読み込みハンドルです。
		/// </summary>
		/// <param name="request">Request.</param>
		public override IEnumerator OnLoad (ControllerRequest request) {
			// Either callback may be absent. OnClickTryInsert checks both for null before calling
			// them.
			insertSuccesCallback = request.Get<Action>("InsertSuccesCallback");
			insertFailedCallback = request.Get<Action>("InsertFailedCallback");
			stove = request.Get<Model.Kitchen.Stove>("Stove");

			// 描画
			InitButtonAction();
			// Must run after stove is assigned, because UpdateView and selectNum both read it.
			UpdateView();

			yield return 0;
		}

		/// <summary>
		/// ボタンのアクションを初期化
		/// </summary>
		protected void InitButtonAction()
		{
			buttonInsertSelect.SetTargetController(this);
			List<Action> action;

			// The lambda reads selectNum at click time, so it uses the slider position at that
			// moment, not the one at setup.
			action = new List<Action>() {
				() => StartCoroutine(OnClickTryInsert(selectNum))
			};
			buttonInsertSelect.SetClickEvent(action);

			buttonInsertMin.SetTargetController(this);

			action = new List<Action>() {
				() => StartCoroutine(OnClickTryInsert(insertNumMin))
			};
			buttonInsertMin.SetClickEvent(action);

			buttonInsertMedium.SetTargetController(this);

			action = new List<Action>() {
				() => StartCoroutine(OnClickTryInsert(insertNumMedium))
			};
			buttonInsertMedium.SetClickEvent(action);

			buttonInsertMany.SetTargetController(this);

			action = new List<Action>() {
				() => StartCoroutine(OnClickTryInsert(insertNumMany))
			};
			buttonInsertMany.SetClickEvent(action);
		}

		/// <summary>
		/// 画面更新
		/// </summary>
		public void UpdateView()
		{
			// Fills stove.master from the food master data before any of its fields are read
			// below.
			stove.master.Set(Global.FoodMasterService.getFoodData(stove.food_id));

			textureImage.UpdateView("Recipe_Thumb_512", stove.master.food_id.ToString());
			stars.Draw();

			categoryBackground.color = stove.master.GetCategoryColor();
			categoryIcon.spriteName = stove.master.CategorySprite;

			rankLabel.text = stove.master.rank.ToString();
			// Only the first rank sprites are enabled. Rank 3 enables indexes 0 to 2.
			for (int ii = 0; ii < rank.Count; ii++) {
				rank [ii].enabled = (ii + 1 <= stove.master.rank);
			}
			var uigrid = rank [0].GetComponentInParent<UIGrid>().transform;
			// The grid moves left by half a sprite width for each rank above 1. Width 20 with rank
			// 3 gives an offset of 20, and rank 1 gives 0. rank must hold at least one sprite.
			float offsetX = (rank [0].width / 2) * (stove.master.rank - 1);
			uigrid.localPosition = new Vector3(-offsetX, 10f, 0);

			this.Dispatcher.Set("Name", stove.master.name);
			// The total is the count of this food already in the ice box, looked up by food_id.
			this.Dispatcher.Set("FoodTotalNum", Global.IceBoxService.list.Get(stove.master.food_id).GetNum().ToString());
			this.Dispatcher.Set("SelectNum", selectNum);
			this.Dispatcher.Set("SelectMaxNum", stove.num);
			this.Dispatcher.Set("InsertNum1st", insertNumMin.ToString());
			this.Dispatcher.Set("InsertNum2st", insertNumMedium.ToString());
			this.Dispatcher.Set("InsertNum3st", insertNumMany.ToString());
			this.Dispatcher.Notify ();
		}

		/// <summary>
		/// スライダー操作時に呼ばれます
		/// </summary>
		public void OnSelectNumSliderChange() {
			// An unchanged slider value returns early and skips a rebind and Notify.
			if (currentSelectNumVolume == sliderSelectNum.value) {
				return;
			}

			currentSelectNumVolume = sliderSelectNum.value;
			this.Dispatcher.Set("SelectNum", selectNum);
			this.Dispatcher.Notify ();
		}

		/// <summary>
		/// 挿入を試みます
		/// </summary>
		public IEnumerator OnClickTryInsert(int num) {
			// A positive shortfall for num opens the level-up dialog, and nothing is stored. num
			// is used only for this check, because the store request below is sent with stove_id
			// alone.
			if (Global.IceBoxService.list.ShortStoreNum (num) > 0) {
				OpenLevelUpDialog ();
			} else {
				bool isFailed = false;
				// The service reports failure only through this callback, which sets isFailed.
				yield return StartCoroutine(Global.IceBoxService.RequestStore
					(stove.stove_id, () => isFailed = true));
				if (!isFailed) {
					if (insertSuccesCallback != null) {
						// The dialog closes on success only when a success callback was supplied.
						// Without one it stays open.
						Global.SceneManager.CloseDialog (this);
						insertSuccesCallback ();
					}
				} else {
					if (insertFailedCallback != null) {
						insertFailedCallback ();
					}
				}
			}
		}

		/// <summary>
		/// レベルアップダイアログを開きます
		/// </summary>
		public void OpenLevelUpDialog() {
			// The level-up dialog gets no-op callbacks, so its result does not refresh this
			// dialog.
			var levelUpSuccesCallback = new Action(() => {
			});
			var levelUpFailedCallback = new Action(() => {
			});
			ControllerRequest req = ControllerRequest.Create(
				"LevelUpSuccesCallback", levelUpSuccesCallback,
				"LevelUpFailedCallback", levelUpFailedCallback,
				"ItemList", Global.IceBoxService.list,
				"ShowShortVacancyStore", true
			);
			StartCoroutine (Global.SceneManager.InstantiateDialogModal (iceBoxLevelUpPrehab.gameObject, req));
		}
	}
}
