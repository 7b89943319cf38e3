/*
 * Runs the coin purchase dialog, where the user buys in-app currency. StringExtensions builds text
 * keys from a prefix and a raw message, falls back to the prefix's DEFAULT key, and localizes the
 * result. The controller switches between three panels: shop, age verification and parent
 * verification. Each switch hides and then re-shows the dialog animation. TriggerPurchase blocks
 * repeated taps with isPurchase, disables sleep handling, shows a mask and calls
 * PurchaseService.Create. DidCreate or DidFail then removes the mask and reports the result
 * through TryDisplayAlertDialog.
 */
using System;
using App.Model.Master;
using App.Service;
using App.Util;
using ActionLog = App.Util.ActionLog;
using App.View.Navi;
using System.Collections;
using System.Collections.Generic;
using Sollevik;
using UnityEngine;

namespace App.Controller.Shop
{
	internal static class StringExtensions
	{
		// For Text
		private const string SUCCESS_TEXT_KEY_PREFIX = "SHOP_COIN_SUCCESS.";
		private const string ERROR_TEXT_KEY_PREFIX = "SHOP_COIN_ERROR.";
		private const string DEFAULT_TEXT_KEY = "DEFAULT";

		public static string ToSuccessMessage(this string rawMessage)
		{
			return StringExtensions.GetMessage(StringExtensions.SUCCESS_TEXT_KEY_PREFIX, rawMessage);
		}
		
		public static string ToErrorMessage(this string rawMessage)
		{
			return StringExtensions.GetMessage(StringExtensions.ERROR_TEXT_KEY_PREFIX, rawMessage);
		}

		// メッセージのキーを生成して取得する
		private static string GetMessage(string prefix, string rawMessage)
		{
			// Example: an error text "X" is looked up as SHOP_COIN_ERROR.X, and as
			// SHOP_COIN_ERROR.DEFAULT when that key returns null.
			var key = prefix + rawMessage;
			var text = Sy.SyText.Get(key) ?? Sy.SyText.Get(prefix + DEFAULT_TEXT_KEY);
			return Localization.instance.Get(text);
		}
	}


	public class ShopCoinController : DialogController
	{
		#region UnityEngine.SerializeField

        [SerializeField] protected AlertDialogController alertDialog;
		[SerializeField] protected GameObject dialogMask;

		[SerializeField] protected GameObject shopContent;
		[SerializeField] protected GameObject ageVerificationContent;
		[SerializeField] protected GameObject parentVerificationContent;

		[SerializeField] protected ShopLawController shopLawDialog;

		#endregion
		
		/// <summary>
		/// Remembered so that DidCreate can find the bought product in AppProducts.List.
		/// </summary>
		private string processProductId = "anonymous_id";
		private App.View.Navi.HeaderNavi header;
		private bool isPurchase;
		private bool isClearDialogStack;

		#region DialogController
		
		public void ShowAgeVerificationDialog()
		{
			controllerAnimation.Hide(() => {
				this.shopContent.gameObject.SetActive(false);
				this.ageVerificationContent.gameObject.SetActive(true);
				this.parentVerificationContent.gameObject.SetActive(false);
				this.gameObject.SetActive(true);
				
				controllerAnimation.Show(() => {}, false);
			}, false);
		}

		public void ShowParentVerificationDialog()
		{
			controllerAnimation.Hide(() => {
				this.shopContent.gameObject.SetActive(false);
				this.ageVerificationContent.gameObject.SetActive(false);
				this.parentVerificationContent.gameObject.SetActive(true);
				this.gameObject.SetActive(true);
				
				controllerAnimation.Show(() => {}, false);
			}, false);
		}

		public void ShowShopDialog()
		{
			controllerAnimation.Hide(() => {
				// A cached product list is used when it is non-empty. Otherwise the list is
				// fetched, and OnProductListNotify publishes it and notifies the views when it
				// arrives.
				if (AppProducts.List.Count > 0) {
					this.Dispatcher.Set("ProductList", AppProducts.List);
				} else {
					PurchaseService.GetProductList( OnProductListNotify );
				}

				this.shopContent.gameObject.SetActive(true);
				this.ageVerificationContent.gameObject.SetActive(false);
				this.parentVerificationContent.gameObject.SetActive(false);
				this.gameObject.SetActive(true);
				
				controllerAnimation.Show(() => {}, false);
			}, false);
		}

		public override IEnumerator OnLoad(ControllerRequest request)
		{
			this.shopContent.gameObject.SetActive(false);
			this.ageVerificationContent.gameObject.SetActive(false);
			this.parentVerificationContent.gameObject.SetActive(false);

			this.isBack = true;
			this.isPurchase = false;

			if (this.header == null) {
				this.header = HeaderNavi.GetInstance();			
			}

			// IsBack overrides the default of true only when the request holds a bool.
			var isBackEnable = request.Get<object>("IsBack");
			if (isBackEnable != null && isBackEnable is bool ) {
				this.isBack = (bool) isBackEnable;
			}

			// The dialog stack is cleared on every load. On unload it is cleared again only if
			// this flag is still set, and TryDisplayAlertDialog resets the flag after any purchase
			// result.
			this.isClearDialogStack = request.Get<bool>("IsClearDialogStack");
			Global.History.ClearDialogStack();
			
			yield break;
		}
		
		private void OnProductListNotify(List<AppProduct> productList)
		{
			this.Dispatcher.Set("ProductList", productList);
			this.Dispatcher.Notify();
		}

		/// <summary>
		/// Age verification runs once the load animation finishes, before the base completion
		/// logic.
		/// </summary>
		protected override void LoadAnimationCompleted()
		{
			base.GetComponent<AgeVerificationController>().Verify();

			base.LoadAnimationCompleted ();
		}

		public override IEnumerator OnUnload()
		{
			if (this.isClearDialogStack) {
				Global.History.ClearDialogStack();
			}
			
			yield break;
		}
		#endregion
		
		#region Event

		/// <summary>
		/// Ignored while a purchase is in progress. isPurchase stays set until a result handler
		/// resets it.
		/// </summary>
		public void TriggerPurchase(string productId)
		{
			if (this.isPurchase) {
				return;
			}			
			this.isPurchase = true;

			this.processProductId = productId;
			SySingleton<AppSleepHandler>.GetInstance().DisableProcess();
			this.dialogMask.SetActive(true);
			PurchaseService.Create(productId, new Action<CurrencyInfo>(this.DidCreate), new Action<Error>(this.DidFail));
		}

		private IEnumerator DebugPurchase() {
			var service = new DebugDiamondService();
			yield return StartCoroutine(service.RequestAdd(1));
			Global.UserService.OwnUser.diamond = service.diamonds.currentDiamond;
			this.header.UpdateDiamond(service.diamonds.currentDiamond);
			this.DidCreate(null);
			TryDisplayAlertDialog(null, CreateSuccessMessage);
		}

		#endregion

		#region Result delegater
		
		/// <summary>
		/// A null model is treated as no result: the flag is reset and no message is shown.
		/// Otherwise the handler sends analytics, where the coin route is sent once and then reset
		/// and each route type is sent. It then updates the local balance and the header, shows
		/// success, logs the purchase, sends the result and refreshes the product list.
		/// </summary>
		private void DidCreate(CurrencyInfo model)
		{
			this.dialogMask.SetActive(false);			
			if (model == null) {
				this.isPurchase = false;
				return;
			}

			var appProduct = AppProducts.List.Find((AppProduct prod) => prod.ProductId == this.processProductId);

			Sy.SyAnalyticsManager.SendEventPaymentCompleted(this.processProductId, appProduct.Name, model.Payment.PaidQuantity);
			
			if( Sy.SyAnalyticsManager.GetCoinRoute() != string.Empty )
			{
				Sy.SyAnalyticsManager.SendEventCommon( Sy.SyAnalyticsManager.GetCoinRoute() );
				Sy.SyAnalyticsManager.ResetCoinRoute();
			}
			foreach( var routeType in Sy.SyAnalyticsManager.GetCoinRouteType().Values )
			{
				Sy.SyAnalyticsManager.SendEventCommon( routeType );
			}

			Global.UserService.OwnUser.diamond = model.Balance.Currency;
			this.header.UpdateDiamond(model.Balance.Currency);			
			TryDisplayAlertDialog(null, CreateSuccessMessage);

			ActionLog.Coin.LogGet(appProduct, model);
			StartCoroutine(PurchaseService.SendResult(appProduct, model));
			
			PurchaseService.GetProductList(OnProductListNotify);
		}

		/// <summary>
		/// The error text is passed inside a Hashtable under "Message", which is where
		/// CreateErrorMessage reads it.
		/// </summary>
		private void DidFail(Error error)
		{
			this.dialogMask.SetActive(false);
			Hashtable param = new Hashtable();
			param.Add("Message", error.Message);
			TryDisplayAlertDialog(param, CreateErrorMessage);
		}

		#endregion

		#region Private

		/// <summary>
		/// Resets the purchase and stack-clear flags in every case. A null message suppresses the
		/// alert, and the sleep process is re-enabled only when an alert is shown.
		/// </summary>
		protected void TryDisplayAlertDialog(Hashtable param, Func<Hashtable, string> createMessage)
		{
			this.isPurchase = false;
			this.isClearDialogStack = false;
			string message = createMessage(param);
			if (message == null) {
				return;
			}
			ControllerRequest req = ControllerRequest.Create(
				"Text", message
			);
			
			Global.SceneManager.InstantiateDialog(
				this.alertDialog.gameObject, req, null, null
			);			

			SySingleton<AppSleepHandler>.GetInstance().EnableProcess();
		}

		protected string CreateSuccessMessage(Hashtable param)
		{
			return string.Empty.ToSuccessMessage();
		}

		protected string CreateErrorMessage(Hashtable param)
		{
			var errorMessage = param["Message"].ToString();
			
			var translatedErrorText = errorMessage.ToErrorMessage();
			return translatedErrorText;
		}

		#endregion

		#region Shop Law

		/// <summary>
		/// Points the law dialog at the given law type before loading it.
		/// </summary>
		public void LoadShopLawDialog(string lawType)
		{
			this.shopLawDialog.SetActionPath(lawType);
			Global.SceneManager.LoadDialog(this.shopLawDialog, null, null);
		}
		#endregion
	}
}
