/*
 * Ice box level-up dialog. OnLoad reads the callbacks, ItemList and shortage count from the
 * request. It labels the current level and the level after it, shows the shortage message only for
 * a positive count, and binds the cost and capacities. The button runs OnClickTryLevelUp, which
 * branches on the item list's next cost type. For peco, CheckPecoEnough may open a short-peco
 * dialog and reports whether to go on. For tickets, a shortfall shows an alert; otherwise it goes
 * on. TryLevelUpPursue sends the request and runs a callback. Every path of OnClickTryLevelUp ends
 * by restoring contentTop and closing the dialog.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

using App;
using App.Util;
using App.Model;
using App.Model.Kitchen;
using App.Model.ShortPeco;
using App.Model.IceBox;
using App.View;
using App.View.Common;
using App.View.Common.Bind;
using App.Service;
using App.Controller;
using App.Controller.Common;

namespace App.Controller.Kitchen
{
	/// <summary>
	/// アイスボックスレベルアップダイアログコントローラー
	/// </summary>
	public class IceBoxLevelUpDialogController : PopupDialogController
	{
		/// <summary>
		/// 現在のレベル
		/// </summary>
		[SerializeField]
		protected CustomUILabel currentLevelLabel;

		/// <summary>
		/// 現在のレベル背景
		/// </summary>
		[SerializeField]
		protected UISprite currentLevelBackGround;

		/// <summary>
		/// 次のレベル
		/// </summary>
		[SerializeField]
		protected CustomUILabel featureLevelLabel;

		/// <summary>
		/// 次のレベル背景
		/// </summary>
		[SerializeField]
		protected UISprite featureLevelBackGround;

		/// <summary>
		/// ピコが足りないときのダイアログ
		/// </summary>
		[SerializeField]
		protected Controller.Common.ShortPecoDialogController shortPecoDialog;

		/// <summary>
		/// レベルアップボタン
		/// </summary>
		[SerializeField]
		protected TargetControllerEventButton buttonTryLevelUp;

		/// <summary>
		/// 足りないアイスボックスからのメッセージ
		/// </summary>
		[SerializeField]
		protected TextView shortVacancyStoreMessage;

		/// <summary>
		/// 消費アイテムの画像
		/// </summary>
		[SerializeField]
		protected UISprite consumeImage;

		/// <summary>
		/// アラートのダイアログ
		/// </summary>
		[SerializeField]
		protected GameObject alertDialogPrefab;

		/// <summary>
		/// レベルアップ成功時のコールバック
		/// </summary>
		private Action levelUpSuccesCallback;

		/// <summary>
		/// レベルアップ失敗時のコールバック
		/// </summary>
		private Action levelUpFailedCallback;

		/// <summary>
		/// アイテムリスト
		/// </summary>
		private ItemList itemList;

		/// <summary>
		/// 不足するアイスボックスの数
		/// </summary>
		private int shortVacancyStore;

		/// <summary>
		/// 消費アイテムのカテゴリ
		/// </summary>
		private CommonEnum.Category consumeType;

		/// <summary>
		/// 読み込みハンドラーです。
		/// </summary>
		/// <param name="request">Request.</param>
		public override IEnumerator OnLoad (ControllerRequest request) {
			// Buttons are wired before the request is read, so OnClickTryLevelUp is bound even
			// before the fields below are set.
			InitButtonAction();

			levelUpSuccesCallback = request.Get<Action>("LevelUpSuccesCallback");
			levelUpFailedCallback = request.Get<Action>("LevelUpFailedCallback");
			itemList = request.Get<ItemList>("ItemList");
			shortVacancyStore = request.Get<int>("ShortVacancyStore");

			currentLevelLabel.text = itemList.level.ToString();
			currentLevelBackGround.ChangeSpriteSerialNumber(itemList.level);
			// The next level is always current + 1. Level 3 shows 4.
			int featureLevel = itemList.level + 1;
			featureLevelLabel.text = featureLevel.ToString();
			featureLevelBackGround.ChangeSpriteSerialNumber (featureLevel);

			bool showShortVacancyStoreMessage = (shortVacancyStore > 0);
			shortVacancyStoreMessage.gameObject.SetActive(showShortVacancyStoreMessage);

			consumeType = itemList.nextNeedType;
			// consumeType must have an entry in categorySpriteMap, or the lookup fails.
			consumeImage.spriteName = CommonValue.categorySpriteMap[consumeType];

			this.Dispatcher.Set("ShortVacancyStore", shortVacancyStore);
			this.Dispatcher.Set("NeedNum", itemList.nextNeedNum);
			this.Dispatcher.Set("CurrentMaxStore", itemList.maxStoreNum);
			this.Dispatcher.Set("FeatureMaxStore", itemList.nextMaxStoreNum);
			this.Dispatcher.Notify ();

			yield return 0;
		}

		/// <summary>
		/// ボタンのアクションを初期化
		/// </summary>
		protected void InitButtonAction()
		{
			buttonTryLevelUp.SetTargetController(this);

			List<Action> action;

			action = new List<Action>() {
				() => StartCoroutine(OnClickTryLevelUp())
			};
			buttonTryLevelUp.SetClickEvent(action);
		}

		/// <summary>
		/// ピコが足りているか確認します
		/// </summary>
		/// <returns>The coroutine.</returns>
		protected IEnumerator CheckPecoEnough(ShortPecoApplyDiamond.ApplyType applyType, Action<bool> onComplete)
		{
			// Defaults to true, so a user with enough peco goes on without any dialog.
			bool isApplied = true;
			// The dialog is asked only for the missing amount. Needing 500 while owning 300
			// requests 200.
			if (itemList.nextNeedPeco > Global.UserService.OwnUser.peco) {
				contentTop.gameObject.SetActive(false);
				ControllerRequest req = ControllerRequest.Create (
					"Peco", itemList.nextNeedPeco - Global.UserService.OwnUser.peco,
					"ApplyType", applyType);
				// After the short-peco dialog unloads, its isApplied result replaces the default.
				// If the controller is not a ShortPecoDialogController, the value stays true.
				Action<DialogController> onUnloadComplete = (controller) => {
					var pecoController = (controller as Controller.Common.ShortPecoDialogController);
					if (pecoController != null) {
						isApplied = pecoController.isApplied ();
					}
				};
				yield return StartCoroutine (Global.SceneManager.InstantiateDialogModal (shortPecoDialog.gameObject, req, null, onUnloadComplete));
			}
			// The button is disabled whenever the check says to go on.
			if (isApplied) {
				DisableButton ();
			}
			// contentTop is shown again here only when onComplete is supplied. OnClickTryLevelUp
			// shows it again itself in any case.
			if (onComplete != null) {
				onComplete (isApplied);
				contentTop.gameObject.SetActive(true);
			}
			yield return null;
		}

		/// <summary>
		/// レベルアップを試みます
		/// </summary>
		public IEnumerator OnClickTryLevelUp() {
			if (consumeType == CommonEnum.Category.Consumption_Peco) {
				bool isEnough = false;
				yield return StartCoroutine(CheckPecoEnough(
					ShortPecoApplyDiamond.ApplyType.upgrade_icebox,
					(bool r) => {isEnough = r;}));
				// A false result skips the request, and the dialog just closes below.
				if (isEnough) {
					yield return StartCoroutine (TryLevelUpPursue ());
				}
			} else if (consumeType == CommonEnum.Category.Consumption_IceBoxTicket) {
				// When tickets are short, an alert with the missing ticket count opens under this
				// dialog's parent, and no level-up request is sent.
				if (!itemList.hasNeedTicketNum) {
					contentTop.gameObject.SetActive(false);
					NeedConfirmMessage needConfirmMessage = new NeedConfirmMessage (consumeType, itemList.shortNeedTicketNum, Localization.Localize ("IceBox_LevelUp_Shortage_RoomTicket"));
					ControllerRequest reqDone = ControllerRequest.Create (
						"Text", needConfirmMessage.numMessageText
					);
					yield return StartCoroutine (Global.SceneManager.InstantiateDialogModal (alertDialogPrefab, reqDone, transform.parent.gameObject));
				} else {
					yield return StartCoroutine (TryLevelUpPursue ());
				}
			}
			// Reached after every branch, including unknown cost types, so the dialog closes
			// whatever the outcome.
			contentTop.gameObject.SetActive(true);
			Global.SceneManager.CloseDialog (this);
			yield break;
		}

		private IEnumerator TryLevelUpPursue()
		{
			// contentTop stays hidden during the request. OnClickTryLevelUp shows it again
			// afterwards.
			contentTop.gameObject.SetActive(false);

			bool isFailed = false;
			// Failure is reported only through this callback, which sets isFailed.
			yield return StartCoroutine(Global.IceBoxService.RequestTryLevelUp(()=> isFailed = true));
			if (!isFailed) {
				if (levelUpSuccesCallback != null) {
					// The header's peco display is refreshed only on success, and only when a
					// success callback was supplied.
					App.View.Navi.HeaderNavi.GetInstance ().UpdatePeco (Global.UserService.OwnUser.peco);
					levelUpSuccesCallback ();
				}
			} else {
				if (levelUpFailedCallback != null) {
					levelUpFailedCallback ();
				}
			}
			yield break;
		}

	}
}
