/*
 * Shows how many peco the player is short of and how many diamonds would cover it, then either
 * spends the diamonds or sends the player to the diamond shop. OnLoad reads the request, has
 * ShortPecoService re-check the shortage on the server and pushes the amount and cost to the view.
 * OnClickApplyCoin then picks the path. Each outcome closes the dialog first and runs its
 * follow-up from a handler attached to unloadAnimationCompleted, so the next dialog or the
 * caller's callback runs only after the close animation ends.
 */
using System;
using System.Collections;
using UnityEngine;
using App;
using App.Service;
using App.Model;
using App.View.Popup;
using App.View.Common;
using App.Util;
using App.Util.ActionLog;
using App.Model.ShortPeco;

namespace App.Controller.Common
{
	public class ShortPecoDialogController : DialogController
	{
		/// <summary>
		/// Peco amount the player lacks; shown in the view and sent with the apply request.
		/// </summary>
		protected int shortPeco;
		protected ShortPecoService service;
		/// <summary>
		/// Set when the apply button is pressed; isNeedSupplyCoin reads it to tell whether the shop
		/// path was taken.
		/// </summary>
		protected bool isClickApplyDiamond = false;
		protected Action<bool> onPecoAppliedAction;
		
		[SerializeField]
		public TextView textShrotPeco;
		[SerializeField]
		public TextView textNeedCoin;
		
		[SerializeField]
		ButtonManagerView buttonManager;
		[SerializeField]
		protected GameObject shopCoinDialogPrefab;
		[SerializeField]
		protected GameObject addPecoDialog;
		[SerializeField]
		protected BoxCollider closeButtonCollider;
		

		protected ShortPecoApplyDiamond.ApplyType applyType;

		public override IEnumerator OnLoad(ControllerRequest request)
		{
			// The pressed flag and input are reset on each load because OnClickApplyCoin turns
			// input off, so a reloaded instance starts interactive.
			isClickApplyDiamond = false;
			buttonManager.Enable();
			if (closeButtonCollider != null) {
				closeButtonCollider.enabled = true;
			}
			shortPeco = request.Get<int>("Peco");
			applyType = request.Get<ShortPecoApplyDiamond.ApplyType>("ApplyType");
			onPecoAppliedAction = request.Get<Action<bool>>("OnPecoApplied");
			object isBackEnable = request.Get<object>("IsBack");
			if(isBackEnable != null && isBackEnable is bool) {
				this.isBack = (bool)isBackEnable;
			}
			// In development builds a zero or negative amount is replaced with 100, so the check
			// has an amount to query.
			if(Debug.isDebugBuild && shortPeco <= 0 ) {
				shortPeco = 100;
			}
			service = new ShortPecoService();
			//ショート再チェック
			yield return StartCoroutine(service.RequestCheck(shortPeco));
			
			// needDiamond comes from the check that finished above, so these values must be set
			// after it.
			dispatcher.Set("ShortPeco", shortPeco);
			dispatcher.Set("NeedCoin", service.ShortPecoCheck.needDiamond);
			dispatcher.Notify();

		}
		//ダイヤ回復が押された
		public IEnumerator OnClickApplyCoin()
		{
			isClickApplyDiamond = true;
			// Input is locked first so a second tap cannot start another request while this one
			// runs.
			buttonManager.Disable();
			if (closeButtonCollider != null) {
				closeButtonCollider.enabled = false;
			}
			// When diamonds are short nothing is spent: the shop dialog is queued for after the
			// close animation and the method stops here.
			if(service.ShortPecoCheck.isShortDiamond()) {
				unloadAnimationCompleted += OnUnloadAnimationCompleteShowDiamondDialog;
				Global.SceneManager.CloseDialog(this);
				yield break;
			}
			yield return StartCoroutine(service.RequestApplyDiamond(shortPeco,applyType));
			// A null result or isApplied false skips the update, so the dialog closes with no
			// follow-up handler added here and the callback is not called.
			if(service.ShortPecoApplyDiamond != null && service.ShortPecoApplyDiamond.isApplied) {
				//ダイヤとペコを反映
				Global.UserService.OwnUser.peco = service.ShortPecoApplyDiamond.currentPeco;
				Global.UserService.OwnUser.diamond = service.ShortPecoApplyDiamond.currentDiamond;
				App.View.Navi.HeaderNavi header = App.View.Navi.HeaderNavi.GetInstance();
				header.UpdatePeco(service.ShortPecoApplyDiamond.currentPeco);
				header.UpdateDiamond(service.ShortPecoApplyDiamond.currentDiamond);
				
				// Dropping the shop handler leaves only the callback handler to run after the
				// close.
				unloadAnimationCompleted -= OnUnloadAnimationCompleteShowDiamondDialog;
				unloadAnimationCompleted += OnUnloadAnimationCompleteCallAction;
			}
			Global.SceneManager.CloseDialog(this);
		}
		
		protected IEnumerator OnUnloadAnimationCompleteShowDiamondDialog(){
			string coinRoute = string.Empty;
			ControllerRequest req = null;
			// Each apply type maps to an analytics route key; only upgrade_table also builds a
			// request that asks for the dialog stack to be cleared.
			switch(applyType) {
			case ShortPecoApplyDiamond.ApplyType.shop:
				coinRoute = "7swhyh"; // 売店のショートペコ
				break;
			case ShortPecoApplyDiamond.ApplyType.food:
				coinRoute = "uxp43b"; // 料理のショートペコ
				break;
			case ShortPecoApplyDiamond.ApplyType.upgrade_icebox:
				coinRoute = "7lvj61"; // 冷蔵庫レベル足り無
				break;
			case ShortPecoApplyDiamond.ApplyType.add_stove:
				coinRoute = "dakkos"; // こんろ増設でショート
				break;
			case ShortPecoApplyDiamond.ApplyType.upgrade_stove:
				coinRoute = "ymlj4c"; // こんろレベルアップ足り無
				break;
			case ShortPecoApplyDiamond.ApplyType.add_table:
				coinRoute = "fvleyu"; // テーブル増設でショート
				break;
			case ShortPecoApplyDiamond.ApplyType.upgrade_table:
				coinRoute = "ye1uz5"; // テーブルレベルアップ足り無
				req = ControllerRequest.Create(new object[]{"IsClearDialogStack", true});
				break;
			default:
				coinRoute = string.Empty;
				break;
			}
			// An unlisted type leaves the route empty, so no route is recorded, but the shop still
			// opens, with a null request.
			if(coinRoute != string.Empty) {
				Sy.SyAnalyticsManager.SetCoinRoute(coinRoute);
			}

			Global.SceneManager.InstantiateDialog(shopCoinDialogPrefab, req);
			yield break;
			
				
		}
		protected IEnumerator OnUnloadAnimationCompleteShowAddedPecoDialog() {
			// The localized format gets shortPeco as its argument, and isBack is passed on so the
			// next dialog keeps this dialog's back behaviour.
			string text = string.Format(Localization.instance.Get("Common_AddPeco_Message"), shortPeco);
			var req = ControllerRequest.Create(new object[]{"Text", text, "IsBack", isBack});
			Global.SceneManager.InstantiateDialog(addPecoDialog,req);
			yield break;
		}
		protected IEnumerator OnUnloadAnimationCompleteCallAction() {
			// The caller learns the outcome first; then a successful apply or a back-enabled
			// dialog goes back, and any other case pops the dialog stack.
			bool isApplied = this.isApplied();
			if(onPecoAppliedAction != null)
				onPecoAppliedAction(isApplied);
			if(this.isBack == true || isApplied) {
				Global.History.BackDialog();
			} else {
				Global.History.PopDialogStack();
			}
			yield break;
		}
		
		
		public bool isApplied() {
			bool trueValue = true;
			return (service.ShortPecoApplyDiamond != null && service.ShortPecoApplyDiamond.isApplied == trueValue);
		}
		public bool isNeedSupplyCoin() {
			// True only after the apply button was pressed and the check reported too few
			// diamonds.
			return isClickApplyDiamond && service.ShortPecoCheck != null && service.ShortPecoCheck.isShortDiamond();
		}
		
		public override IEnumerator OnUnload()
		{
			yield return 0;
		}
	}
}
