/*
 * Shows a confirmation dialog for buying one shop item and runs the purchase. OnLoad reads the
 * item from the request, fills the price labels and shows the view for the item's currency.
 * OnClickBuy checks the user's balance locally; on a shortage it closes the dialog, and the
 * handler set in unloadAnimationCompleted opens the next dialog. Otherwise it starts Buy directly.
 * The short-peco dialog's callback can set isRetryBuyAction, and the next load then blocks the
 * buttons and buys automatically. A successful Buy closes the dialog so ShowResult opens the done
 * dialog, and for peco items OnUnload first plays a peco drop animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace App.Controller.Shop
{
	public class ShopDialogBuySingleController : DialogController
	{
		protected Model.Shop.ShopItem shopItem;
		/// <summary>
		/// Request built in OnClickBuy for the short-peco dialog and handed over once this dialog
		/// has finished closing.
		/// </summary>
		protected ControllerRequest request;
		/// <summary>
		/// Set by Buy; OnUnload reads it to decide whether to play the peco drop animation.
		/// </summary>
		protected bool isBoughtSuccess;
		/// <summary>
		/// Set by the short-peco dialog's OnPecoApplied callback; OnLoad and LoadAnimationCompleted
		/// read it to retry the purchase, and LoadAnimationCompleted clears it.
		/// </summary>
		protected bool isRetryBuyAction;
		
		public ShopDialogBuyDoneController shopDialogBuyDone;
		public App.Controller.Common.ShortPecoDialogController shortPecoDialog;
		public ShopCoinController shopCoinDialog;
		[SerializeField]
		public App.View.Common.Button.LoadShopCoinButton coinButton;
		[SerializeField]
		public App.View.Common.TextView textPriceDiamond;
		[SerializeField]
		public App.View.Common.TextView textPricePeco;
		[SerializeField]
		public GameObject coinView;
		[SerializeField]
		public GameObject pecoView;
		[SerializeField]
		private App.View.Common.ButtonManagerView buttonBuy;
		[SerializeField]
		private BoxCollider[] buttonColliders;
		[SerializeField]
		private App.View.Common.GainPeco gainPeco;
		
		/// <summary>
		/// Server response from the last Buy, passed to the done dialog by ShowResult.
		/// </summary>
		private App.Model.Shop.ShopBuy currentResult;
		/// <summary>
		/// Local balance check from OnClickBuy; also passed as BuyResult when diamonds are short.
		/// </summary>
		private App.Model.Shop.ShopBuy localCheckBuy;
		
		
		public override IEnumerator OnLoad (ControllerRequest request)
		{
			this.isBack = true;
			this.isBoughtSuccess = false;
			this.buttonBuy.Enable();
			// The post-close handler is reset on every load because OnClickBuy and Buy replace it.
			this.unloadAnimationCompleted = new AnimationComplete(OnUnloadAnimationCompleted);
			shopItem = request.Get<Model.Shop.ShopItem>("ShopItem");
			
			// On a retry the purchase starts by itself, so the buy button and colliders are
			// disabled to block a second purchase from a click.
			if (isRetryBuyAction) {
				buttonBuy.Disable();
			}
			SetButtonColliderEnabled(! isRetryBuyAction);
			
			textPriceDiamond.text = shopItem.diamond.ToString();
			textPricePeco.text = shopItem.peco.ToString();
			
			// Each price view is shown only when the item is bought with that currency.
			coinView.SetActive(shopItem.isBuyDiamond());
			pecoView.SetActive(shopItem.isBuyPeco());
			
			Dispatcher.Set("ShopItem", shopItem);
			Dispatcher.Set("ItemType", App.Model.Shop.ShopItem.getTypeLabel(shopItem.type));
			Dispatcher.Notify();
			
			yield return 0;
		}
		
		protected override void LoadAnimationCompleted ()
		{
			base.LoadAnimationCompleted();
			// The retry waits for the load animation; the flag is cleared either way, so a later
			// normal load does not buy automatically.
			if (isRetryBuyAction) {
				StartCoroutine(Buy());
			}
			isRetryBuyAction = false;
		}
		
		private IEnumerator Buy()
		{
			App.Service.ShopService shopService = new App.Service.ShopService();
			yield return StartCoroutine(shopService.RequestBuySingle(shopItem, 1));
			
			// A null response counts as failure: no balance is updated and the dialog stays open.
			isBoughtSuccess = shopService.ShopBuy != null && shopService.ShopBuy.isSuccess();
			currentResult = shopService.ShopBuy;
			
			// Set regardless of the outcome, but the dialog is closed only on success, so
			// ShowResult runs only then.
			this.unloadAnimationCompleted = new AnimationComplete(ShowResult);
			
			if (isBoughtSuccess) {
				// Server totals overwrite the cached balances, while only the header counter for
				// the currency named by buyType is refreshed.
				Global.UserService.OwnUser.peco = shopService.ShopBuy.peco.total;
				Global.UserService.OwnUser.diamond = shopService.ShopBuy.diamond.total;
				
				switch (shopService.ShopBuy.buyType) {
				case "peco":
					App.View.Navi.HeaderNavi.GetInstance().UpdatePeco(shopService.ShopBuy.peco.total);
					break;
				case "diamond":
					App.View.Navi.HeaderNavi.GetInstance().UpdateDiamond(shopService.ShopBuy.diamond.total);
					break;
				default:
					break;
				}
				
				if (shopItem.type == "interior") {
					Global.InteriorItemService.AddBoughtItem(shopItem);
				}
				
				// Closing runs ShowResult through unloadAnimationCompleted.
				Global.SceneManager.CloseDialog(this);
			}
		}
		
		/// <summary>
		/// BuyResult dialogのリクエストを開く処理
		/// </summary>
		/// <returns>The result.</returns>
		private IEnumerator ShowResult()
		{
			// The array alternates keys and values: two keys, each followed by its value.
			ControllerRequest req = ControllerRequest.Create(new object[4]{
				"BuyResult", currentResult,
				"IsBack", true}
			);
			
			Global.SceneManager.InstantiateDialog(shopDialogBuyDone.gameObject, req);
			yield return 0;
		}
		
		public void OnClickBuy()
		{
			// Only OnLoad enables the button again.
			buttonBuy.Disable();
			App.Model.User ownUser = Global.UserService.OwnUser;
			// Only the item's own currency enters the check; for example, a diamond item costing
			// 50 is checked as 50 diamonds and 0 pecos.
			int diamondTotal = shopItem.isBuyDiamond() ? shopItem.diamond : 0;
			int pecoTotal    = shopItem.isBuyPeco() ? shopItem.peco : 0;
			localCheckBuy = Model.Shop.ShopBuy.createInstanceForCheck(ownUser, diamondTotal, pecoTotal);
			// On a diamond shortage the dialog closes, and OnLoadShopCoinDialog then opens the
			// done dialog with the local check result.
			if(localCheckBuy.isShort && localCheckBuy.buyType == "diamond")
			{
				this.unloadAnimationCompleted = new AnimationComplete(OnLoadShopCoinDialog);
				Global.SceneManager.CloseDialog(this);
			}
			else if(localCheckBuy.isShort && localCheckBuy.buyType == "peco")
			{
				this.unloadAnimationCompleted = new AnimationComplete(OnLoadShortPecoDialog);
				// The short-peco dialog calls this; true makes the next load of this dialog repeat
				// the purchase without a click.
				System.Action<bool> onPecoApplied = (bool isApplied) => { isRetryBuyAction = isApplied; };
				// Three keys, each followed by its value; Peco carries the missing peco amount
				// from the local check.
				request = ControllerRequest.Create(new object[6]{
					"Peco", localCheckBuy.peco.shortage,
					"ApplyType", App.Model.ShortPeco.ShortPecoApplyDiamond.ApplyType.shop,
					"OnPecoApplied", onPecoApplied}
				);
				Global.SceneManager.CloseDialog(this);
			}
			else
			{
				// The balance is enough, so the dialog buys at once without closing first.
				StartCoroutine(Buy());
			}
		}
		
		private IEnumerator OnLoadShopCoinDialog()
		{
			ControllerRequest req = ControllerRequest.Create(new object[6]{
				"BuyResult", localCheckBuy,
				"IsBack", true,
				"loadFromShopPeco", true
			});
			// The done dialog receives the local check, which holds the shortage, plus the
			// loadFromShopPeco flag.
			Global.SceneManager.InstantiateDialog(shopDialogBuyDone.gameObject, req);// 購入完了ダイアログを開く
			
			yield break;
		}
		
		private IEnumerator OnLoadShortPecoDialog()
		{
			// Reuses the request built in OnClickBuy.
			Global.SceneManager.InstantiateDialog(shortPecoDialog.gameObject, request);// ペコ追加ダイアログを開く
			
			yield break;
		}
		
		private IEnumerator OnLoadBuyDoneDialog()
		{
			Global.SceneManager.LoadDialog(shopDialogBuyDone, request);
			yield break;
			
		}
		
		/// <summary>
		/// Buttonのコライダーが有効か無効かをセットする
		/// </summary>
		/// <param name="enable"></param>
		protected void SetButtonColliderEnabled(bool enable)
		{
			// With no array assigned, nothing changes.
			if (buttonColliders != null) {
				foreach (var b in buttonColliders) {
					b.enabled = enable;
				}
			}
		}
		
		public override IEnumerator OnUnload ()
		{
			// Only a successful peco purchase gets the drop animation; the background close button
			// is disabled before it starts.
			if (isBoughtSuccess && shopItem.type == "peco")
			{
				backgroundCloseButton.enabled = false;
				
				yield return StartCoroutine(base.OnUnload());
				// Hides the dialog panel with an empty callback, then waits below for the drop
				// animation.
				controllerAnimation.Hide(delegate(){}, false);
				
				bool complete = false;
				// item.amount is a string parsed as the number of pecos to drop; a non-numeric
				// value throws FormatException.
				App.View.Common.GainPeco gainPecoObject = gainPeco.DropRand<App.View.Common.GainPeco>(gameObject, int.Parse(shopItem.item.amount));
				gainPecoObject.Play(delegate(){ complete=true; });
				
				// Polls once per fixed update until Play's callback sets complete.
				while(! complete)
				{ 
					yield return new WaitForFixedUpdate(); 
				}
				
				Destroy(gainPecoObject.gameObject);
			}
			// Cleared on every unload; OnLoad reads a fresh item from the next request.
			shopItem = null;
			yield return 0;
		}
	}
}
