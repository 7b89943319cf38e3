/*
 * A popup that lets the user spend diamonds to shorten a running timer for a stove or table
 * action. OnLoad reads the id, timer and callback from the request and shows the diamond cost from
 * the time-shortening table. Once the show animation ends, a per-frame routine keeps the shown
 * cost in step with the remaining time and closes the dialog when the timer finishes or the table
 * returns -1. Each Short handler checks the balance, stops that routine and sends one request,
 * then PostUpdate applies the returned diamond count, calls the callback and closes.
 */
using UnityEngine;
using System.Collections;
using App.Model;
using App.Model.Common;
using App.Service;
using App.Util;
using App.View.Common.Button;
using App.View.Navi;
using App.Controller.Shop;
using Sy;
using Sy.Util;

namespace App.Controller
{
	public class TimeShortPopupDialogController : PopupDialogController
	{
		[SerializeField]
		protected ShopCoinController	shopCoinDialog;
		
		protected TimeshorteningService service = new TimeshorteningService();
		protected int id;
		protected int requiredDiamond;
		protected Timer timer;
		protected System.Action<ModelBase> callback;
		
		override public IEnumerator OnLoad(ControllerRequest request)
		{
			// Assigned first so the refresh routine starts only after the show animation.
			loadAnimationCompleted = OnAnimationCompleted;
			
			id				= request.Get<int> ("Id");
			timer			= request.Get<Timer>("Timer");
			callback		= request.Get<System.Action<ModelBase>> ("Callback");
			
			// The request must carry a Timer, since its remaining time is read at once.
			requiredDiamond = Global.MasterService.timeShortTable.RequiredDiamond (timer.remainTime);
			
			Dispatcher.Set("Diamond", requiredDiamond);
			Dispatcher.Notify();
			
			yield return 0;
		}

		protected IEnumerator OnAnimationCompleted()
		{
			// Started by name so ChackDiamondEnough can stop it with StopCoroutine by the same
			// name.
			StartCoroutine ("UpdateDiamondRoutine");
			yield return 0;
		}
		
		
		private IEnumerator UpdateDiamondRoutine()
		{
			while (!timer.isFinished) {
				int diamond = Global.MasterService.timeShortTable.RequiredDiamond (timer.remainTime);
				
				if (diamond == -1) {
					// ダイアモンドが足りず短縮することが出来ないので、ダイアログを閉じる
					break;
				}
				
				
				// Notifies the view only when the cost changes, for example from 5 to 4 as time
				// runs down.
				if (requiredDiamond != diamond) {
					requiredDiamond = diamond;
					Dispatcher.Set("Diamond", requiredDiamond);
					Dispatcher.Notify();
				}

				yield return 0;
			}
			
			Global.SceneManager.CloseDialog (this);
		}
		
		protected void StartRequestSetup()
		{
			CloseEnable		= false;
			isRequesting	= true;
		}

		protected void EndRequestSetup()
		{
			CloseEnable		= true;
			isRequesting	= false;
		}
		
		public IEnumerator OnStoveCookingShort ()
		{
			if (!ChackDiamondEnough ()) {
				yield break;
			}

			// isRequesting blocks a second request while one is in flight; EndRequestSetup in
			// PostUpdate clears it.
			if (!isRequesting) {
				StartRequestSetup ();

				yield return StartCoroutine (service.RequestCooking (id, requiredDiamond));

				PostUpdate (service.stove);
			}
		}

		public IEnumerator OnStoveExpandShort ()
		{
			if (!ChackDiamondEnough ()) {
				yield break;
			}

			if (!isRequesting) {
				StartRequestSetup ();

				yield return StartCoroutine (service.RequestStoveadd (id, requiredDiamond));
				
				PostUpdate (service.stove);
			}
		}

		public IEnumerator OnStoveLevelupShort ()
		{
			if (!ChackDiamondEnough ()) {
				yield break;
			}

			if (!isRequesting) {
				StartRequestSetup ();

				yield return StartCoroutine (service.RequestStoveupgrade (id, requiredDiamond));

				PostUpdate (service.stove);
			}
		}

		public IEnumerator OnTableExpandShort ()
		{
			if (!ChackDiamondEnough ()) {
				yield break;
			}

			if (!isRequesting) {
				StartRequestSetup ();

				yield return StartCoroutine (service.RequestTableadd (id, requiredDiamond));

				PostUpdate (service.table);
			}
		}

		public IEnumerator OnTableLevelupShort ()
		{
			if (!ChackDiamondEnough ()) {
				yield break;
			}

			if (!isRequesting) {
				StartRequestSetup ();

				yield return StartCoroutine (service.RequestTableupgrade (id, requiredDiamond));

				PostUpdate (service.table);
			}
		}

		protected bool ChackDiamondEnough ()
		{
			// Too few diamonds opens the shop dialog and aborts. Otherwise the buttons are
			// disabled and the cost stops updating, so the amount sent is the one last shown.
			if (requiredDiamond > Global.UserService.OwnUser.diamond) {
				SyAnalyticsManager.SetCoinRoute ("9086wg");
				Global.SceneManager.InstantiateDialog (shopCoinDialog.gameObject);
				return false;
			} else {
				DisableButton ();
				StopCoroutine ("UpdateDiamondRoutine");

				return true;
			}
		}
		
		private void PostUpdate (ModelBase model)
		{
			// A null model or a diamond of -1 returns before the balance, callback or close are
			// touched.
			if(model == null || service.diamond == -1) {
				return;
			}
			
			SyAudio.PlaySE("SE_009");
			
			// The diamond count from the response replaces the local balance and the header
			// display.
			if (service.diamond != -1) {
				//diamondの値がレスポンスで帰ってきた時は、値を更新し、表示も更新する
				Global.UserService.OwnUser.diamond = service.diamond;
				HeaderNavi.GetInstance().UpdateDiamond(service.diamond);
			} else {
				//課金時短分ペコスの処理
				//diamondの値がレスポンスで帰ってこなかった時は、クライアント側で値を更新した後、表示更新処理を呼ぶ
				Global.UserService.OwnUser.diamond -= requiredDiamond;
				if(Global.UserService.OwnUser.diamond < 0) {
					Global.UserService.OwnUser.diamond = 0;
				}
				HeaderNavi.GetInstance().DecreasePeco(requiredDiamond);
			}
			
			if (callback != null) {
				callback (model);
			}

			EndRequestSetup ();
			Global.SceneManager.CloseDialog (this);
		}
	}
}
