/*
 * Drives the peco shop scene. OnLoad loads the paged peco list, the NPC avatar and the default
 * avatar line. At most one item view is checked, and the buy button opens the single-buy dialog
 * for that item. Clicking an icon selects it, clicking it again deselects it, and clicking another
 * icon moves the check. The avatar line shows the selected item's comment or the default line.
 */
using UnityEngine;
using System.Collections;
using App.Service;
using App.Model.Shop;
using App.View.Shop;
using App.Controller.Common;

namespace App.Controller.Shop
{
	public class ShopPecoController : SceneController 
	{
		protected ShopPecoItemView selectedView;  // 選択されたアイテムのview
		
		protected ShopService shopService;
		protected AvatarService avatarService;
		public DialogController dialogBuySingle;
		
		[SerializeField]
		public App.View.Common.TextView avatarLineText;
		[SerializeField]
		protected App.View.Common.Bind.BindPaginatorView paginatorView;
		
		[SerializeField]
		public string defaultAvatarLine;
		
		public override IEnumerator OnLoad (ControllerRequest request)
		{
			paginatorView.onLoadList = this.LoadPaginator;
			this.shopService = new ShopService();
			yield return StartCoroutine(LoadPaginator(1, paginatorView.maxListNum, delegate(){}));
			// Without list data, the avatar, title and line are not loaded.
			if(this.shopService.shopPaginator == null){
				yield break;
			}
			avatarService = AvatarService.Instance;
			// Requests NPC avatar 1 and waits before binding it.
			yield return StartCoroutine(avatarService.RequestNpc(1));
			dispatcher.Set("Title", "ショップ");
			dispatcher.Set("NaviAvatar", avatarService.NpcAvatar);
			dispatcher.Notify();
			avatarLineText.text = this.defaultAvatarLine;
		}
		
		public override IEnumerator OnUnload ()
		{
			selectedView = null;
			yield return 0;
		}
		
		public void OnClickItemIcon (ShopPecoItemView view ) {
			// No selection yet, so the clicked view becomes selected.
			if (this.selectedView == null)
			{
				this.selectedView = view;
				this.selectedView.switchChecked(true);
				this.avatarLineText.text = selectedView.ShopItem.item.comment;
			}
			else if (view.ShopItem.itemId == this.selectedView.ShopItem.itemId)
			{
				this.selectedView.switchChecked(false);
				this.selectedView = null;
				this.avatarLineText.text = this.defaultAvatarLine;
			}
			else
			{
				this.selectedView.switchChecked(false);
				this.selectedView = view;
				this.selectedView.switchChecked(true);
				this.avatarLineText.text = selectedView.ShopItem.item.comment;
			}
		}
		
		public IEnumerator OnClickBuy ()
		{
			// Without a selected view the buy click does nothing.
			if(this.selectedView == null) {yield break;}
			
			ControllerRequest req = ControllerRequest.Create(new object[2]{
				"ShopItem", this.selectedView.ShopItem,
			});
			
			yield return StartCoroutine(Global.SceneManager.LoadDialogModel(dialogBuySingle, req));
		}
		
		protected IEnumerator LoadPaginator(int page, int perpage, System.Action onComplete)
		{
			// Always the peco type with no extra filters; the page comes from the caller.
			yield return StartCoroutine(shopService.RequestPaginateList(
				"peco",
				page,
				null,
				null,
				"normal"
			));
			
			if(this.shopService.shopPaginator == null) {
				yield break;
			}
			
			// Sets values without Notify; OnLoad notifies later.
			dispatcher.Set("ShopItems", shopService.shopPaginator.items);
			dispatcher.Set(this.paginatorView.pathOfTotalCount, shopService.shopPaginator.total);
			
			onComplete();
		}
	}
}
