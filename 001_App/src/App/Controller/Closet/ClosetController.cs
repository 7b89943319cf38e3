/*
 * Drives the closet screen, where the user tries items on an avatar and then saves the outfit.
 * OnLoad wires the paginator callbacks, builds a Closet from the user's avatar and loads the first
 * page. It then seeds the selection and publishes user, avatar and items through the dispatcher.
 * SelectItem puts an item on or takes it off through the Closet, then copies the returned Added
 * and Removed lists onto item views, page models and selectedItemList. Reset and SaveAvatar
 * rebuild that state. selectedItemList and _selectionChangedList are shared by all the selection
 * helpers and are matched against whatever page the paginator currently holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Model;
using App.Model.ItemBox;
using App.Service;
using App.Util;
using App.Util.Avatar;
using App.View;
using App.View.Closet;
using App.View.Common.Bind;
using App.View.Common.Button;
using UnityEngine;

namespace App.Controller.Closet
{
	public class ClosetController : SceneController
	{
		[SerializeField] protected DialogController changeDoneDialog;
		[SerializeField] protected ConfirmDialogController changeConfirmDialog;
		[SerializeField] protected ConfirmDialogController backConfirmDialog;	// 戻る確認ダイアログ
		[SerializeField] protected AvatarViewBase myAvatarView;
		[SerializeField] protected BindPaginatorView paginatorView;
		[SerializeField]
		protected GameObject	tabFocus;
		[SerializeField]
		protected GameObject	untouchCollider;
		[SerializeField]
		protected GameObject	backGround;
		[SerializeField] protected View.Common.TextView avatarFukidashi;
		[SerializeField]
		protected GameObject	avatarFukidashiBox;
		[SerializeField] protected UIButton dressupButton;	// 着せ替えボタン
		[SerializeField] protected ButtonSwitcher 	saveSwitch;			// セーブ切り替えボタン
		[SerializeField] protected ButtonSwitcher 	resetSwitch;		// リセット切り替えボタン

		protected ClosetService closetService = new ClosetService();
		protected AvatarService avatarService = new AvatarService();

		protected User 	user;
		protected App.Util.Avatar.Closet closet;
		/// <summary>
		/// Items currently chosen for the avatar, matched by item_id against each loaded page so
		/// that the choice survives paging and tab changes.
		/// </summary>
		protected List<IBoxItem> selectedItemList;
		/// <summary>
		/// Null means no category filter; a tab whose type is "0" maps to null.
		/// </summary>
		protected string selectedTab;
		/// <summary>
		/// Set by SelectItem and cleared after a successful save; it decides whether going back
		/// asks for confirmation.
		/// </summary>
		private bool didSelectAnyItem;
		// ディレクティブチュートリアルマネージャ
		[SerializeField] private DirectiveTutorialManager closetDTManager;
		[SerializeField] private DirectiveTutorialManager closetSaveDTManager;
		public GameObject particleEffect;
		
		public ClosetController()
		{
		}

		public override IEnumerator OnLoad(ControllerRequest request)
		{
			this.selectedTab = null;
			this.selectedItemList = new List<IBoxItem>();
			// The callbacks must be wired before InitCloset, because InitCloset loads the first
			// page through LoadPaginator.
			this.paginatorView.onLoadList = LoadPaginator;
			this.paginatorView._onUpdateSelected = UpdateSelected;
			this.paginatorView.onFinished = ResetUsing;
			HideAvatarFukidashi();
			
			user = Global.UserService.OwnUser;
			closet = new App.Util.Avatar.Closet(user.avatar);
			// Syncs the equip flags with the avatar's worn parts before any page is loaded.
			FittingUserClosetAvatar();
			yield return StartCoroutine(InitCloset());

			// OK on the confirm dialog starts the save; cancel does nothing.
			changeConfirmDialog.InitializeActionDelegate(delegate {
				StartCoroutine(SaveAvatarRoutine());
			}, delegate {});

			// 着せ替えボタンの状態をセット
			CheckDressupButtonEnable();
			// Runs after InitCloset has finished, because it reads the items of the loaded first
			// page.
			InitSelection();

			dispatcher.Set("User", user);
			dispatcher.Set("MyAvatar", closet.FittingAvatar);

			dispatcher.Set("ClosetItems", closetService.closetPaginator.items);
			dispatcher.Set(paginatorView.pathOfTotalCount, closetService.closetPaginator.total);
			dispatcher.Notify();

			// ディレクティブチュートリアルの開始判定処理
			if (closetDTManager.IsShow())
			{
				closetDTManager.Show();
			}
			// Waits until every item view exists, then resets their frames.
			yield return StartCoroutine(ResetUsingFrame());
		}

		public IEnumerator OnTabClick(MenuTabButtonView view)
		{
			// Example: clicking the "0" tab while selectedTab is already null reloads nothing.
			var category = view.type.Equals("0") ? null : view.type;
			if (category != this.selectedTab)
			{
				tabFocus.transform.localPosition = view.gameObject.transform.localPosition;
				this.selectedTab = category;
				yield return StartCoroutine(InitCloset());
				dispatcher.Notify();
				yield return StartCoroutine(ResetUsingFrame());
			}
		}

		/// <summary>
		/// Requests one page for the current tab, then marks each item selected if selectedItemList
		/// holds its item_id, before calling onComplete.
		/// </summary>
		public IEnumerator LoadPaginator(int page, int perpage, Action onComplete)
		{
			// アイテムを取得する
			yield return StartCoroutine(closetService.RequestPaginator(page, perpage, this.selectedTab));

			dispatcher.Set("ClosetItems", closetService.closetPaginator.items);

			//記憶しておいた選択中のリストの状態を反映させる
			foreach (var item in closetService.closetPaginator.items)
			{
				item.selected = (selectedItemList.Find(o => o.item_id == item.item_id) != null);
			}

			// 処理完了を通知する
			onComplete();
		}

		/// <summary>
		/// Called by the paginator for each view; it sets the view's selected mark from
		/// selectedItemList by item_id.
		/// </summary>
		public void UpdateSelected(ListViewBase listViewBase)
		{
			ClosetItemView item = listViewBase as ClosetItemView;
			item.Select(selectedItemList.Find(o => o.item_id == item.Itembox.item_id) != null);
		}

		/// <summary>
		/// Clears the paginator, loads page 1 with maxListNum items per page, marks the worn parts
		/// as is_using, then publishes the new total.
		/// </summary>
		protected IEnumerator InitCloset()
		{
			if (closetService.closetPaginator != null)
			{
				closetService.closetPaginator.Clear();
			}

			yield return StartCoroutine(LoadPaginator(1, paginatorView.maxListNum, delegate {
				return;
			}));

			this.LoadSelection();
			dispatcher.Set(paginatorView.pathOfTotalCount, closetService.closetPaginator.total);
		}

		/// <summary>
		/// Toggles one item on the avatar and keeps views, models and selectedItemList in step with
		/// the Closet's result.
		/// </summary>
		public void SelectItem(ClosetItemView view)
		{
			// メインアバターのビューが非表示になっている時に、アバターの着せ替えを防止
			if (!myAvatarView.renderer.enabled)
			{
				return;
			}

			didSelectAnyItem = true;
			saveSwitch.Enable();
			resetSwitch.Enable();
			
			bool isSelect = true;
			var type = view.Itembox.type;
			Dictionary<string, List<string>> result = null;
			var itemViewList = paginatorView.GetList<ClosetItemView>();
			var baseModelArray = paginatorView.GetModels<IBoxItem>();

			IBoxItem sameTypeItem = selectedItemList.Find(o => o.type == view.Itembox.type);
			
			// 逆転アイテム判定
			if (view.Itembox.reverse == 1)
			{
				List<int> addIdArray = new List<int>();
				foreach (var ritem in myAvatarView.Avatar.reverseItemIds)
				{
					addIdArray.Add(ritem);
				}
			
				var itemId = int.Parse(view.Itembox.item_id);
				if (!addIdArray.Contains(itemId))
				{
					addIdArray.Add(itemId);
				}
				myAvatarView.Avatar.reverseItemIds = addIdArray.ToArray();
			}
			
			// If this item is already selected, it is taken off. If another item of the same type
			// is selected, all views and models of that type are cleared first. Example: with hat
			// A worn, clicking hat B unselects A and then puts on B.
			if (sameTypeItem != null)
			{
				// 同じアイテムならリムーブ
				if (selectedItemList.Find(o => o.item_id == view.Itembox.item_id) != null)
				{
					isSelect = false;
				}
				else  // 同じタイトルの違うアイテムならスワップ
				{
					var sameTypeItemViewList = itemViewList.FindAll(o => o.Itembox.type == view.Itembox.type);
					foreach (ClosetItemView sameView in sameTypeItemViewList)
					{
						if (sameView.Itembox == null)
							continue;
						sameView.Select(false);
					}

					// 選択リストから選択を外す
					SelectionRemove(view.Itembox.type);

					// アバターを着せ替えるために
					baseModelArray.ForEach(obj =>
					{ if (obj.type == view.Itembox.type)
						obj.selected = false;
					});

				}
			}

			view.Select(isSelect);
			if (isSelect)
			{
				result = closet.Puton(type, view.Itembox.item_id);
				// 選択リストに追加
				SelectionAdd(view.Itembox);
				// アバター吹き出し
				ShowAvatarFukidashi(view.Itembox.comment);
			}
			else
			{
				result = closet.Putoff(type);
				// 選択リストから選択を外す
				SelectionRemove(view.Itembox.type);
				// アバター吹き出し
				HideAvatarFukidashi();
			}
			
			// Puton and Putoff return "Added" item ids and "Removed" types. Removed types clear
			// their views, selection and models; each added id selects its view, if it is on this
			// page, and joins the selection.
			if (result != null)
			{
				// closetのパーツを更新
				List<string> addList = result["Added"];
				List<string> removeList = result["Removed"];

				ClosetItemView foundView = null;
				List<ClosetItemView> foundViewList = null;

				// 選択リストを更新
				// 外したモノに対する処理
				removeList.ForEach(itemType =>
				{
					// 外したモノを（isSelectをfalseにして）更新する
					foundViewList = itemViewList.FindAll(o => o.Itembox.type == itemType);
					// 外したつもりのアイテムを一応全部操作する

					foundViewList.ForEach(obj =>
					{
						obj.Select(false);
					});
					// 選択リストからも外す
					SelectionRemove(itemType);
					// アバターを着せ替えるために
					baseModelArray.ForEach(obj =>
					{ if (obj.type == itemType)
						obj.selected = false;
					});
				});

				// 追加したモノに対する処理
				addList.ForEach(itemId =>
				{
					// 追加リストは1つのはずだよ
					foundView = itemViewList.Find(o => o.Itembox.item_id == itemId);
					if (foundView != null)
					{
						// 着せ替えたモノを（isSelectをtrueにして）更新する
						foundView.Select(true);
						// 選択リストに追加
						SelectionAdd(foundView.Itembox);
						// アバターを着せ替えるために
						baseModelArray.ForEach(obj =>
						{ if (obj.item_id == itemId)
							obj.selected = false;
						});
					}
				});
			}
			// The avatar is redrawn only after every selection change above.
			myAvatarView.DressupAvatar(closet.FittingAvatar);

			// 着せ替えボタンの状態をセット
			CheckDressupButtonEnable();

			// ディレクティブチュートリアルの開始判定処理
			if (closetSaveDTManager.IsShow())
			{
				closetSaveDTManager.Show();
			}
		}

		/// <summary>
		/// Returns the reverse flag of the first selected item with this id, or 0 when none
		/// matches.
		/// </summary>
		public int checkIsReverseAtSelectedList(string id)
		{
			for (int i = 0; i < selectedItemList.Count; i++)
			{
				if (selectedItemList[i].item_id == id)
				{
					return selectedItemList[i].reverse;
				}
			}
			return 0;
		}

		/// <summary>
		/// Unselects every item view, resets the Closet and redraws the avatar. The selection is
		/// cleared before LoadSelection because clearing also resets is_using, which LoadSelection
		/// and UpdateSelection then rebuild from the worn parts.
		/// </summary>
		public void Reset()
		{
			var objs = paginatorView.transform.GetComponentsInChildren<ClosetItemView>();
			foreach (var o in objs)
			{
				o.Select(false);
			}

			closet.Reset();
			myAvatarView.DressupAvatar(closet.FittingAvatar);
			dispatcher.Set("MyAvatar", closet.FittingAvatar);

			// 着せ替えボタンの状態をセット
			CheckDressupButtonEnable();

			HideAvatarFukidashi();
			ClearSelection();
			this.LoadSelection();
			this.UpdateSelection();
		}

		public IEnumerator ConfirmSaveAvatar()
		{
			yield return StartCoroutine(Global.SceneManager.LoadDialogModel(changeConfirmDialog));
		}

		/// <summary>
		/// untouchCollider blocks input while the save runs; when a scene-changing error occurs,
		/// the coroutine exits before the done dialog.
		/// </summary>
		public IEnumerator SaveAvatarRoutine()
		{
			untouchCollider.SetActive(true);
			
			yield return StartCoroutine(SaveAvatar());
			if (Global.SceneManager.IsErrorChangeScene)
				yield break;

			yield return StartCoroutine(Global.SceneManager.LoadDialogModel(changeDoneDialog));
			untouchCollider.SetActive(false);
		}
		
		/// <summary>
		/// Saves, then reloads the avatar, checking for an error scene change after each request.
		/// The user's avatar and the Closet are then replaced, the screen is reset and the save and
		/// reset switches are disabled.
		/// </summary>
		public IEnumerator SaveAvatar()
		{
			yield return StartCoroutine(avatarService.RequestSave(closet.FittingAvatar));
			if (Global.SceneManager.IsErrorChangeScene)
				yield break;

			// 新しいアバター情報をロードする
			yield return StartCoroutine(avatarService.RequestLoad());
			if (Global.SceneManager.IsErrorChangeScene)
				yield break;

			// User情報を更新する
			user.avatar = avatarService.Avatar;
			closet.Init(user.avatar);
			this.Reset();
			didSelectAnyItem = false;
			saveSwitch.Disable();
			resetSwitch.Disable();

			// ミニイベントの通知を表示するかどうかを決定するフラグ
			bool isDisplay = false;
			
			// 1つでも通知を表示するミニイベントがあれば、レアアバターを着ているときにエフェクトを表示する
			foreach (var feature in Global.MasterService.featureList)
			{
				isDisplay = feature.IsDisplayIcon();
				if (isDisplay) break;
			}

			if (isDisplay && Global.UserService.OwnUser.avatar.IsWoreRareAvatar())
			{
				particleEffect.SendMessage("OnPlayParticle", 2);
			}
			
			// 着せ替えた画像をキャッシュに保存する
			MyAvatarCacheObj.CachePlayerAvater(myAvatarView.GetUseTexture());
		}

		/// <summary>
		/// The null check lets controllers without a speech bubble reuse this code; the bubble's
		/// parent object is shown along with the text.
		/// </summary>
		protected void ShowAvatarFukidashi(string showText)
		{
			//コントローラー間での依存を無くす為、emptyチェック
			if(avatarFukidashi == null)
				return;
			avatarFukidashi.text = showText;
			avatarFukidashi.transform.parent.gameObject.SetActive(true);
		}

		protected void HideAvatarFukidashi()
		{
			//コントローラー間での依存を無くす為、emptyチェック
			if(avatarFukidashi == null)
				return;
			avatarFukidashi.text = string.Empty;
			avatarFukidashi.transform.parent.gameObject.SetActive(false);
		}

		/// <summary>
		/// The dress-up button is enabled only while at least one item is selected.
		/// </summary>
		protected void CheckDressupButtonEnable()
		{
			// コントローラー間での依存を無くす為、empty チェック
			if (dressupButton == null)
				return;
			if (selectedItemList.Count <= 0)
			{
				dressupButton.isEnabled = false;
			}
			else
			{
				dressupButton.isEnabled = true;
			}
		}

		/// <summary>
		/// Adds the page's in-use items to the selection, skipping types already recorded in
		/// _selectionChangedList.
		/// </summary>
		protected void InitSelection()
		{
			closetService.closetPaginator.items.ForEach(obj =>
			{
				if (obj.is_using && !_selectionChangedList.Contains(obj.type))
				{
					selectedItemList.Add(obj);
				}
			});
		}

		/// <summary>
		/// Marks as is_using only the loaded models whose id is among the avatar's worn parts;
		/// parts on other pages are not touched.
		/// </summary>
		protected void LoadSelection()
		{
			IBoxItem foundItem;
			List<string> itemIds = closet.FittingAvatar.GetPartsList();
			var modelList = paginatorView.GetModels<IBoxItem>();
			itemIds.ForEach(itemIdStr =>
			{
				foundItem = modelList.Find(o => o.item_id == itemIdStr);
				if (foundItem != null)
				{
					foundItem.is_using = true;
				}
			});
		}

		/// <summary>
		/// Clears the selected and is_using flags on the old selection and on every page model,
		/// then empties both lists.
		/// </summary>
		protected void ClearSelection()
		{
			foreach (var item in this.selectedItemList)
			{
				item.selected = item.is_using = false;
			}
			selectedItemList = new List<IBoxItem>();
			_selectionChangedList.Clear();
			var modelList = paginatorView.GetModels<IBoxItem>();
			modelList.ForEach(obj =>
			{
				obj.is_using = false;
			});
		}

		/// <summary>
		/// For each view, an in-use item is selected only if its type is not yet recorded, so each
		/// type contributes one item. Every view's equip state is then pushed to UserClosetService.
		/// </summary>
		protected void UpdateSelection()
		{
			IBoxItem ibox;
			var itemViewList = paginatorView.GetList<ClosetItemView>();
			itemViewList.ForEach(obj =>
			{ 
				ibox = obj.Itembox;
				if (ibox.is_using && !_selectionChangedList.Contains(ibox.type))
				{
					ibox.selected = true;
					selectedItemList.Add(ibox);
					_selectionChangedList.Add(ibox.type);
				}

				obj.UpdateView();

				obj.ResetUsingFrame();

				// 着せ替えチェックステータスを更新する
				Global.UserClosetService.ChangeEquip(int.Parse(ibox.item_id), ibox.is_using);
			});
		}

		/// <summary>
		/// Adds the item once, with duplicates checked by reference.
		/// </summary>
		protected void SelectionAdd(IBoxItem obj)
		{
			if (!selectedItemList.Contains(obj))
			{
				selectedItemList.Add(obj);
				if (selectedItemList.Find(o => o.type == obj.type) == null
				    && !_selectionChangedList.Contains(obj.type))
				{
					_selectionChangedList.Add(obj.type);
				}
			}
		}

		/// <summary>
		/// Removes every selected item of the type, not only one.
		/// </summary>
		protected void SelectionRemove(string typeStr)
		{
			selectedItemList.RemoveAll(o => o.type == typeStr);
		}

		// ディレクティブチュートリアルのために、アバターの着せ替えをしたかどうかを判断するメソッド
		public bool IsSelectAnyItem()
		{
			return didSelectAnyItem;
		}

		/// <summary>
		/// Types already taken into the selection; InitSelection and UpdateSelection skip them.
		/// </summary>
		List<string>	_selectionChangedList	= new List<string>();	// 変更点リスト
		
		/// <summary>
		/// Marks every user closet entry as unequipped, then equips each part the fitting avatar
		/// wears. Part ids must parse as int.
		/// </summary>
		protected void FittingUserClosetAvatar()
		{
			// 在庫チェックテーブル初期化
			List<UserCloset> list = Global.UserClosetService.GetUserClosetList();
			List<string> itemIds = closet.FittingAvatar.GetPartsList();
			
			// 登録されている統べてのアイテムをフィッティング
			foreach(UserCloset item in list)
			{
				Global.UserClosetService.ChangeEquip(item.item_id, false);
			}

			itemIds.ForEach(itemIdStr => {
				Global.UserClosetService.ChangeEquip(int.Parse(itemIdStr), true);
			});
		}

		// 戻るボタン
		private void OnClickBackButton()
		{
			// With unsaved changes, a confirm dialog is shown whose OK loads the My scene;
			// otherwise the My scene loads at once.
			if (didSelectAnyItem)
			{
				ControllerRequest request = new ControllerRequest();
				request.Set("Text", 
				            string.Format(Localization.instance.Get("Common_Dialog_Confirm_UnsavedLoad"), 
				              Localization.instance.Get("Common_Scene_My"))); // 遷移先がマイページ固定
				Action okAction = () => Global.SceneManager.LoadScene("My"); // 遷移先がマイページ固定
				request.Set("OkButtonAction", okAction);
				Global.SceneManager.LoadDialog(backConfirmDialog, request);
			}
			else
			{
				Global.SceneManager.LoadScene("My"); // 遷移先がマイページ固定
			}
		}
		
		
		/// <summary>
		/// Polls every fixed update until the number of item views equals the paginator's queue
		/// count, then resets their frames.
		/// </summary>
		private IEnumerator ResetUsingFrame()
		{
			int itemCount = paginatorView.GetQueueCount();
			while (itemCount != paginatorView.GetList<ClosetItemView>().Count)
			{	
				yield return new WaitForFixedUpdate();
			}
			this.ResetUsing();
		}

		/// <summary>
		/// Also used as the paginator's onFinished callback.
		/// </summary>
		private void ResetUsing()
		{
			foreach (var o in paginatorView.GetList<ClosetItemView>())
			{
				o.ResetUsingFrame();
			}
		}
	}
}
