/*
 * Lets the player pick an entry, reports a new pick through a callback and then closes. In
 * category mode OnLoad hides the panel, sets which bonus food, recipe and ice box buttons are
 * live, sizes the background to the grid and then shows the panel again. Each button helper
 * toggles the button object and its collider together and shows the mask exactly when the button
 * is hidden.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using App.Controller.DialogButton;
using App.Model;
using App.Model.Feature;
using App.Service;

namespace App.Controller {
public class SelectDialogController : DialogController {
	[SerializeField]
	private UIPanel uiPanel;
	[SerializeField]
	private UIGrid grid;
	[SerializeField]
	private UISprite backgournd;

	[SerializeField]
	int baseHeight = 174;

	// 料理種別から選びたい場合

	// ボーナスフード
	[SerializeField]
	private BoxCollider bonusFoodButton;
	// レシピ
	[SerializeField]
	private BoxCollider recipePanelButton;
	// 冷蔵庫のレベル足りなくて器具だけつくりたい時
	[SerializeField]
	private BoxCollider iceBoxAvailableButton;

	// それぞれのマスク
	[SerializeField]
	private GameObject bonusFoodMask;
	[SerializeField]
	private GameObject recipePanelMask;
	[SerializeField]
	private GameObject iceBoxAvailableMask;

	private string selected;
	private Action<string> callback;

	private Model.Feature.FeatureBase featureBase = new FeatureBase();

	public override IEnumerator OnLoad(ControllerRequest request) {
		// 種類からではなく料理名から選択するゲームの場合
		var IsSelectTypeCategory = request.Get<bool>("IsSelectTypeCategory");
		var IsIceBox = request.Get<bool>("IsIceBox");
		selected = request.Get<string>("Selected");
		callback = request.Get<Action<string>>("Callback");
		if(IsSelectTypeCategory) {
			// Hidden during setup so the button changes and the resize are not seen on screen.
			uiPanel.alpha = 0;
			//データ取得
			var hasBonusFood = request.Get<HasBonusFood>("HasBonusFood");
			//ボーナスフードアイコンの表示/非表示
			if(hasBonusFood != null && bonusFoodButton != null && bonusFoodMask != null) {
				SetActiveBonusFoodButton(hasBonusFood.IsEnable());
			}

			// レシピのボタンとマスクは無条件に非表示
			SetActiveRecipePanelButton(false);
			SetActiveIceboxAvailableButton(false);
			if (!IsIceBox) {
				// アイスボックスじゃない場合
				// キャッスルイベントが有効で、レシピボタンを表示できる条件の場合は
				// レシピボタンを表示
				if (Global.CastleTeamService.IsCastleOnEvents() && Global.CastleTeamService.IsTeamJoinEventActive()) {
					// The recipe button appears only with a castle event on, the team join event
					// active and the service allowing the button.
					SetActiveRecipePanelButton(Global.CastleTeamService.IsRecipePanelButtonShow());
				}
			} else {
				// アイスボックスの場合はボタンを表示
				// 新規生活習慣チャレンジ:料理種類選択部分での演出調整:ゲームSTART
				SetActiveIceboxAvailableButton(true);
				// 新規生活習慣チャレンジ:料理種類選択部分での演出調整:ゲームEND
			}
		}

		if (grid != null && backgournd != null) {
			grid.Reposition();
			// Yields one frame so the grid's new layout is in place before its bounds are
			// measured.
			yield return true;

			// Only whole rows count: with baseHeight 174, cellHeight 100 and a grid 250 tall,
			// floor(2.5) is 2 and the height becomes 174 + 200 = 374.
			backgournd.height = baseHeight + Mathf.FloorToInt( NGUIMath.CalculateRelativeWidgetBounds(grid.transform, false).size.y / grid.cellHeight ) * (int)grid.cellHeight;
		}

		if(IsSelectTypeCategory) {
			uiPanel.alpha = 1;
		}

		yield return 0;
	}

	public override IEnumerator OnUnload() {
		yield return 0;
	}

	/// <summary>
	/// ボーナスフードボタンの表示非表示
	/// </summary>
	/// <param name='isShow'>
	/// true 表示 false 非表示
	/// </param>
	private void SetActiveBonusFoodButton(bool isShow) {
		bonusFoodButton.gameObject.SetActive(isShow);
		bonusFoodButton.enabled = isShow;
		// マスクはボタン表示と逆なので逆転
		bonusFoodMask.SetActive( !isShow );
	}
	
	/// <summary>
	/// レシピボタンの表示非表示
	/// </summary>
	/// <param name='isShow'>
	/// true 表示 false 非表示
	/// </param>
	private void SetActiveRecipePanelButton(bool isShow) {
		recipePanelButton.gameObject.SetActive(isShow);
		recipePanelButton.enabled = isShow;
		// マスクはボタン表示と逆なので逆転
		recipePanelMask.SetActive( !isShow );
	}

	/// <summary>
	/// アイスボックス表示ボタンの表示非表示
	/// </summary>
	/// <param name='isShow'>
	/// true 表示 false 非表示
	/// </param>
	private void SetActiveIceboxAvailableButton(bool isShow) {
		iceBoxAvailableButton.gameObject.SetActive(isShow);
		iceBoxAvailableButton.enabled = isShow;
		// マスクはボタン表示と逆なので逆転
		iceBoxAvailableMask.SetActive( !isShow );
	}

	/// <summary>
	/// Picking the current value skips the callback, but the dialog closes either way.
	/// </summary>
	void OnSelect(string select) {
		//値が違えばコールバックを呼ぶ
		if(select != selected) callback(select);
		//閉じる
		Global.SceneManager.CloseDialog(this);
	}
}
}
