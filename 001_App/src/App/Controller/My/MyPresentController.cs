/*
 * Runs the present box dialog, where gifts are split across serialized tabs and each PresentTab
 * owns its own MyPresentService and paginated list. OnLoad loads every tab in list order, selects
 * the first tab that has presents, enables or disables each tab by its total, and then either
 * closes straight away or notifies the view. Single presents go through OnReceive and
 * ReciveOneFinish, which decrement the tab's local total and queue the id for removal when the
 * user switches tabs. Receive-all always works on the item tab. Follow-up dialogs are chained by
 * assigning unloadAnimationCompleted before CloseDialog, so the next dialog opens once this one
 * has finished closing.
 */
namespace App.Controller.My
{
	using App.Controller.Common;
	using App.Controller.Feature;
	using App.Model.Feature;
	using App.Model.Kitchen;
	using App.Model.Myrstn;
	using App.Service;
	using App.View.Common;
	using App.View.My;
	using App.View.Navi;
	using Sy.Util;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	public class MyPresentController : DialogController
	{
		private const string TAB_ITEM = "item";

		/// <summary>
		/// One tab of the dialog; it declares no base class, so it routes coroutines through the
		/// owning controller.
		/// </summary>
		[Serializable]
		public class PresentTab 
		{
			public string type;
			public PresentTabView tabView;
			[SerializeField] private App.View.Common.Bind.BindPoolPaginatorView paginatorView;
			public MyPresentService service = new MyPresentService();
			private MyPresentController controller;
			/// <summary>
			/// Ids received while this tab is shown; they stay in the paginator list until
			/// RemoveReceivedItem runs on a tab change.
			/// </summary>
			private List<int> receivedIds = new List<int>();
			public int total { get; private set; }

			public void Initialize(MyPresentController controller) 
			{
				this.controller = controller;
				// The paginator view calls LoadPaginator itself when it needs further pages.
				paginatorView.onLoadList = LoadPaginator;
				// Every tab starts hidden; InitialLoad activates only the selected one.
				this.tabView.gameObject.SetActive(false);
			}
			
			public void AddReceivedId(int id) 
			{
				receivedIds.Add(id);
			}
			
			public void RemoveReceivedItem() 
			{
				// Entries are removed in place from the paginator's own list, and the id queue is
				// emptied afterwards so each id is removed once.
				List<PresentBox> list = this.service.presentPaginator.GetList() as List<PresentBox>;
				foreach (int id in this.receivedIds) 
				{
					list.RemoveAll(o => (o.id == id));
				}
				this.receivedIds.Clear();
			}

			public void ClearTotal() 
			{
				this.total = 0;
				SetTotalText();
			}

			public void DecreaseTotal() 
			{
				// Adjusts only the local count after a single receipt and republishes it; there is
				// no reload from the server.
				this.total -= 1;
				SetTotalText();
			}

			public void Reset() 
			{
				this.paginatorView.Clear();
			}

			public IEnumerator InitLoad() 
			{
				if (this.service.presentPaginator != null)
				{
					// The old pages are cleared so the reload starts again from page 1, with one
					// page sized to the view's cell count.
					this.service.presentPaginator.Clear();
				}
				yield return StartCoroutine(LoadPaginator(1, this.paginatorView.CellCount));
			}

			private IEnumerator LoadPaginator(int page, int perpage) 
			{
				// The item tab sends a null type to the request; every other tab sends its own
				// type string.
				string type = (this.type == TAB_ITEM)? null : this.type;
				yield return StartCoroutine(service.RequestPresentPaginator(page, perpage, type));
				// The tab total is overwritten with the server's total each time a page is loaded.
				this.total = service.presentPaginator.total;
				SetTotalText();
				controller.Dispatcher.Set(paginatorView.BindPath, this.service.presentPaginator);
			}

			private void SetTotalText()
			{
				// The binding key is the tab type plus "Count", for example "itemCount" for the
				// item tab.
				controller.Dispatcher.Set(type + "Count", total);
			}

			private Coroutine StartCoroutine(IEnumerator routine) 
			{
				// PresentTab has no coroutine runner of its own, so routines run on the
				// controller's MonoBehaviour.
				return controller.StartCoroutine(routine);
			}
		}
		
		[SerializeField] protected AlertDialogController presentDoneController;
		[SerializeField] protected MyPresentReceivedController presentReceivedDialog;
		[SerializeField] protected FeatureQuestClearDialogController featuerQuestClearController;
		[SerializeField] protected List<PresentTab> presentTabList;
		[SerializeField] protected ButtonManagerView buttonManager;
		[SerializeField] protected GameObject tapCollider;
		[SerializeField] protected BoxCollider closeCollider;
		[SerializeField] protected ItemMaxQuantityDialogController itemMaxQuantityDialogPrefab;
		private ControllerRequest request;
		private ControllerRequest requestMax;
		private HeaderNavi header;
		private bool isBackFromAlertDialog;

		/// <summary>
		/// 受け取りタブ：アイテム、または料理
		/// </summary>
		private string tabType = TAB_ITEM;

		/// <summary>
		/// アイテムの数テキスト：アイテム、または料理
		/// </summary>
		[HideInInspector]
		public int total
		{
			get
			{
				// Always recomputed from the tab totals, so it follows each ClearTotal and
				// DecreaseTotal.
				return this.GetAllItemsCount();
			}
		}
#region Load
		/// <summary>
		/// プレゼントデータロード
		/// </summary>
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			// Passed on to the done and alert dialogs as "IsBack".
			this.isBackFromAlertDialog = request.Get<bool>("IsBackFromAlertDialog");
			if (header == null)
			{
				header = HeaderNavi.GetInstance();
			}
			// Cleared so that a follow-up dialog queued on an earlier close does not open again on
			// the next close.
			unloadAnimationCompleted = null;
			// The tap collider blocks input only during receive-all, so it starts off.
			tapCollider.SetActive(false);
			buttonManager.Enable();

			// TabControl and Init read the tab totals, so they must run after InitialLoad has
			// finished loading every tab.
			yield return StartCoroutine(InitialLoad());
			TabControl();
			Init();
		}

		private PresentTab GetPresentTab() 
		{
			return GetPresentTab(tabType);
		}

		private PresentTab GetPresentTab(string type) 
		{
			return presentTabList.Find(o =>(o.type == type));
		}

		private IEnumerator InitialLoad() 
		{
			bool tabSelected = false;
			foreach (PresentTab tab in this.presentTabList) 
			{
				tab.Initialize(this);
				yield return StartCoroutine(tab.InitLoad());
				// The first tab in list order with a positive total becomes current; if all are
				// empty, tabType keeps its previous value, initially the item tab.
				if (tab.total > 0 && !tabSelected) 
				{
					this.tabType = tab.type;
					tabSelected = true;
					tab.tabView.gameObject.SetActive(true);
				}
			}
		}

		private void TabControl() 
		{
			foreach (PresentTab tab in this.presentTabList) 
			{
				if (tab.total > 0) 
				{
					// A tab is enabled only when its total is above zero.
					tab.tabView.EnableTab();
				} else 
				{
					tab.tabView.DisableTab();
				}
			}
		}
		
		/// <summary>
		/// 全ての受け取りアイテムの残り個数を取得
		/// </summary>
		/// <returns>個数</returns>
		protected int GetAllItemsCount()
		{
			// Sums the cached tab totals without making any request.
			int count = 0;
			foreach (PresentTab tab in this.presentTabList) 
			{
				count += tab.total;
			}
			return count;
		}
		
		/// <summary>
		/// 初期化
		/// </summary>
		private void Init()
		{
			if (this.GetAllItemsCount() == 0)
			{
				// With nothing left the buttons are disabled, and the dialog closes into the done
				// message only when the current tab is the item tab.
				buttonManager.Disable();
				if (this.tabType == TAB_ITEM) 
				{
					ReceivedAll();
				}
			}
			else
			{
				Dispatcher.Notify();
			}
		}

		/// <summary>
		/// 全て受け取った時の処理
		/// </summary>
		private void ReceivedAll()
		{
			// ReceivedAll can also fire from a delayed Invoke, so it does nothing once the dialog
			// is inactive.
			if (this.gameObject.activeSelf)
			{
				foreach (PresentTab tab in this.presentTabList) 
				{
					tab.tabView.gameObject.SetActive(false);
				}
				// The done dialog is queued to open after this dialog's close animation.
				unloadAnimationCompleted = LoadDoneDialog;
				tapCollider.SetActive(false);
				Global.SceneManager.CloseDialog(this);
			}
		}

		/// <summary>
		/// 全て受け取り完了ダイアログのローダー
		/// </summary>
		/// <returns>ローダー</returns>
		private IEnumerator LoadDoneDialog()
		{
			// OnUnloadAnimationCompleted is started without waiting, then the done dialog opens
			// with the localized message and the IsBack flag.
			StartCoroutine(OnUnloadAnimationCompleted());
			ControllerRequest request = ControllerRequest.Create("Text", Localization.instance.Get("PresentDialog_AllAccept_Message") , "IsBack" , this.isBackFromAlertDialog);
			Global.SceneManager.InstantiateDialog(this.presentDoneController.gameObject, request);
			yield break;
		}

		/// <summary>
		/// アラートダイアログを表示
		/// </summary>
		private IEnumerator LoadAlertDialog(string text)
		{
			ControllerRequest request = ControllerRequest.Create("Text", text, "IsBack", this.isBackFromAlertDialog);
			// The alert is modal, so callers resume only after it is dismissed.
			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(this.presentDoneController.gameObject, request, null, null, null));
		}

		private IEnumerator LoadReceivedDialog()
		{
			// The item tab's list is reset before the received dialog opens; request here is the
			// one built by OnReceiveAll.
			if (this.tabType == TAB_ITEM) 
			{
				GetPresentTab().Reset();
			}

			StartCoroutine(OnUnloadAnimationCompleted());
			Global.SceneManager.InstantiateDialog(presentReceivedDialog.gameObject, request);
			yield break;
		}
		
		private IEnumerator LoadItemMaxQuantityDialog()
		{
			StartCoroutine(OnUnloadAnimationCompleted());
			Global.SceneManager.InstantiateDialog(itemMaxQuantityDialogPrefab.gameObject, requestMax);
			yield break;
		}
#endregion Load
#region Event
		public IEnumerator OnReceive(PresentBox present)
		{
			// The close collider stays disabled while a receipt is in progress and is re-enabled
			// on each exit path.
			closeCollider.enabled = false;

			// A food present is placed on a stove in the local user data before the receivability
			// check and the server call; the sales cache is cleared only when serving succeeds.
			if (present.type == "food")
			{
				// 食堂に直接料理を配置する場合
				Stoves stoves = new Stoves();
				stoves.InitStovesFromUserData(Global.UserService.OwnUser);
				if (stoves.Serve(present.target_id))
				{
					// 成功するなら売上情報をクリア
					App.Controller.Floor.FloorController.SetSaleCache(null);
				}

			}

			// When the present would go over its quantity limit, this dialog closes and the
			// max-quantity dialog opens afterwards with ItemMaxQuantity.
			if (!present.CanReceive())
			{
				this.requestMax = ControllerRequest.Create(new object[]
				{
					"Item", present.ItemMaxQuantity,
				});
				this.unloadAnimationCompleted = LoadItemMaxQuantityDialog;
				closeCollider.enabled = true;
				Global.SceneManager.CloseDialog(this);
				yield break;
			}

			// The request goes through the service of the tab currently shown.
			MyPresentService service = GetPresentTab().service;
			yield return StartCoroutine(service.RequestTake(present.id));
			if (service.IsReceiveError())
			{
				yield return StartCoroutine(this.LoadAlertDialog(service.errorMessage));
				closeCollider.enabled = true;
				yield break;
			}

			// When an error scene change is pending, local state is left untouched.
			if (Global.SceneManager.IsErrorChangeScene) {
				closeCollider.enabled = true;
				yield break;
			}
			
			if (present.type == "food")
			{
				SyAudio.PlaySE("SE_011");
				string msg = Localization.instance.Get("MyScene_PresentReceivedDialog_Button_Success_Serve_Floor");
				msg = string.Format(msg, present.name, present.target_num);
				yield return StartCoroutine(this.LoadAlertDialog(msg));
			}
			else
			{
				// Non-food presents update the local caches by type before any follow-up dialogs.
				this.SetItemParameter(present);

				if (service.hadItem)
				{
					ControllerRequest request = ControllerRequest.Create(new object[]
					{
						"Text", Localization.instance.Get("PresentDialog_Alert_HadRecipe"),
					});
					yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(presentDoneController.gameObject, request));
				}

				// An "ep" present forces the feature dialog to refresh and then shows any
				// quest-clear rewards.
				if (present.type == "ep") 
				{
					FeatureDialog.ForceRequest();
					yield return StartCoroutine(this.LoadFeatureQuestClearDialog(service.featureRewards));
				}
			}

			// Started without waiting, so the close collider is re-enabled at once while the count
			// update runs.
			StartCoroutine(ReciveOneFinish(present.id));
			closeCollider.enabled = true;
		}

		private IEnumerator OnReceiveAll() 
		{
			buttonManager.Disable();
			tapCollider.SetActive(true);

			// beforeCount covers every tab; for example, 5 presents with 3 in another tab and 2
			// items received gives isLastPresent false, while 5 received gives true.
			int beforeCount = total;
			// Receive-all always uses the item tab, whatever tab is shown.
			PresentTab presentTab = GetPresentTab(TAB_ITEM);
			yield return StartCoroutine(presentTab.service.RequestTakeAll());
			
			if (presentTab.service.IsReceiveError())
			{
				tapCollider.SetActive(false);
				yield return StartCoroutine(this.LoadAlertDialog(presentTab.service.errorMessage));
				yield break;
			}

			// When no list came back, input is unblocked and no dialog opens.
			if (presentTab.service.presentReceivedList == null)
			{
				tapCollider.SetActive(false);
				yield break;
			}

			bool hasEp = presentTab.service.presentReceivedList.FindIndex(present => present.type == "ep") != -1;
			if (hasEp)
			{
				FeatureDialog.ForceRequest();
			}
			
			// Runs whether or not an "ep" present was received; the method returns at once when
			// there are no rewards.
			yield return StartCoroutine(this.LoadFeatureQuestClearDialog(presentTab.service.featureRewards));

			// The item tab's total is set to zero; other tabs keep their totals.
			presentTab.ClearTotal();
			bool isLastPresent = presentTab.service.receivedCount == beforeCount;
			this.request = ControllerRequest.Create(new object[]
			{
				"ReceivedList", presentTab.service.presentReceivedList,
				"HadItem", presentTab.service.hadItem,
				"ErrorMessage", presentTab.service.errorMessage,
				"ReceivedCount", presentTab.service.receivedCount,
				"IsLastPresent", isLastPresent,
			});
				// The received dialog opens after this dialog's close animation, using the request
				// built just above.
				unloadAnimationCompleted = LoadReceivedDialog;
			Global.SceneManager.CloseDialog(this);
			if (presentTab.service.presentReceivedList != null)
			{
				// The local caches are updated after CloseDialog is called, before the follow-up
				// dialog has opened.
				this.SetAllItemParameter(presentTab.service.presentReceivedList);
			}
			
			tapCollider.SetActive(false);
			
		}
		
		private IEnumerator LoadFeatureQuestClearDialog(List<FeatureReward> rewards) 
		{
			if(rewards == null || rewards.Count == 0)
			{
				yield break;
			}
			
			// Waits one fixed update at a time while the header has a level-up dialog pending, so
			// the two dialogs do not overlap.
			while(header.isLevelupDialogAppointed) 
			{
				yield return new WaitForFixedUpdate();
			}
			
			yield return StartCoroutine(
				Global.SceneManager.InstantiateDialogModal(
					featuerQuestClearController.gameObject, 
					ControllerRequest.Create(new object[]{
						"Rewards" , rewards
					}),
					null, 
					null, 
					null
				)
			);
			
			yield break;
		}

		private IEnumerator ReciveOneFinish(int id)
		{
			PresentTab presentTab = GetPresentTab();
			presentTab.DecreaseTotal();
			presentTab.AddReceivedId(id);
			Dispatcher.Notify();
			// When the last present across all tabs is gone, it waits for any pending level-up
			// dialog and then calls ReceivedAll by name after one second.
			if (GetAllItemsCount() <= 0 && this.gameObject.activeSelf)
			{
				while(header.isLevelupDialogAppointed) 
				{
					yield return new WaitForFixedUpdate();
				}
				// 1秒後に load 開始
				Invoke("ReceivedAll", 1f);
			}
			yield break;
		}

		private void OnChangeTab(string type) 
		{
			// Re-selecting the current tab does nothing; otherwise received items are removed from
			// the tab being left before tabType changes.
			if (this.tabType == type) {
				return;
			}
			// 現在取得済みの済みのアイテムを削除
			PresentTab presentTab = GetPresentTab();
			presentTab.RemoveReceivedItem();
			TabControl();

			this.tabType = type;
			Dispatcher.Notify();
		}
		
		/// <summary>
		/// 受け取ったアイテムの値を反映
		/// </summary>
		/// <param name="present"></param>
		private void SetItemParameter(PresentBox present)
		{
			// Types other than these four change nothing locally; food is handled in OnReceive.
			switch (present.type)
			{
				case "avatar":
					Global.UserClosetService.AddUserCloset(present.target_id, present.target_num);
					break;
				case "interior":
					Global.InteriorItemService.AddPresentedItem(present);
					break;
				case "consume":
					Global.UserConsumeService.AddUserConsume(present.target_id, present.target_num);
					break;
				case "recipe":
					Global.RecipeService.Paginator.Clear();
					Global.RecipeService.ClearCache();
					Global.UserRecipeService.learningRecipe(present.target_id);
					break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// 受け取った全てのアイテムの値を反映
		/// </summary>
		/// <param name="presentList"></param>
		private void SetAllItemParameter(List<PresentReceived> presentList)
		{
			// Same mapping as SetItemParameter, except that quantities come from num instead of
			// target_num.
			foreach (PresentReceived present in presentList)
			{
				switch (present.type)
				{
					case "avatar":
						Global.UserClosetService.AddUserCloset(present.target_id, present.num);
						break;
					case "interior":
						Global.InteriorItemService.AddPresentedItem(present);
						break;
					case "consume":
						Global.UserConsumeService.AddUserConsume(present.target_id, present.num);
						break;
					case "recipe":
						Global.RecipeService.Paginator.Clear();
						Global.RecipeService.ClearCache();
						Global.UserRecipeService.learningRecipe(present.target_id);
						break;
					default:
						break;
				}
			}
		}

#endregion Event
	}
}
