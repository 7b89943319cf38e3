/*
 * Drives the avatar shop scene: it loads a paged list of avatar items for the chosen genre, lets
 * the user try items on a fitting avatar, and passes the chosen set to a cart dialog for purchase.
 * The chosen items live in selectedItems and are mirrored into the Closet's fitting state through
 * Puton and Putoff. Shared state reaches the bound views through dispatcher keys such as
 * ShopItems, FittingAvatar and SelectedItemIds, and refreshView pushes it with Notify. OnLoad must
 * run before the click handlers, since it creates selectedItems, closet and shopService. After a
 * purchase, SaveAvatar stores and reloads the avatar and ResetFitting clears the try-on state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using App.Controller.Common;
using App.Model.Common;
using App.Model.Master;
using App.Model.Shop;
using App.Service;
using App.Util;
using App.Util.Avatar;
using App.View.Animation;
using App.View.Navi;
using App.View.Common.Bind;

namespace App.Controller.Shop
{
    public class ShopAvatarController : SceneController
    {
		private const int CAPTURE_FULL_ADJUST_X = -10;
		private const int CAPTURE_FULL_ADJUST_Y = 0;
		private const float CAPTURE_FULL_ADJUST_SCALE = 0.5f;

		private const int CAPTURE_FACE_ADJUST_X = -10;
		private const int CAPTURE_FACE_ADJUST_Y = 30;
		private const float CAPTURE_FACE_ADJUST_SCALE = 0.4f;

        protected ShopService shopService;
        protected AvatarService avatarService;

        protected ShopItem[] shopItems;
        protected List<ShopItem> selectedItems; 
                
        protected App.Model.User user;
        protected App.Util.Avatar.Closet closet;

        /// <summary>
        /// "0" means no genre filter; LoadPaginator sends a null genre to the service in that case.
        /// </summary>
        protected string currentGenre = "0";

		public ShopDialogCartController shopDialogCartController;
        
        public GameObject backGround;
        public GameObject TabFocus;
        public GameObject genreTabs;
        public GameObject genreBord;
        public GameObject itemBord;
        public GameObject untouch;
        
		[SerializeField] protected View.Common.TextView genreText;
        [SerializeField] protected View.Common.TextView selectNumText;
        [SerializeField] protected View.Common.Bind.BindPaginatorView paginatorView;
        [SerializeField] protected UIScrollBar scrollBar;
        [SerializeField] protected View.Common.TextView avatarLineText;
        [SerializeField] protected View.Common.TextView avatarLinePrice;
        [SerializeField] protected View.Shop.ShopLimitedInfoView limitedInfoView;
        [SerializeField] protected View.Common.Bind.AvatarViewBase myAvatarView;
        [SerializeField] protected SsSprite avatarSprite;
        [SerializeField] protected ItemMaxQuantityDialogController itemMaxQuantityDialogPrefab;
		[SerializeField] protected View.Common.ButtonManagerView buyButtonManager;

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            // The paginator calls back into LoadPaginator whenever another page is needed.
            paginatorView.onLoadList = LoadPaginator;
            selectedItems = new List<ShopItem>();
            user = Global.UserService.OwnUser;
            // The closet keeps the try-on state apart from the user's saved avatar, so a reset can
            // return to the saved look.
            closet = new App.Util.Avatar.Closet(user.avatar);
            shopService = new ShopService();

            // If the first request fails, shopPaginator stays null and OnLoad stops before
            // publishing anything or calling refreshView.
            yield return StartCoroutine(LoadPaginator(1, paginatorView.maxListNum, () => {}));
            if (shopService.shopPaginator == null)
            {
                Debug.LogWarning("shopPaginator data is null");
                yield break;
            }

            dispatcher.Set("Title", "ショップ");
            dispatcher.Set("FittingAvatar", closet.FittingAvatar);
            dispatcher.Set("ShopItems", shopService.shopPaginator.items);

            refreshView();
        }

        public void OnClickMyAvatar()
        {
            if (myAvatarView.isTurnLeft())
            {
                myAvatarView.TurnRight();
            }
            else
            {
                myAvatarView.TurnLeft();
            }
        }

        public IEnumerator OnClickTabIcon(string genre, Vector3 tabGlobalPosition)
        {
            // Tapping the tab that is already active does nothing, which avoids a pointless
            // reload.
            if (genre == currentGenre)
            {
                yield break;
            }
            TabFocus.transform.position = tabGlobalPosition;
            currentGenre = genre;

            if (shopService.shopPaginator != null)
            {
                // The old genre's list is cleared so that page 1 of the new genre replaces it
                // rather than mixing with it.
                shopService.shopPaginator.Clear();
            }

            yield return StartCoroutine(LoadPaginator(1, paginatorView.maxListNum, () => {}));

			refreshView();
        }

        /// <summary>
        /// Asks whether any normal avatar item exists on page 1 of the genre, and runs
        /// notFoundAction only from the not-found callback. The service is created here when
        /// missing, because this can run before OnLoad.
        /// </summary>
        public IEnumerator CheckHasItem(string genre, System.Action notFoundAction)
        {
            if (shopService == null)
            {
                shopService = new ShopService();
            }

            yield return StartCoroutine(shopService.CheckAnyItem("avatar", 1, genre, null, "normal", () => {}, () => {
                notFoundAction();
            }));
        }

        /// <summary>
        /// Acts as a toggle. Tapping a chosen item removes it, tapping another item of the same
        /// type replaces that item, and tapping a new type first drops chosen items of types
        /// exclusive to it and then adds the new item.
        /// </summary>
        public void OnClickAvatarIcon(ShopItem selectItem)
        {
            var isSameItem = false;               
            var isSameType = false;
            string selectItemType = selectItem.item.type;

            // 試着用アバターが存在しない
            if (myAvatarView.renderer.enabled == false) {
                return;
            }
            
            // 選択アイテムチェック
            if (selectItem.item.reverse == 1)
            {
                List<int> ids = new List<int>();

                foreach (int id in myAvatarView.Avatar.reverseItemIds)
                {
                    ids.Add(id);
                }

                int itemId = selectItem.itemId;

                if (ids.Contains(itemId) == false) {
                    ids.Add(itemId);                    
                }

                myAvatarView.Avatar.reverseItemIds = ids.ToArray();
            }
            
            // 同じアイテムを持っているかチェック
            foreach (ShopItem item in selectedItems)
            {
                if (selectItem.itemId == item.itemId)
                {
                    isSameItem = true;
                    break;
                }
                else if (isSameItem == false && selectItemType == item.item.type)
                {
                    isSameType = true;
                    break;
                }
            }

            // Deselecting hides the limited-time info panel; any other tap shows the info for the
            // tapped item.
            if (isSameItem == true) 
            {
                limitedInfoView.Hide();
            }
            else
            {
                limitedInfoView.UpdateWidget(selectItem);
            }

            avatarLineText.text = (isSameItem == false) ? selectItem.item.comment : string.Empty;
            avatarLinePrice.text = (isSameItem == false) ? selectItem.getPriceLabel() : string.Empty;

            // 購入不可の商品は選択状態のままにする
            if (selectItem.IsInSession() == false)
            {
                return;
            }
            


            if (isSameItem == true) 
            {
                selectedItems.RemoveAll(o => o.itemId == selectItem.itemId);
                // Putoff works by type, so it empties the slot the deselected item occupied.
                closet.Putoff(selectItemType);            
            }
            else
            {
                if (isSameType == true)
                {
                    selectedItems.RemoveAll(o => o.item.type == selectItemType);
                }
                else
                {
                    // If the avatar reports types that exclude the new type, for example a type
                    // that can't be worn with it, any chosen items of those types are removed from
                    // the selection before the new item is added.
                    List<string> exclusiveTypes = new List<string>();
                    if (myAvatarView.Avatar.TryGetExclusiveTypes(selectItemType, out exclusiveTypes))
                    {
                        foreach (string exclusiveType in exclusiveTypes)
                        {
                            selectedItems.RemoveAll(o => o.item.type == exclusiveType);
                        }
                    }
                }
                
                selectedItems.Add(selectItem);
                closet.Puton(selectItemType, selectItem.itemId.ToString());           
            }

			// Publishes the chosen ids as a plain list for the bound views.
			dispatcher.Set("SelectedItemIds", selectedItems.ConvertAll(o => o.itemId).ToList());
            
            refreshView();
        }

        /// <summary>
        /// Every chosen item is checked against its maximum quantity first. The first item that
        /// can't increase opens the limit dialog and ends the purchase. Otherwise the cart dialog
        /// opens and this coroutine polls each fixed update until the dialog's OnDone callback sets
        /// isDone.
        /// </summary>
        public IEnumerator OnClickBuy()
        {
            if (selectedItems.Count <= 0)
            {
                yield break;
            }

            foreach (ShopItem selectedItem in selectedItems)
            {
                ItemMaxQuantity max = ItemMaxQuantity.CreateFromShopItem(selectedItem);
                if (max.CanIncrease() == false)
                {
                    ControllerRequest reqMax = ControllerRequest.Create(
                        "Item", max
                    );
                    
                    Global.SceneManager.InstantiateDialog(
                        itemMaxQuantityDialogPrefab.gameObject, reqMax, null, null
                    );
                    
                    yield break;
                }
            }
            
            bool isDone = false;
            System.Action callback = delegate()
            {
                isDone = true;
            };
            ControllerRequest req = ControllerRequest.Create(
                "ShopItems", selectedItems, "OnDone", callback
            );

            yield return StartCoroutine(Global.SceneManager.LoadDialogModel(shopDialogCartController, req));
            while (!isDone)
            {
                yield return new WaitForFixedUpdate();
            }

            // ここで checkedIds が選択商品 id と等しくなければ
            // selectedItems の内容に工夫をする
            // checkedIds 以外のアイテムと同じ type のものを closet から putoff する
            List<int> checkedItemIds = shopDialogCartController.getCheckedItemIds();
            
            List<ShopItem> diffItems = selectedItems
                .FindAll(o => checkedItemIds.FindIndex(i => i == o.itemId) == -1);

            if (diffItems.Count > 0)
            {
                foreach (ShopItem removeItem in diffItems)
                {
                    closet.Putoff(removeItem.item.type);
                }
            }

            selectedItems.RemoveAll(o => checkedItemIds.Contains(o.itemId) == false);

            // After a purchase the avatar is saved, and a scene change on error stops the flow
            // before the fitting is reset. Without a purchase only the trimmed selection is
            // republished.
            if (shopDialogCartController.isBought)
            {
                yield return StartCoroutine(SaveAvatar());
                if (Global.SceneManager.IsErrorChangeScene)
                {
                    yield break;
                }
                ResetFitting();
            }
            else
            {
				dispatcher.Set("SelectedItemIds", selectedItems.ConvertAll(o => o.itemId).ToList());
            }
            
            refreshView();
        }

        /// <summary>
        /// Removes one item from the outside. Nothing happens when the item is not in the
        /// selection, so the closet is not touched in that case.
        /// </summary>
        public void ForcePutoff(ShopItem item)
        {
            if (selectedItems.Contains(item))
            {
                selectedItems.Remove(item);
                closet.Putoff(item.item.type);
				dispatcher.Set("SelectedItemIds", selectedItems.ConvertAll(o => o.itemId).ToList());

                refreshView();
            }
        }

        public void OnClickReset()
        {
            ResetFitting();
        }


        /// <summary>
        /// The buy button is enabled only while at least one item is chosen.
        /// </summary>
        protected void refreshView()
        {
            selectNumText.text = selectedItems.Count.ToString();
            dispatcher.Notify();

			if (selectedItems.Count > 0) {
				buyButtonManager.Enable();
			} else {
				buyButtonManager.Disable();
			}
        }


        /// <summary>
        /// Requests the given page for the current genre, or for all genres when the genre is "0",
        /// then publishes the items and the total count.
        /// </summary>
        protected IEnumerator LoadPaginator(int page, int perpage, System.Action onComplete)
        {
			if (currentGenre != "0")
            {
				yield return StartCoroutine(shopService.RequestPaginateList("avatar", page, currentGenre, null, "normal"));
            }
            else
            {
                yield return StartCoroutine(shopService.RequestPaginateList("avatar", page, null, null, "normal"));
            }
            
            if (shopService.shopPaginator == null)
            {
                // When the request leaves no paginator, onComplete is not invoked.
                yield break;
            }
            
            dispatcher.Set("ShopItems", shopService.shopPaginator.items);
            // The total is written under the paginator view's own path so that its page count
            // updates.
            dispatcher.Set(paginatorView.pathOfTotalCount, shopService.shopPaginator.total);

            onComplete();
        }

        /// <summary>
        /// Saves the fitting avatar, reloads it from the server, and makes the reloaded avatar both
        /// the user's avatar and the closet's new base. Then it records one unit of each chosen
        /// item in the user closet. An error after either request stops the method before any local
        /// state changes.
        /// </summary>
        protected IEnumerator SaveAvatar()
        {
            if (avatarService == null)
            {
                avatarService = new AvatarService();
            }
            
            yield return StartCoroutine(avatarService.RequestSave(closet.FittingAvatar));
            if (Global.SceneManager.IsErrorChangeScene)
            {
                yield break;
            }
            
            yield return StartCoroutine(avatarService.RequestLoad(null));
            if (Global.SceneManager.IsErrorChangeScene)
            {
                yield break;
            }

            user.avatar = avatarService.Avatar;

            closet.Init(user.avatar);

            foreach (ShopItem select in selectedItems)
            {
				Global.UserClosetService.AddUserCloset(select.itemId, 1);
            }
        }

        /// <summary>
        /// Clears the texts, the info panel, the selection and the closet, then dresses the avatar
        /// view in the closet's fitting avatar and republishes both keys.
        /// </summary>
        protected void ResetFitting()
        {
            avatarLineText.text = string.Empty;
            avatarLinePrice.text = string.Empty;
            limitedInfoView.Hide();
            selectedItems.Clear();
            closet.Reset();

            myAvatarView.DressupAvatar(closet.FittingAvatar);

			dispatcher.Set("FittingAvatar", closet.FittingAvatar);
			dispatcher.Set("SelectedItemIds", selectedItems.ConvertAll(o => o.itemId).ToList());

            refreshView();
        }

        /// <summary>
        /// Draws debug buttons only when Global.CanDisplayDebugObject is set.
        /// </summary>
        private void OnGUI()
        {
            if (Global.CanDisplayDebugObject)
            {
                if (GUI.Button(new Rect(40f, 40f, 140f, 40f), "試着状態リセット"))
                {
                    ResetFitting();
                }

                if (GUI.Button(new Rect(40f, 200f, 140f, 40f), "選択アイテム確認"))
                {
                    if (selectedItems.Count > 0)
                    {
                    }
                }
            }
        }
    }
}
