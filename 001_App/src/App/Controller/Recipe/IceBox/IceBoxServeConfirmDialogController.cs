/*
 * Confirms serving a chosen count of one stored ice box dish onto the floor. OnLoad takes the
 * selected entry and the floor controller from the request, shows the table currently holding that
 * food and at once simulates serving the whole stored count. The slider and the preset buttons set
 * selectNum; releasing the slider or pressing a preset reruns the simulation, and a successful run
 * records its count in simulateFnishNum and unlocks the confirm button. Confirming serves exactly
 * that simulated count, runs the success or failure callback, clears the dialog stack and closes,
 * while a failed simulation closes the dialog instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using App.Controller.Floor;
using App.Controller.Shop;
using App.Controller.Gacha;
using App.Controller.Recipe;
using App.Service;
using App.View;
using App.View.Recipe.IceBox;
using App.View.Common;
using App.View.Common.Bind;
using System;
using App.View.Floor;
using App.Model.Floor;
using App.Model.IceBox;


namespace App.Controller.Recipe.IceBox {
	public class IceBoxServeConfirmDialogController : DialogController {

		/// <summary>
		/// Preset counts for the quick buttons; each button is enabled only when the stored count
		/// is at least its value.
		/// </summary>
		private const int selectNumMin = 1;
		private const int selectNumMedium = 10;
		private const int selectNumMany = 100;

		[SerializeField]
		protected BindZippedTextureView currentTextureImage;
		[SerializeField]
		protected UISprite currentBlankImage;
		[SerializeField]
		protected IceBoxServeSelectView currentStars;
		[SerializeField]
		protected BadgeView currentNum;


		[SerializeField]
		protected BindZippedTextureView featureTextureImage;
		[SerializeField]
		protected IceBoxServeSelectView featureStars;
		[SerializeField]
		protected BadgeView featureNum;

		[SerializeField]
		protected IceBoxServeSelectView stars;

		[SerializeField]
		protected UISlider sliderSelectNum;

		[SerializeField]
		protected TargetControllerEventButton buttonSelectNumSlider;

		[SerializeField]
		protected TargetControllerEventButton buttonSelectNumMin;
		[SerializeField]
		protected UISprite buttonImageSelectNumMin;

		[SerializeField]
		protected TargetControllerEventButton buttonSelectNumMedium;
		[SerializeField]
		protected UISprite buttonImageSelectNumMedium;

		[SerializeField]
		protected TargetControllerEventButton buttonSelectNumMany;
		[SerializeField]
		protected UISprite buttonImageSelectNumMany;

		[SerializeField]
		protected TargetControllerEventButton buttonFix;
		[SerializeField]
		protected TargetControllerEventButton buttonCanncel;
		[SerializeField]
		protected TargetControllerEventButton buttonClose;

		private Action serveSuccesCallback;
		private Action serveFailedCallback;

		private IceBoxServeSelectView iceBoxServeSelectView;
		private FloorController floorController;
		private TableListManager tableListManager;

		private TableContainerView tableContainerView;
		private Table beforeTable;
		private Item item;
		private Detail detail;
		private int food_id;
		private int iceBoxInNum;
		private int beforeFoodNum;
		private int afterFoodNum;
		/// <summary>
		/// Count of the last successful simulation; TryServe sends this rather than selectNum, so
		/// what is served matches the result that was shown.
		/// </summary>
		private int simulateFnishNum;
		private int selectNum;
		private float currentSelectNumVolume;

		/// <summary>
		/// Guards OnClickFix; cleared at the start of every simulation, so confirming does nothing
		/// while a request is pending or after one failed.
		/// </summary>
		private bool isSimulateSuccess = false;

		/// <summary>
		/// Sprite name per enabled state, used by InitButtonAction for the preset buttons.
		/// </summary>
		protected Dictionary<bool, string> selectButtonImageName = new Dictionary<bool, string>() {
			{ true, "btn_blue" },
			{ false, "btn_gray" },
		};

		/// <summary>
		/// スライダーで決めた0～1の値を0～アイスボックスの数の間に当てはめる
		/// </summary>
		void SliderChangeSelectNum() {
			// Maps the 0 to 1 slider value to a count clamped to 1..iceBoxInNum. Example: 7 stored
			// and 0.5 give Floor(3.5) = 3; 0 gives 0, raised to 1; 1 gives 7. With nothing stored
			// the result is still 1.
			int selectNum = (int)Math.Floor(iceBoxInNum * currentSelectNumVolume);
			selectNum = selectNum >= iceBoxInNum ? iceBoxInNum : selectNum;
			selectNum = selectNum >= 1 ? selectNum : 1;

			this.selectNum = selectNum;
		}

		/// <summary>
		/// selectNumからスライダーのvalueに逆変換するメソッド
		/// </summary>
		void selectNumToSliderValue() {
			// Example: selectNum 10 with 40 stored moves the slider to 0.25.
			this.sliderSelectNum.value = (float)this.selectNum / (float)this.iceBoxInNum;
		}

		public override IEnumerator OnLoad(ControllerRequest request) {
			yield return StartCoroutine(base.OnLoad(request));
			OnTapGirdGlobal(false);

			serveSuccesCallback = request.Get<Action>("InsertSuccesCallback");
			serveFailedCallback = request.Get<Action>("InsertFailedCallback");

			iceBoxServeSelectView = request.Get<IceBoxServeSelectView>("IceBoxServeSelectView");
			floorController = request.Get<FloorController>("FloorController");

			item = iceBoxServeSelectView.GetItem();
			detail = iceBoxServeSelectView.GetDetail();

			food_id = item.recipes.food_id;
			iceBoxInNum = detail.num;
			simulateFnishNum = detail.num;

			// The slider starts at the full stored count, and numberOfSteps of twice the count
			// makes it snap to discrete positions.
			sliderSelectNum.value = 1f;
			sliderSelectNum.numberOfSteps = detail.num * 2;

			selectNum = detail.num;

			tableListManager = floorController.GetTableListManager();
			tableContainerView = tableListManager.GetFoodMatchTable(food_id);
			// When no table holds this food, beforeTable stays null, which UpdateBefore shows as
			// the blank image.
			beforeTable = tableContainerView == null ? null : tableContainerView.Table;

			// currentSelectNumVolume starts at 0 and the slider was just set to 1, so this call
			// passes its early-return check and publishes selectNum.
			OnSelectNumSliderChange();

			InitButtonAction();


			UpdateView();
			UpdateBefore(this.beforeTable);

			// The first simulation uses every stored item; if it fails the dialog closes itself.
			yield return StartCoroutine(TrySimulate(this.iceBoxInNum));

			OnTapGirdGlobal(false);
		}

		protected void InitButtonAction() {
			buttonFix.SetTargetController(this);
			buttonFix.SetClickEvent(new List<Action>() {
				() => StartCoroutine(OnClickFix())
			});
			buttonCanncel.SetTargetController(this);
			buttonCanncel.SetClickEvent(new List<Action>() {
				() => StartCoroutine(OnClickCancel())
			});
			buttonClose.SetTargetController(this);
			buttonClose.SetClickEvent(new List<Action>() {
				() => StartCoroutine(OnClickCancel())
			});

			// Example: with 42 stored, the 1 and 10 buttons are enabled, while the 100 button gets
			// the gray sprite, no click event and a disabled component and collider.
			bool enable = this.iceBoxInNum >= selectNumMin;
			if (enable) {
				buttonSelectNumMin.SetTargetController(this);
				buttonSelectNumMin.SetClickEvent(new List<Action>() {
					() => StartCoroutine(OnClickSeletNum(selectNumMin))
				});
			}
			buttonImageSelectNumMin.spriteName = selectButtonImageName[enable];
			buttonSelectNumMin.enabled = enable;
			buttonSelectNumMin.collider.enabled = enable;

			enable = this.iceBoxInNum >= selectNumMedium;
			if (enable) {
				buttonSelectNumMedium.SetTargetController(this);
				buttonSelectNumMedium.SetClickEvent(new List<Action>() {
					() => StartCoroutine(OnClickSeletNum(selectNumMedium))
				});
			}
			buttonImageSelectNumMedium.spriteName = selectButtonImageName[enable];
			buttonSelectNumMedium.enabled = enable;
			buttonSelectNumMedium.collider.enabled = enable;

			enable = this.iceBoxInNum >= selectNumMany;
			if (enable) {
				buttonSelectNumMany.SetTargetController(this);
				buttonSelectNumMany.SetClickEvent(new List<Action>() {
					() => StartCoroutine(OnClickSeletNum(selectNumMany))
				});
			}
			buttonImageSelectNumMany.spriteName = selectButtonImageName[enable];
			buttonSelectNumMany.enabled = enable;
			buttonSelectNumMany.collider.enabled = enable;

			// Releasing the slider simulates the selectNum last derived from the slider position.
			sliderSelectNum.pressEndCallback = (value) =>
				StartCoroutine(OnClickSeletNum(this.selectNum));
		}

		public void UpdateView() {

			currentTextureImage.UpdateView("Recipe_Thumb_512", food_id.ToString());
			featureTextureImage.UpdateView("Recipe_Thumb_512", food_id.ToString());

			// The shared stars view shows the rates of the stored entry being served.
			stars.currentFeatureRating = this.detail.featureRate;
			stars.currentRating = this.detail.normalRate;
			stars.Draw();


			Dispatcher.Set("IceBoxInNum", this.iceBoxInNum.ToString());
			Dispatcher.Set("SelectNum", this.selectNum.ToString());
			Dispatcher.Set("SelectNumMax", this.iceBoxInNum.ToString());
			Dispatcher.Set("SelectNumMin", selectNumMin.ToString());
			Dispatcher.Set("SelectNumMedium", selectNumMedium.ToString());
			Dispatcher.Set("SelectNumMany", selectNumMany.ToString());

			// At first this is the full stored count set in OnLoad; UpdateSimulate overwrites it
			// with selectNum after each successful simulation.
			Dispatcher.Set("SimulateFnishNum", this.simulateFnishNum.ToString());
			Dispatcher.Notify();
		}

		/// <summary>
		/// 肉に料理があったらそのステータスを、なかったら何もなしを表示する
		/// </summary>
		private void UpdateBefore(Table table = null) {
			// HasFreeTable is false only for a table with a nonzero food_id and num, so the
			// current dish is shown only then, and beforeFoodNum is updated only in that branch.
			if (!HasFreeTable(table)) {
				currentTextureImage.gameObject.SetActive(true);
				currentBlankImage.gameObject.SetActive(false);
				currentStars.gameObject.SetActive(true);
				currentNum.gameObject.SetActive(true);
				currentStars.currentFeatureRating = table.feature_rating;
				currentStars.currentRating = table.rating;
				currentStars.Draw();
				this.beforeFoodNum = table.num;
				currentNum.LabelString = this.beforeFoodNum.ToString();

				return;
			}
			currentTextureImage.gameObject.SetActive(false);
			currentBlankImage.gameObject.SetActive(true);
			currentStars.gameObject.SetActive(false);
			currentNum.gameObject.SetActive(false);
		}

		/// <summary>
		/// 希望した個数(スライダー)から現在の肉の料理よりどれだけいいステータスになるかを計算してシミュレーション結果を表示する
		/// </summary>
		/// <param name="table">Table.</param>
		private void UpdateAfter(Table table = null) {
			// Same rule as UpdateBefore, applied to the simulated result; unlike it, there is no
			// blank image to toggle here.
			if (!HasFreeTable(table)) {
				featureNum.gameObject.SetActive(true);
				featureStars.gameObject.SetActive(true);
				featureStars.currentFeatureRating = table.feature_rating;
				featureStars.currentRating = table.rating;
				featureStars.Draw();
				this.afterFoodNum = table.num;
				featureNum.LabelString = this.afterFoodNum.ToString();

				return;
			}
			featureNum.gameObject.SetActive(false);
			featureStars.gameObject.SetActive(false);
		}


		private void UpdateSimulate(Table serveTable) {
			UpdateAfter(serveTable);
			Dispatcher.Set("SimulateFnishNum", this.selectNum.ToString());
			Dispatcher.Notify();
		}

		/// <summary>
		/// sliderの値から 0～アイスボックスに対してシミュレートを行う
		/// </summary>
		public void OnSelectNumSliderChange() {
			// The exact comparison skips work when the slider reports an unchanged value; this
			// path only updates the displayed count and does not simulate.
			if (this.currentSelectNumVolume == this.sliderSelectNum.value) return;
			this.currentSelectNumVolume = this.sliderSelectNum.value;
			SliderChangeSelectNum();
			Dispatcher.Set("SelectNum", this.selectNum.ToString());
			Dispatcher.Notify();
		}

		/// <summary>
		/// 選択数によってシミュレート
		/// </summary>
		/// <returns>The simulate.</returns>
		public IEnumerator TrySimulate(int num) {
			OnTapGirdGlobal(true);

			this.selectNum = num;
			this.isSimulateSuccess = false;
			bool isError = false;
			// The error callback only flags the failure; the outcome is read from the service's
			// serveTable once the request finishes.
			yield return StartCoroutine(Global.IceBoxService.RequestServeSimulate(
				food_id,
				this.detail.normalRate,
				this.detail.featureRate,
				this.selectNum,
				() => {
					isError = true;
				}
			));
			OnTapGirdGlobal(false);

			// A missing serveTable also counts as failure, and either kind closes the dialog
			// through OnClickCancel.
			if (!isError && Global.IceBoxService.serveTable != null) {
				UpdateSimulate(Global.IceBoxService.serveTable);
				this.simulateFnishNum = this.selectNum;
				this.isSimulateSuccess = true;
			} else {
				StartCoroutine(OnClickCancel());
			}
		}

		/// <summary>
		/// 実際に流す処理
		/// </summary>
		public IEnumerator TryServe() {
			OnTapGirdGlobal(true);
			bool isError = false;

			yield return StartCoroutine(Global.IceBoxService.RequestServe(
				food_id,
				this.detail.normalRate,
				this.detail.featureRate,
				this.simulateFnishNum,
				() => {
					isError = true;
				},
				false
			));
			if (!isError && Global.IceBoxService.serveTable != null) {
				// The table is looked up by the food_id in the service response to play its steam
				// effect before the floor tables reload.
				tableContainerView = tableListManager.GetFoodMatchTable(Global.IceBoxService.serveTable.food_id);
				tableContainerView.PlaySteam();
				yield return StartCoroutine(floorController.OnLoadTables(false));

				if (serveSuccesCallback != null) {
					serveSuccesCallback();
				}

			} else {
				if (serveFailedCallback != null) {
					serveFailedCallback();
				}
			}

			// Runs on both paths and is followed by clearing the dialog stack and closing, so the
			// dialog closes after every serve attempt.
			OnTapGirdGlobal(false);

			// 履歴消すのはこっちでやってた
			Global.History.ClearDialogStack();
			Global.SceneManager.CloseDialog(this);
		}

		/// <summary>
		/// 指定の肉がテーブルに出ているかどうか
		/// </summary>
		/// <returns><c>true</c>, if free table was hased, <c>false</c> otherwise.</returns>
		/// <param name="table">Table.</param>
		public bool HasFreeTable(Table table) {
			// Returns true when nothing is served on the table: a null table, a food_id of 0 or a
			// num of 0.
			if (table == null) {
				return true;
			}
			if (table.food_id == 0 || table.num == 0) {
				return true;
			}

			return false;
		}

		#region member

		public IEnumerator OnClickSeletNum(int num) {
			// The slider is moved to match the preset before simulating, while
			// currentSelectNumVolume keeps its old value.
			this.selectNum = num;
			this.selectNumToSliderValue();
			Dispatcher.Set("SelectNum", num.ToString());
			Dispatcher.Notify();
			yield return StartCoroutine(TrySimulate(num));
		}

		public IEnumerator OnClickFix() {
			// Without a successful simulation the click does nothing and the dialog stays open.
			if (isSimulateSuccess) {
				yield return StartCoroutine(TryServe());
			}

			yield return 0;
		}

		public IEnumerator OnClickCancel() {
			// Marks the close as a back navigation; the cancel and close buttons both use this, as
			// does a failed simulation.
			this.isBack = true;

			OnTapGirdGlobal(false);
			Global.SceneManager.CloseDialog(this);

			yield return 0;
		}

		#endregion
	}
}
