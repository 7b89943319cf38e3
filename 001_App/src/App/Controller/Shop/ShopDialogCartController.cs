/*
 * Lets the user tick items from a list and buy the ticked ones in one server request. OnLoad
 * builds a ShopCart from the requested items, unless a retry is pending, and registers the OnDone
 * action to run after the dialog closes. Check-box clicks toggle the selection, and UpdateView
 * refreshes the count, totals and buy button. OnClickBuy checks the balance locally and takes one
 * of three paths. On a diamond shortage it shows the done dialog with the check. On a peco
 * shortage it swaps the post-close handler and closes, so that the short-peco dialog opens.
 * Otherwise it waits for the confirm dialog and, if isConfirm is set, buys. After pecos are
 * applied, the next load keeps the cart and confirms and buys automatically.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Model.Shop;
using App.Controller.Common;
using App.View.Common;
using App.View.Common.Button;
using App.Model.ShortPeco;
using App.View.Navi;
using App.Service;

namespace App.Controller.Shop
{
	public class ShopDialogCartController : DialogController
	{
		protected Model.Shop.ShopItem shopItem;
		/// <summary>
		/// Holds the selection and totals; it is kept on a retry load so the earlier selection
		/// survives.
		/// </summary>
		protected ShopCart shopCart;
		/// <summary>
		/// Written through SetConfirm; after the confirm dialog returns, OnClickBuy buys only when
		/// this is true.
		/// </summary>
		protected bool isConfirm = false;
		/// <summary>
		/// True only after a successful server purchase; it decides whether the dialog closes or
		/// its colliders are enabled again.
		/// </summary>
		public bool isBought = false;
		
		/// <summary>
		/// シナリオ切り替え用（ショートペコから購入確認へ遷移するケースもあるので条件分岐して回す）
		/// </summary>
		protected System.Action onDoneAction = null;
		
		/// <summary>
		/// Set by the short-peco callback; it makes the next load keep the cart, freeze the view
		/// and buy without confirmation.
		/// </summary>
		protected bool isRetryBuyAction;
		/// <summary>
		/// A single request instance is reused every time the short-peco dialog opens.
		/// </summary>
		protected ControllerRequest shortPecoRequest = new ControllerRequest();
		
		public DialogController shopDialogBuyConfirm;
		public DialogController shopDialogBuyDone;
		public ShortPecoDialogController dialogShortPeco;
		
		[SerializeField]
		protected ShopAvatarController shopAvatarController;
		[SerializeField]
		protected GameObject shortPecoDialogPrefab;
		[SerializeField]
		public LoadShopCoinButton coinButton;
		[SerializeField]
		public TextView labelSelectNum;
		[SerializeField]
		public TextView labelTotalPeco;
		[SerializeField]
		public TextView labelTotalCoin;
		[SerializeField]
		protected ButtonManagerView buyButtonManager;
		
		public override IEnumerator OnLoad (ControllerRequest request)
		{
			this.isBought = false;
			isConfirm = false;
			buyButtonManager.Enable();
			
			List<ShopItem> shopItems = request.Get<System.Collections.Generic.List<Model.Shop.ShopItem>>("ShopItems");
			
			onDoneAction = request.Get<System.Action>("OnDone");
			
			// During a retry all child colliders are disabled so nothing can be clicked while the
			// automatic purchase runs.
			SetButtonColliderEnabled(! isRetryBuyAction);
			if (! isRetryBuyAction) {
				// レトライ後は状態を残したいのでカートデータは作り直さない
				shopCart = ShopCart.createInstanceFromShopItems(shopItems);
			}
			// Removing before adding keeps exactly one copy of the handler across repeated loads,
			// because delegate removal matches on target and method.
			this.unloadAnimationCompleted -= new AnimationComplete(OnUnloadAnimationCompleteDoDoneAction);
			this.unloadAnimationCompleted += new AnimationComplete(OnUnloadAnimationCompleteDoDoneAction);
			
			// The view binds to the cart's items, which are unchanged on a retry.
			dispatcher.Set("ShopItems", shopCart.cartItems);
			dispatcher.Notify();
			
			UpdateView();
			yield return 0;
		}
		
		protected override void LoadAnimationCompleted ()
		{
			base.LoadAnimationCompleted();
			if (isRetryBuyAction) {
				// The retry skips the confirm dialog by setting isConfirm to true before
				// OnClickBuy.
				SetConfirm(true);
				StartCoroutine(OnClickBuy());
			}
			isRetryBuyAction = false;
		}
		
		protected void UpdateView()
		{
			// While a retry is pending, the labels and button keep their current state.
			if (isRetryBuyAction) {
				return;
			}
			
			int currentItemCount = shopCart.selectedIds.Count;
			
			labelSelectNum.text = currentItemCount.ToString();
			labelTotalCoin.text = shopCart.totalCoin.ToString();
			labelTotalPeco.text = shopCart.totalPeco.ToString();
			
			// The buy button is enabled only when at least one item is selected.
			if(currentItemCount > 0) {
				buyButtonManager.Enable();
			} else {
				buyButtonManager.Disable();
			}
		}
		
		private void OnClickCheckBox(string itemIdStr)
		{
			if (isRetryBuyAction) {
				return;
			}
			// The id arrives as a string from the check-box event; a non-numeric value throws
			// FormatException.
			int itemId = int.Parse(itemIdStr);
			shopCart.updateSelect(itemId);
			UpdateView();
		}
		
		public IEnumerator OnClickBuy()
		{
			// With nothing selected the click does nothing.
			if(0 < shopCart.selectedIds.Count) {
				Model.User ownUser = Global.UserService.OwnUser;
				ShopBuy localCheckBuy = Model.Shop.ShopBuy.createInstanceForCheck(
					ownUser,
					shopCart.totalCoin,
					shopCart.totalPeco
				);
				// A diamond shortage is handled first, even when pecos are also short.
				if(localCheckBuy.isShort && localCheckBuy.diamond.isShort())
				{
					// The done dialog gets the local check as its result, and this dialog stays
					// loaded.
					ControllerRequest req = ControllerRequest.Create(new object[]{ "BuyResult", localCheckBuy });
					Global.SceneManager.LoadDialog(shopDialogBuyDone, req);
				}
				else if(localCheckBuy.isShort && localCheckBuy.peco.isShort() && !localCheckBuy.diamond.isShort())
				{
					Action<bool> onPecoApplied = (bool isApplied) =>
					{
						Debug.LogWarning("isApplied = " + isApplied);
						isRetryBuyAction = isApplied;
					};
					shortPecoRequest.Set("Peco", localCheckBuy.peco.shortage);
					shortPecoRequest.Set("ApplyType", App.Model.ShortPeco.ShortPecoApplyDiamond.ApplyType.shop);
					shortPecoRequest.Set("IsBack", true);
					shortPecoRequest.Set("OnPecoApplied", onPecoApplied);
					// Swaps the post-close handler so that closing opens the short-peco dialog
					// instead of running OnDone; OnUnloadAnimationCompleteShowShortPecoDialog
					// swaps it back.
					unloadAnimationCompleted -= new AnimationComplete(OnUnloadAnimationCompleteDoDoneAction);
					unloadAnimationCompleted += new AnimationComplete(OnUnloadAnimationCompleteShowShortPecoDialog);
					
					Global.SceneManager.CloseDialog(this);
				}
				else
				{
					// On a retry, isConfirm is already true, so the confirm dialog is not shown.
					if (! isRetryBuyAction) {
						SetConfirm(false);
						ControllerRequest reqConfirm = ControllerRequest.Create(new object[]{"ShopCart", shopCart});
						yield return StartCoroutine(Global.SceneManager.LoadDialogModel(shopDialogBuyConfirm, reqConfirm));
					}
					if(isConfirm) {
						ShopService shopService = new ShopService();
						
						// Type and category are taken from the first cart item only; the request
						// sends only the selected ids.
						string type = shopCart.cartItems[0].type;
						string category = shopCart.cartItems[0].category;
						yield return StartCoroutine(
							shopService.RequestBuyMulti(
								type,
								shopCart.selectedIds.ToArray(),
								category
							)
						);
						// If the service switched to an error scene, this coroutine stops without
						// touching the dialog.
						if (Global.SceneManager.IsErrorChangeScene) {
							yield break;
						}
						// Updates the cached balances and both header counters from the server
						// totals.
						if(shopService.ShopBuy != null && shopService.ShopBuy.isSuccess()) {
							Global.UserService.OwnUser.peco = shopService.ShopBuy.peco.total;
							Global.UserService.OwnUser.diamond = shopService.ShopBuy.diamond.total;
							
							HeaderNavi header = HeaderNavi.GetInstance();
							header.UpdatePeco(shopService.ShopBuy.peco.total);
							header.UpdateDiamond(shopService.ShopBuy.diamond.total);
							
							isBought = true;
						}
						// The done dialog opens after success and after failure, and its result
						// may be null.
						ControllerRequest req = ControllerRequest.Create(new object[]{"BuyResult", shopService.ShopBuy});
						yield return StartCoroutine(Global.SceneManager.LoadDialogModel(shopDialogBuyDone, req));
						// Success closes the cart, which runs OnDone through the unload handler;
						// failure enables the colliders again so the user can retry.
						if(isBought){
							Global.SceneManager.CloseDialog(this);
						} else {
							SetButtonColliderEnabled(true);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Unload完了したらShortPecoを開く処理
		/// </summary>
		/// <returns>The unload animation complete show short peco dialog.</returns>
		protected IEnumerator OnUnloadAnimationCompleteShowShortPecoDialog()
		{
			// Restores the default handler so that the next close runs OnDone again.
			unloadAnimationCompleted -= new AnimationComplete(OnUnloadAnimationCompleteShowShortPecoDialog);
			unloadAnimationCompleted += new AnimationComplete(OnUnloadAnimationCompleteDoDoneAction);
			Global.SceneManager.InstantiateDialog(shortPecoDialogPrefab, shortPecoRequest);
			yield break;
		}
		
		protected IEnumerator OnUnloadAnimationCompleteDoDoneAction()
		{
			if (onDoneAction != null) {
				onDoneAction();
			}
			yield break;
		}
		
		public void SetConfirm(bool isOk)
		{
			isConfirm = isOk;
		}
		
		public List<int> getCheckedItemIds()
		{
			return shopCart.selectedIds;
		}
		
		/// <summary>
		/// Buttonのコライダーが有効か無効かをセットする
		/// </summary>
		/// <param name="enable"></param>
		protected void SetButtonColliderEnabled(bool enable)
		{
			// Finds only active children, since GetComponentsInChildren skips inactive objects by
			// default.
			BoxCollider[] buttons = GetComponentsInChildren<BoxCollider>();
			foreach (var b in buttons) {
				b.enabled = enable;
			}
		}

		/// <summary>
		/// isRetryBuyAction and the cart are left as they are, so a retry load can resume with
		/// them.
		/// </summary>
		public override IEnumerator OnUnload ()
		{
			this.shopItem = null;
			this.isConfirm = false;
			yield return 0;
		}
	}
}
