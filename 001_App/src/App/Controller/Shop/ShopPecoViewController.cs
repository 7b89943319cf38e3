/*
 * Dialog that lists peco items; each load clears the dialog history first. TriggerPurchase closes
 * this dialog, and once its unload animation completes, OnLoadBySingle opens the single-buy dialog
 * with the chosen item.
 */
using UnityEngine;
using System.Collections;
using App.Model.Shop;
using App.View.Shop;
using App.Service;
using App.Controller.Common;
using App.Model.Common;

namespace App.Controller.Shop
{
	public class ShopPecoViewController : DialogController {
		[SerializeField]
		protected DialogController dialogBuySingle;
		
		[SerializeField]
		protected App.View.Common.Bind.BindListView listView;
		
		protected ShopService shopService = new ShopService();
		/// <summary>
		/// Built by TriggerPurchase and read by OnLoadBySingle after the dialog has closed.
		/// </summary>
		private ControllerRequest request;

		public override IEnumerator OnLoad (ControllerRequest request) {
			// The list view calls LoadList for further loads.
			listView.onLoadList = this.LoadList;

			// 常に初期状態のリストを開くため、ダイアログヒストリーをリセット
			Global.History.ClearDialogStack();
			
			yield return StartCoroutine(LoadList(1, UIDraggablePanel.PulldownType.Next, delegate(){}));
		}
		
		private IEnumerator LoadList(object page, UIDraggablePanel.PulldownType pulldownType, System.Action complete)
		{
			yield return StartCoroutine(shopService.RequestPaginateList(
				"peco",
				1,
				null,
				null,
				"normal"
			));
			
			if(shopService.shopPaginator == null) {
				yield break;
			}
			
			// Publishes the items and total, then notifies before calling complete.
			Dispatcher.Set("ShopItems", shopService.shopPaginator.items);
			Dispatcher.Set(listView.pathOfGETParam, shopService.shopPaginator.total);
			dispatcher.Notify();
			complete();
		}
		
		private void TriggerPurchase(ShopItem shopItem)
		{
			// Assignment replaces any earlier handler, so only the buy dialog opens after the
			// close.
			unloadAnimationCompleted = new AnimationComplete(OnLoadBySingle);
			request = ControllerRequest.Create(new object[2]{
				"ShopItem", shopItem});
			Global.SceneManager.CloseDialog(this);
		}
		
		private IEnumerator OnLoadBySingle(){
			Global.SceneManager.InstantiateDialog(dialogBuySingle.gameObject, request);
			yield break;
		}
	}
}
