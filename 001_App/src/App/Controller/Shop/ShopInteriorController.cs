/*
 * Drives the interior shop scene: a paged item list filtered by tab, a detail panel for the
 * selected item, and the single-buy dialog. OnLoad and FilterInteriorItemList load page 1 through
 * LoadPaginator and select the first unlocked item. They then fill the detail labels and the
 * SelectItem binding. Icon clicks change the selection, swap the large thumbnail and release the
 * previous thumbnail's texture. isLoadingPaginator blocks icon clicks while a page request runs,
 * and currentInteriorType lets LoadPaginator drop a response whose filter has changed in the
 * meantime. Tab handlers lock the paginator, and FilterInteriorItemList unlocks it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Model.Shop;
using App.View.Shop;
using App.Service;

namespace App.Controller.Shop
{
	public class ShopInteriorController : SceneController 
	{
		/// <summary>
		/// Active filter, where "all" means no type filter; LoadPaginator compares it before and
		/// after each request.
		/// </summary>
		protected string currentInteriorType;
		/// <summary>
		/// Item whose thumbnail was last requested; its texture is released when another icon is
		/// clicked.
		/// </summary>
		private App.Model.Shop.ShopItem oldItem;
		/// <summary>
		/// Item that the buy button acts on; it is null when nothing is selected or the clicked
		/// item is not in session.
		/// </summary>
		protected App.Model.Shop.ShopItem selectItem;
		private App.Service.ShopService shopService;
		protected bool isLoadingPaginator;
		
		public DialogController dialogBuySingle;
		public GameObject TabFocus;
		public GameObject selectItemImageObj;
		
		public GameObject[] genreTabs;		
		[SerializeField]
		public Vector3 defaultPositionTabGenre;
		[SerializeField]
		public Vector3 defaultPositionTabType;
		/// <summary>
		/// Maps the tab index of OnClickTabIconToChangePanel to the filter string; index 0 is
		/// "all".
		/// </summary>
		protected Dictionary<int, string> tabNumberDefaulutInteriorTypes = new Dictionary<int, string>(){
			{0, "all"},
			{1, "30101"},
			{2, "30201"},
			{3, "30301"},
			{4, "30401"},
			{5, "30501"},
		};
		[SerializeField]
		public App.View.Common.TextView genreText;	
		[SerializeField]
		protected UITexture selectImage;
		/// <summary>
		/// Taken from selectImage the first time SetSelectTexture runs.
		/// </summary>
		protected App.View.Common.Bind.BindZippedTextureView zippedView;
		[SerializeField]
		public App.View.Common.TextView selectItemDetail;
		[SerializeField]
		public App.View.Common.TextView selectItemPrice;
		[SerializeField]
		public App.View.Common.TextView selectItemQuantity;
		[SerializeField]
		protected ShopLimitedInfoView limitedInfoView;
		[SerializeField]
		protected App.View.Common.Bind.BindPaginatorView paginatorView;
		[SerializeField]
		protected App.Controller.Common.ItemMaxQuantityDialogController itemMaxQuantityDialogPrefab;


		public override IEnumerator OnLoad (ControllerRequest request)
		{
			// The paginator view calls LoadPaginator for later pages.
			paginatorView.onLoadList = this.LoadPaginator;
			this.shopService = new ShopService();
			this.currentInteriorType = "all";
			yield return StartCoroutine(LoadPaginator(1, paginatorView.maxListNum, delegate(){}));
			if(this.shopService.shopPaginator == null){
				Debug.LogWarning("shopPaginator data is null");
				yield break;
			}
			// The default selection is the first unlocked item on page 1; if there is none,
			// selectItem stays null.
			foreach (var item in this.shopService.shopPaginator.items) {
				if(item.isUnlocked){
					// Both fields point to the item, so the first icon click releases this item's
					// texture.
					selectItem = oldItem = item;
					break;
				}
			}
			limitedInfoView.UpdateWidget(selectItem);
			dispatcher.Set("Title", "ショップ");
			dispatcher.Set("SelectItem", selectItem);
			dispatcher.Notify();
			
			if(selectItem != null)
			{
				selectItemDetail.text = selectItem.item.comment;
				selectItemPrice.text = selectItem.getPriceLabel();
				selectItemQuantity.text = selectItem.getQuantityLabel();
			}
			else
			{
				selectItemDetail.text = string.Empty;
				selectItemPrice.text = string.Empty;
			}
			genreText.text = App.Model.Shop.ShopItem.getInteriorTypeName(this.currentInteriorType);
		}
		
		public void TrySetDefaultTexture(ShopInteriorItemView view)
		{
			// Sets the thumbnail only while none is shown and only for the selected item's view,
			// so the default selection gets its image once its view exists.
			if(selectImage.mainTexture == null && selectItem == view.ShopItem)
			{
				SetSelectTexture(view, selectItem);
				if(oldItem != null)oldItem = selectItem;
			}
		}
		
		public void SetSelectTexture(ShopInteriorItemView view, ShopItem item)
		{
			if(zippedView == null)
			{
				zippedView = selectImage.GetComponent<App.View.Common.Bind.BindZippedTextureView>();
			}
			
			// The thumbnail is looked up by the item id under Interior_Thumb_512.
			zippedView.UpdateView("Interior_Thumb_512", item.itemId.ToString()); 
		}
		
		public void OnClickInteriorIcon(ShopInteriorItemView view, ShopItem clickShopItem)
		{
			// Clicking the selected item again does nothing; clicks are also ignored while a page
			// loads.
			if(selectItem != null && selectItem.itemId == clickShopItem.itemId) {
				return;
			}
			if(this.isLoadingPaginator) return;
			limitedInfoView.UpdateWidget(clickShopItem);
			selectItemDetail.text = clickShopItem.item.comment;
			selectItemPrice.text = clickShopItem.getPriceLabel();
			selectItemQuantity.text = clickShopItem.getQuantityLabel();
			
			if(!selectItemImageObj.activeSelf)
				selectItemImageObj.SetActive(true);
				
			// Items outside their session still show their details and image, but selectItem
			// becomes null, so OnClickBuy does nothing.
			if(!clickShopItem.IsInSession()){
				selectItem = null;
			} else {
				selectItem = clickShopItem;
				view.switchChecked(true);
			}
			SetSelectTexture(view, clickShopItem);
			dispatcher.Set("SelectItem", selectItem);
			dispatcher.Notify();
			// Releases the previous thumbnail texture after the new one is requested; oldItem
			// follows the click even when selectItem was cleared.
			if(this.oldItem != null){
				Sy.AssetLoader.Instance.RemoveTextureOnly("Interior_Thumb_512", this.oldItem.itemId.ToString()+".png");
			}
			this.oldItem = clickShopItem;
		}
		
		public IEnumerator OnClickTabIconToChangePanel(string tabNumberStr)
		{
			paginatorView.Lock();
			foreach(var tab in genreTabs){
				tab.SetActive(false);
			}
			// tabNumber indexes both genreTabs and the type map, so it must be 0 to 5 and within
			// genreTabs; only tab 0 moves the focus marker to the genre position.
			int tabNumber = int.Parse(tabNumberStr);
			genreTabs[tabNumber].SetActive(true);
			Vector3 tabPos = tabNumber == 0 ? defaultPositionTabGenre : defaultPositionTabType;
			TabFocus.transform.localPosition = tabPos;
			string interiorTypeStr = this.tabNumberDefaulutInteriorTypes[tabNumber];
			yield return StartCoroutine(FilterInteriorItemList(interiorTypeStr));
		}
		
		public IEnumerator CheckHasItem(string genre, System.Action notFoundAction)
		{
			if (this.shopService != null) {
				// The "all" filter is sent as "0"; only the not-found callback does anything, and
				// nothing runs before OnLoad creates shopService.
				if(genre == "all") {genre = "0";}
				yield return StartCoroutine(this.shopService.CheckAnyItem(
					"interior", 1, null, genre, "normal", delegate(){}, delegate(){
						notFoundAction();
					}
				));
			}
		}
		
		public IEnumerator OnClickTabIconToFilterType(string interiorTypeStr,  Vector3 tabGlobalPosition)
		{
			paginatorView.Lock();
			// The focus marker moves horizontally to the clicked tab and keeps its height; the
			// two-argument Vector3 sets z to 0.
			TabFocus.transform.position = new Vector3(tabGlobalPosition.x, TabFocus.transform.position.y);
			yield return StartCoroutine(FilterInteriorItemList(interiorTypeStr));
		}
		
		public IEnumerator OnClickBuy()
		{
			if(selectItem == null){yield break;}
			
			// When the item is at its maximum quantity, a max-quantity dialog is shown instead of
			// the buy dialog.
			Model.Common.ItemMaxQuantity max = Model.Common.ItemMaxQuantity.CreateFromShopItem(selectItem);
			if(! max.CanIncrease()) {
				Global.SceneManager.InstantiateDialog(itemMaxQuantityDialogPrefab.gameObject, ControllerRequest.Create(new object[]{"Item", max}));
				yield break;
			}
			
			ControllerRequest req = ControllerRequest.Create(new object[2]{
				"ShopItem", selectItem,
			});
			
			// Waits for the buy dialog, then refreshes the quantity label because the purchase may
			// have changed it.
			yield return StartCoroutine(Global.SceneManager.LoadDialogModel(dialogBuySingle, req));
			selectItemQuantity.text = selectItem.getQuantityLabel();
		}
		
		public void ForceRemove()
		{
			selectItem = null;
			dispatcher.Set("SelectItem", null);
			dispatcher.Notify();
		}
		
		protected IEnumerator FilterInteriorItemList(string interiorTypeStr)
		{
			// With the same filter nothing is reloaded, but the paginator is still unlocked
			// because the caller locked it.
			if(this.currentInteriorType == interiorTypeStr){
				paginatorView.Unlock();
				yield break;
			}
			this.currentInteriorType = interiorTypeStr;
			// Old items are cleared before the new page is requested.
			if(this.shopService.shopPaginator != null)
				this.shopService.shopPaginator.Clear();
			yield return StartCoroutine(LoadPaginator(1, paginatorView.maxListNum, delegate(){}));
			
			// Clearing the texture lets TrySetDefaultTexture set the image for the new default
			// selection.
			selectImage.mainTexture = null;
			this.selectItem = null;
			//買ったアイテムを優先で選択したいので見つかった時点で探すのをやめてdetail情報欄を更新
			foreach (var item in this.shopService.shopPaginator.items) {//下にSelectItem通知イベントが書いてあることを念頭において、ここでは通知無しで
				if(item.isUnlocked){
					selectItem = item;
					break;
				}
			}
			
			limitedInfoView.UpdateWidget(selectItem);
			if(selectItem != null)
			{
				selectItemDetail.text = selectItem.item.comment;
				selectItemPrice.text = selectItem.getPriceLabel();
				selectItemQuantity.text = selectItem.getQuantityLabel();
			}
			else
			{
				selectItemDetail.text = string.Empty;
				selectItemPrice.text = string.Empty;
			}
			
			dispatcher.Set("SelectItem", selectItem);
			dispatcher.Notify();
			
			genreText.text = App.Model.Shop.ShopItem.getInteriorTypeName(interiorTypeStr);
			paginatorView.Unlock();
		}
		
		protected IEnumerator LoadPaginator(int page, int perpage, System.Action onComplete)
		{
			this.isLoadingPaginator = true;
			
			string interiorType = this.currentInteriorType;
			
			// "all" is sent as null; any other value, including null or empty, is sent unchanged.
			string itemType = string.IsNullOrEmpty(this.currentInteriorType) || this.currentInteriorType != "all" ? this.currentInteriorType : null;
			
			yield return StartCoroutine(shopService.RequestPaginateList(
				"interior",
				page,
				null,
				itemType,
				"normal"
			));
			
			if(this.shopService.shopPaginator == null) {
				Debug.LogWarning("shopPaginator data is null");
				this.isLoadingPaginator = false;
				yield break;
			}
			
			// A tab change during the request makes this response stale, so it is not published.
			if(this.currentInteriorType != interiorType) {
				this.isLoadingPaginator = false;
				yield break;//もうInterior Back Domのリロードは必要ない。下の処理は現状意味ないので飛ばす
			}
			
			// Sets items and the total count without Notify.
			dispatcher.Set("ShopItems", shopService.shopPaginator.items);
			dispatcher.Set(paginatorView.pathOfTotalCount, shopService.shopPaginator.total);
			
			// onComplete runs only for a fresh, non-null response.
			onComplete();
			this.isLoadingPaginator = false;
		}
	}
}
