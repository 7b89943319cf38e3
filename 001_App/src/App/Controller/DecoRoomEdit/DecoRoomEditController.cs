/*
 * Drives the room decoration scene: it loads the player's rooms through a RoomService, rebuilds
 * the shown room through roomInitializer, and lets the player place, move, flip and remove
 * furniture, switch rooms, unlock new rooms and save. Pending edits live in controller state:
 * isChanged marks unsaved work, while selectedItemIds and removedItemIds record item ids put into
 * and taken out of the room until a save reports them to the item service and clears them. The
 * furniture list is paged through LoadPaginator and filtered by interior type strings, with
 * per-type counts cached so empty filter tabs can be greyed out. Most user actions run as
 * coroutines that first ask for confirmation when isChanged is set, and ReloadRoom drops any
 * pending edits by rebuilding the room from the rooms model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Model;
using App.Service;
using App.Model.Interior;
using App.Util;
using App.View;
using App.View.Common;
using App.View.Common.Bind;
using App.View.Common.Button;
using App.View.Navi;
using App.View.Interior;
using Sy;
using Sy.Util;

namespace App.Controller.DecoRoomEdit
{
	public class DecoRoomEditController : SceneController
	{
		private const string INTERIOR_DIR = "SpriteStudio/Interior/Prefabs/";
		private const string INTERIOR_WALLFLOOR_MAT_DIR = "SpriteStudio/Interior/Materials/";
		/// <summary>
		/// Localized dialog texts, filled by SetLocarizeStrings during OnLoad and null until then.
		/// </summary>
		private string MAX_INTERIOR_TEXT;
		private string SAVE_DONE_TEXT;
		private string LOAD_CONFIRM_TEXT;
		private string SAVE_CONFIRM_TEXT;

		/// <summary>
		/// Maps a scene key given to ConfirmToLocation to its localized display name; a key missing
		/// from this map makes ConfirmToLocation return without changing scene.
		/// </summary>
		protected Dictionary<string, string> locationSceneNames = new Dictionary<string, string>();

		protected RoomService roomService;

		protected App.Model.Interior.Rooms rooms;

		/// <summary>
		/// Id of the room currently shown and edited. It can differ from rooms.selected_id, and
		/// SaveRoomRoutine compares the two to decide whether to run MySetRoomChange after a save.
		/// </summary>
		protected int selectedId;

		protected bool canPutOnTable = true;
		
		/// <summary>
		/// Item ids put into the room since the last reload or save; removedItemIds holds the ids
		/// taken out. Both are reset by ReloadRoom and after a commit with pending ids, and
		/// together they feed getCurrentUsingItemIds and InteriorItemService.UpdateNumEquip.
		/// </summary>
		protected List<int> selectedItemIds;

		/// <summary>
		/// Filter string used by LoadPaginator; "all" or an empty value requests the list without a
		/// type filter.
		/// </summary>
		protected string currentInteriorType;

		/// <summary>
		/// Type string applied when ChangeFilterButtonPanel switches tabs, keyed by the parsed tab
		/// number; a tab number outside 0 to 5 makes that lookup throw.
		/// </summary>
		protected Dictionary<int, string> tabNumberDefaulutInteriorTypes = new Dictionary<int, string>()
		{
			{0, "all"},
			{1, "30101"},
			{2, "30201"},
			{3, "30302"},
			{4, "30401"},
			{5, "30501"}
		};

		/// <summary>
		/// Room thumbnail cache keyed by room id, fetched in CacheAccessLines; ShowRoomSelectMenu
		/// rebuilds its failed keys and WriteThumbnail reloads a single entry after writing.
		/// </summary>
		protected CacheManager.Cache<int, Texture2D> cache_thumbnaile;
		
		/// <summary>
		/// Edit-mode flag held as 1 or 0, written by SetEditMode and read by IsEditing.
		/// </summary>
		private int intInteriorEditMode;

		protected List<int> removedItemIds;

		/// <summary>現在の室内一覧情報を返す</summary>
		public App.Model.Interior.Rooms GetRooms()
		{
			return rooms;
		}

		/// <summary>引数のIDをshow_idとして設定する</summary>
		public void SetSelectedId(int id)
		{
			// Also copies the id into rooms.show_id once rooms is loaded, so the model records
			// which room is on screen.
			selectedId = id;
			if (rooms != null)
			{
				rooms.show_id = selectedId;
			}
		}

		/// <summary>選択中の部屋IDを返す</summary>
		public int GetSelectedId()
		{
			return selectedId;
		}

		protected override void CacheAccessLines()
		{
			base.CacheAccessLines();
			cache_thumbnaile = Global.CacheManager.Get<int, Texture2D>(CommonEnum.Category.Thumbnail_Room);
		}

		/// <summary>
		/// 一時置いておきます
		/// </summary>
		private Color originalColour;
		
		/// <summary>
		/// 一時置いておきます
		/// </summary>
		private Vector3 originalPos;

		private Vector3 editingObject_OriginalPos;
		private Transform editingObject_OriginalParent;
		private bool editingObject_OriginalIsLeft;

		/// <summary>
		/// 編集中のサラ
		/// </summary>
		protected GameObject EditingInteriorObject;

		/// <summary>
		/// 編集中のサラInteriorItem
		/// </summary>
		protected InteriorItem EditingInteriorItem;

		/// <summary>
		/// 編集中の家具上にあるポインタオブジェクト
		/// </summary>
		protected GameObject pointerObj;

		/// <summary>
		/// 編集中の家具の影みたいな
		/// </summary>
		protected GameObject placePointerObj;

		/// <summary>
		/// 部屋の作りかけのステータス
		/// </summary>
		protected bool isChanged;

		/// <summary>
		/// 部屋が揃っているステータス
		/// </summary>
		protected bool isSetComplete;

		/// <summary>
		/// 家具編集が完成しているステータス
		/// </summary>
		public bool IsSetComplete
		{
			get { return isSetComplete; }
		}

		/// <summary>
		/// 家具チュートリアル表示中ステータス
		/// </summary>
		private bool isInteriorDTShow;

		/// <summary>背景格納先</summary>
		public GameObject Root2D;

		/// <summary>３Ｄオブジェクト格納先</summary>
		public GameObject Root3D;
		
		/// <summary>
		/// 家具編集モードステータス
		/// </summary>
		public bool EditMode { get; set; }

		/// <summary>ヘッダーナビのComponent</summary>
		[SerializeField]
		protected  DecoRoomHeaderNavi headerNavi;

		/// <summary>一応当たり判定をチェックするのに使うカメラが必要なので格納先</summary>
		[SerializeField]
		protected Camera Camera2D;

		/// <summary>サムネイル作成用カメラ</summary>
		[SerializeField]
		protected Camera thumbnailCamera;
		
		[SerializeField]
		protected App.View.Common.Bind.BindPaginatorView paginatorView;
		
		[SerializeField]
		protected App.View.Common.Bind.BindPaginatorView roomSelectPaginatorView;
		
		[SerializeField]
		protected RoomInitializer roomInitializer;

		[SerializeField]
		protected MenuButton menuButton;

		[SerializeField]
		protected MenuButton selectMenuButton;

		[SerializeField]
		protected App.View.DecoRoomEdit.DecoRoomEditGridView gridView;
		
		[SerializeField]
		protected ButtonToggleView saveButtonToggle;

		[SerializeField]
		protected ButtonToggleView shopButtonToggle;

		[SerializeField]
		protected ButtonToggleView allClearButtonToggle;

		[SerializeField]
		protected GameObject grid;

		/// <summary>家具編集モードの親カテゴリー</summary>
		public GameObject tmp;
		
		/// <summary>編集操作アイコンの親格納先</summary>
		public GameObject panelEditButtons;

		public GameObject[] PanelFilterbuttons;

		/// <summary>部屋の家具を操作するマスクObject</summary>
		public GameObject pointerPrefab;

		/// <summary>家具が置けない時の表示Obejct</summary>
		public GameObject placePointerPrefab;

		public GameObject tabFocus;
		public GameObject controller_DecoRoomEdit;
		public GameObject confirmDialogPrefab;
		public GameObject confirmAllClearDialogPrefab;
		public GameObject alertDialogPrefab;

		[SerializeField]
		private DirectiveTutorialManager interiorDTManager;
		[SerializeField]
		private DirectiveTutorialManager interiorSaveDTManager;
		[SerializeField]
		private DirectiveTutorialManager interiorNoSaveDTManager;

		[SerializeField]
		private TargetControllerEventButton roomExpansionButton;

		/// <summary>
		/// Local positions for tabFocus: ChangeFilterButtonPanel uses the genre value for tab 0 and
		/// the type value for every other tab.
		/// </summary>
		private Vector3 defaultPositionTabGenre = new Vector3(-235, -3, 0);
		private Vector3 defaultPositionTabType = new Vector3(-140, -3, 0);

		[SerializeField]
		private TextView inputRoomTitle;

		[SerializeField]
		private GameObject roomPage;

		[SerializeField]
		private GameObject roomPageTabFocus;

		[SerializeField]
		protected ConsumptionConfirmDialogController consumptionConfirmDialogController;
		
		/// <summary>
		/// Item counts per interior type string, filled by GetFilterInteriorItemCount. Within this
		/// class entries are only added, so each type is requested once and the stored count is
		/// reused afterwards.
		/// </summary>
		private Dictionary<string, int> interiorCounts = new Dictionary<string,int>();


		/// <summary>
		/// 初期処理
		/// </summary>
		/// <param name="request">引数</param>
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			
			// OnLoad order matters: the paginator callback and room page buttons are wired first,
			// the service copy of rooms replaces the request copy after RequestLoad, and only then
			// are the furniture list loaded and the chosen room built by ReloadRoom.
			paginatorView.maxListNum = 10;
			paginatorView.onLoadList = (page, perpage, complete) => LoadPaginator(page, perpage, complete);
			if(roomSelectPaginatorView != null)
			{
				roomSelectPaginatorView.maxListNum = SyServerConfig.listNumRoomSelect;
			}
			// The expansion button gets this controller's unlock handler only when it reports that
			// it cannot act by itself.
			if(roomExpansionButton != null && !roomExpansionButton.CanAction())
			{
				var methodNames = new List<Action>() {
					() => {
						StartCoroutine(OnClickRoomExpansionButton());
					}
				};
				roomExpansionButton.SetClickEvent(methodNames);
			}

			roomService = new RoomService();

			SetLocarizeStrings();
			// The request's rooms is used only until RequestLoad finishes, so this first
			// SetSelectedId writes show_id into the request's model before rooms is replaced with
			// roomService.Rooms.
			rooms = request.Get<App.Model.Interior.Rooms>("Rooms");
			SetSelectedId(Convert.ToInt32(request.Get<string>("SelectedId")));

			yield return StartCoroutine(roomService.RequestLoad());
			rooms = roomService.Rooms;
			
			if (rooms != null)
			{
				if (roomPage != null)
				{
					var itemList = new List<ListItem> (CommonFunc.GetAllChild<ListItem>(roomPage));

					foreach (var item in itemList)
					{
						item.eventButton.SetTargetController (this);
						var args = new Arguments ();
						args.Set<string, int> ("number", item.number);

						// Each list item passes its own number through Arguments, so tapping item
						// 3 runs OnClickRoomListPageChange(3).
						var actEvent = new ActionEvent (x => StartCoroutine (OnClickRoomListPageChange (x.Get<string, int> ("number"))), args);

						var actEventList = new ActionEventList (new List<ActionEvent> { actEvent });

						item.eventButton.SetActionEvent (actEventList);
					}
				}

				// ルームページ初期化処理
				yield return StartCoroutine(CheckContainInterior(0));
				// rooms.selected_id is the player's chosen room, so the scene opens on it and the
				// room page tab below jumps to the page that holds it.
				SetSelectedId(rooms.selected_id);
				currentInteriorType = "all";
				yield return StartCoroutine(LoadPaginator(1, paginatorView.maxListNum, null, false));
				selectedItemIds = new List<int>();
				removedItemIds = new List<int>();
				EditButtonsVisibleControll(false);
				ActionButtonsVisibleControll(true);
				SetSelectedId(rooms.selected_id);
				// Started without yield; RoomListPageChange has no waits, so it finishes
				// completely inside this call before ReloadRoom starts.
				StartCoroutine(RoomListPageChange(rooms.GetPageIndex(selectedId)));
				yield return StartCoroutine(ReloadRoom());

				// 解放した時の処理
				// 他のシーンから部屋が増えてきた時用処理
				if(roomService.isLoadUnlockRoom)
				{
					yield return StartCoroutine(LoadPaginator(1, paginatorView.maxListNum, null, true));
				}

				// チュートリアルダイレクト処理
				isInteriorDTShow = false;

				// isInteriorDTShow is kept so the room select button below stays hidden while the
				// directive tutorial is shown.
				if (interiorDTManager.IsShow())
				{
					isInteriorDTShow = true;
					interiorDTManager.Show(null);
				}

				if (selectMenuButton != null)
				{
					selectMenuButton.gameObject.SetActive (
						roomService.CanSelect() && !isInteriorDTShow
					);
				}
			}
		}

		/// <summary>
		/// テキスト読み込み
		/// </summary>
		virtual protected void SetLocarizeStrings()
		{
			MAX_INTERIOR_TEXT = Localization.instance.Get("DecoRoomEditScene_Dialog_Alert_MaxInterior");
			SAVE_DONE_TEXT = Localization.instance.Get("Common_Dialog_Alert_SaveDone");
			LOAD_CONFIRM_TEXT = Localization.instance.Get("DecoRoomEditScene_Dialog_Confirm_UnsavedLoad");
			SAVE_CONFIRM_TEXT = Localization.instance.Get("Common_Dialog_Confirm_Save");
			locationSceneNames.Add("My", Localization.instance.Get("Common_Scene_My"));
			locationSceneNames.Add("ShopInterior", Localization.instance.Get("Common_Scene_Shop"));
		}

		/// <summary>
		/// 保存用roomsを更新する
		/// </summary>
		protected void UpdateRoomsData()
		{
			// Builds the save list in a fixed order: the wall entry, the floor entry, items
			// standing directly in the room, then items that have a parent item. Nested items are
			// appended after all top-level items, keeping them behind the items they rest on in
			// the array given to SetRoomData.
			var items = new List<RoomItem>();
			var moveDatas = new List<InteriorData>();

			RoomItem wallRoomItem = new RoomItem();
			wallRoomItem.item_id = roomInitializer.getItemIdWall();
			// Wall and floor use the fixed type codes 30101 and 30102, and their rotation field
			// carries the same code; OnClickInteriorIcon uses 30101 to tell a wall from a floor.
			wallRoomItem.type = Convert.ToInt32("30101");
			wallRoomItem.pos_x = 0;
			wallRoomItem.pos_y = 0;
			wallRoomItem.pos_z = 0;
			wallRoomItem.rotation = Convert.ToInt32("30101");
			items.Add(wallRoomItem);

			RoomItem floorRoomItem = new RoomItem();
			floorRoomItem.item_id = roomInitializer.getItemIdFloor();
			floorRoomItem.type = Convert.ToInt32("30102");
			floorRoomItem.pos_x = 0;
			floorRoomItem.pos_z = 0;
			floorRoomItem.rotation = Convert.ToInt32("30102");
			items.Add(floorRoomItem);

			foreach (var currentInteriorItem in roomInitializer.InteriorParent.GetComponentsInChildren<InteriorItem>())
			{
				if (currentInteriorItem.HasParent())
				{
					moveDatas.Add(currentInteriorItem.InteriorData);
					continue;
				}
				items.Add(RoomItem.CreateFromInteriorData(currentInteriorItem.InteriorData));
			}

			foreach (var moveData in moveDatas)
			{
				items.Add(RoomItem.CreateFromInteriorData(moveData));
			}

			rooms.SetRoomData(selectedId, items.ToArray());
		}

		/// <summary>
		/// ルーム選択メニューの描画更新
		/// </summary>
		public void UpdateRoomSelectMenuView()
		{
			// Pages are built by the service only when the model reports no pages yet.
			if(rooms.GetPageNum() <= 0)
			{
				roomService.SetPageRooms();
			}

			dispatcher.Set("SelectRooms", rooms.GetPageRooms(rooms.GetPageIndex()).ToArray());

			if (roomSelectPaginatorView != null)
			{
				dispatcher.Set(roomSelectPaginatorView.pathOfTotalCount, rooms.GetPageRooms(rooms.GetPageIndex()).Count);
			}
			dispatcher.Notify();

			// Thumbnails are refreshed for the rooms that the service model returns for
			// GetPageRooms(0).
			foreach (var room in roomService.Rooms.GetPageRooms(0))
			{
				room.SetThumbnail();
			}

			// Page tabs numbered above the page count are hidden; with 2 pages, tabs 1 and 2 stay
			// visible and tab 3 is hidden.
			foreach (var listItem in CommonFunc.GetAllChild<ListItem>(roomPage))
			{
				listItem.gameObject.SetActive(listItem.number <= rooms.GetPageNum());
			}
		}

		/// <summary>
		///家具選択のOn、Off
		/// </summary>
		public IEnumerator OnClickListButton()
		{
			// OnTapGirdGlobal is called with true before the action and with false after it; every
			// OnClick coroutine below uses the same pairing.
			OnTapGirdGlobal(true);

			// When the list is about to open, the expansion and room select buttons are hidden,
			// any selected interior is fixed or has its move canceled, and the net usage counts
			// are dispatched with the room cleared.
			if (!menuButton.IsActive())
			{
				if(roomExpansionButton != null)
				{
					roomExpansionButton.gameObject.SetActive(false);
				}
				if(selectMenuButton != null)
				{
					selectMenuButton.Hide();
				}

				ForceFixRoomRoutine();
				dispatcher.Set("Room", null);
				dispatcher.Set("usingIds", getCurrentUsingItemIds());
				dispatcher.Notify();
			}

			ItemListToggleControll();

			OnTapGirdGlobal(false);
			yield break;
		}

		/// <summary>
		///部屋追加
		/// </summary>
		public IEnumerator OnClickRoomExpansionButton()
		{
			OnTapGirdGlobal(true);

			yield return StartCoroutine(RoomExpansion());

			OnTapGirdGlobal(false);
		}

		/// <summary>
		///作成済部屋選択
		/// </summary>
		public IEnumerator OnClickRoomSelectMenuButton()
		{
			OnTapGirdGlobal(true);

			yield return StartCoroutine(ShowRoomSelectMenu());

			OnTapGirdGlobal(false);
		}

		/// <summary>
		///作成済部屋選択ページから部屋を決定して現在部屋の保存処理
		/// </summary>
		public virtual IEnumerator OnClickSaveButton()
		{
			OnTapGirdGlobal(true);
			
			yield return StartCoroutine(SaveRoomRoutine());

			OnTapGirdGlobal(false);

			if( interiorSaveDTManager.IsShow())
			{
				interiorSaveDTManager.Show(null);
			}
			yield break;
		}
		
		/// <summary>
		///部屋すべてを外す
		/// </summary>
		public virtual void OnClickAllClearButton()
		{
			StartCoroutine(AllClearRoutine());
		}

		/// <summary>
		///おかわり設定をした部屋をセットする
		/// </summary>
		public IEnumerator OnClickMySetRoom(int id)
		{
			OnTapGirdGlobal(true);

			yield return StartCoroutine(MySetRoomChange(id));
			
			OnTapGirdGlobal(false);

			yield break;
		}

		/// <summary>
		///他の部屋に変更する
		/// </summary>
		public IEnumerator OnClickRoomChange(int id)
		{
			OnTapGirdGlobal(true);

			yield return StartCoroutine(RoomChange(id));
			
			OnTapGirdGlobal(false);

			yield break;
		}

		/// <summary>
		///ルームページを変更する
		/// </summary>
		public IEnumerator OnClickRoomListPageChange(int id)
		{
			OnTapGirdGlobal(true);

			yield return StartCoroutine(RoomListPageChange(id));
			
			OnTapGirdGlobal(false);

			yield break;
		}

		#region 全部外す
		/// <summary>
		/// 全て外す処理
		/// </summary>
		private IEnumerator AllClearRoutine()
		{
			// The OK action removes every top-level interior, marks the room as changed and
			// restores the non-editing buttons; cancelling leaves the room as it was.
			Action okButtonAction = () =>
			{
				RemoveAllInterior();
				isChanged = true;
				EditButtonsVisibleControll(false);
				ActionButtonsVisibleControll(true);
			};
			var reqConfirm = ControllerRequest.Create(
				new object[]{
					"OkButtonAction", okButtonAction
					});
			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(confirmAllClearDialogPrefab, reqConfirm, Root2D));
		}
		#endregion

		#region おかわり処理
		/// <summary>
		/// おかわり内容変更
		/// </summary>
		public IEnumerator MySetRoomChange(int id)
		{
			// isCancelConfirm, read after ActionConfirmDialog, ends the routine before any request
			// is sent.
			yield return StartCoroutine(ActionConfirmDialog(string.Format(Localization.Localize("Room_MySet_Message"), rooms.GetRoom(id).name)));
			if (isCancelConfirm)
			{
				yield break;
			}

			bool onSuccess = false;
			Action onComplete = () =>
			{
				onSuccess = true;
			};

			// onSuccess is set only when the service calls onComplete; rooms is re-read from the
			// service whether or not the request succeeded.
			yield return StartCoroutine(roomService.RequestSelect(id, onComplete));
			RoomsSynchronism();
			
			if (!onSuccess)
			{
				yield break;
			}

			Arguments arguments = new Arguments();
			// On success the newly chosen room is stored in the scene-load update cache under
			// MyRoom, and the interior data held by roomInitializer is cleared.
			arguments.Set<App.Model.Interior.Room>(rooms.GetRoom(rooms.selected_id));
			cache_sceanLoad_update.Set(CommonEnum.UpdateType.MyRoom, arguments);
			roomInitializer.ClearMyInteriorData();
			dispatcher.Notify();
			yield break;
		}
		#endregion

		#region ルーム選択メニュー
		/// <summary>
		/// 作成済部屋選択メニュー制御
		/// </summary>
		public IEnumerator ShowRoomSelectMenu()
		{
			// An interior still being edited is fixed first, or has its move canceled if it cannot
			// be placed, before the menu toggles.
			if (grid.activeSelf)
			{
				ForceFixRoomRoutine();
			}
			// The confirm and thumbnail work runs only when opening the menu, because the same
			// routine also closes it through OnToggle.
			if (!selectMenuButton.IsActive())
			{
				if (isChanged)
				{
					yield return StartCoroutine(ActionConfirmDialog(Localization.Localize("Room_Change_Confirm_Message")));
					if (isCancelConfirm)
					{
						yield break;
					}
					yield return StartCoroutine(ReloadRoom());
				}

				int originId = selectedId;

				bool isThumbnailCreate = false;
				// When no keys have failed yet, the whole cache is loaded first. Each id that then
				// fails is rebuilt by loading that room and writing its thumbnail. For example,
				// with failed keys 4 and 7, rooms 4 and 7 are reloaded and captured in turn, and
				// then originId is restored.
				if(cache_thumbnaile.GetFailedKeys().Count <= 0)
				{
					isThumbnailCreate = true;
					cache_thumbnaile.Action(CacheManager.ActionType.Load_All, null);
				}
				List<int> failes = cache_thumbnaile.GetFailedKeys();
				if(failes.Count > 0)
				{
					isThumbnailCreate = true;
					foreach(int id in failes)
					{
						SetSelectedId(id);
						yield return StartCoroutine(ReloadRoom());
						yield return StartCoroutine(WriteThumbnail());
					}
				}

				// isThumbnailCreate is set whenever Load_All ran or rooms were rebuilt, so in both
				// cases the original room is drawn again.
				if(isThumbnailCreate)
				{
					SetSelectedId(originId);
					yield return StartCoroutine(ReloadRoom());
				}
			}

			if (Global.RoomsMasterService.master == null)
			{
				yield return StartCoroutine(Global.RoomsMasterService.RequestMaster());
			}

			// ボタンの処理
			if(roomExpansionButton != null)
			{
				// Evaluated before OnToggle: the button shows only when the menu is about to open,
				// the unlock limit is not reached and the server config does not block expansion.
				roomExpansionButton.gameObject.SetActive(
					!selectMenuButton.IsActive() &&
					!roomService.IsUnlockMax() &&
					!SyServerConfig.isBlockRoomExpansion
				);
			}
			if(!selectMenuButton.IsActive())
			{
				menuButton.Hide();
				UpdateRoomSelectMenuView();
			}

			selectMenuButton.OnToggle();
			// roomInitializer, the action buttons and the save button follow the menu state after
			// the toggle; they are all off while the menu is open.
			roomInitializer.enabled = !selectMenuButton.IsActive();
			ActionButtonsVisibleControll(!selectMenuButton.IsActive());
			saveButtonToggle.gameObject.SetActive(!selectMenuButton.IsActive());

			// Tries the tutorial dialog with id 16 after every toggle.
			yield return StartCoroutine(TutorialFuncManager.TryLoadDialogModalById(16));
			yield break;
		}
		#endregion

		#region ルーム切り替え処理
		/// <summary>
		/// roomsの親を同期
		/// </summary>
		public void RoomsSynchronism()
		{
			// Called after each service request in this class, so rooms points at the service's
			// current model.
			rooms = roomService.Rooms;
		}

		/// <summary>
		/// ルーム内容変更
		/// </summary>
		public IEnumerator RoomChange(int id)
		{
			if (isChanged)
			{
				yield return StartCoroutine(ActionConfirmDialog(Localization.Localize("Room_Change_Confirm_Message")));
				if (isCancelConfirm)
				{
					yield break;
				}
			}
			// The mask plays from 0 to 1 before the reload and from 1 to 0 after half a second, so
			// the room swap happens behind it; the final one-second wait keeps callers such as
			// RoomExpansion waiting until it ends.
			PlayMaskView(0, 1);
			SetSelectedId(id);
			yield return StartCoroutine(ReloadRoom());
			UpdateRoomSelectMenuView();
			yield return new WaitForSeconds(0.5f);
			PlayMaskView(1, 0);
			isChanged = false;
			yield return new WaitForSeconds(1f);
		}

		/// <summary>
		/// ルーム再描画
		/// </summary>
		public IEnumerator ReloadRoom()
		{
			// Rebuilding drops pending edits: both id lists and the edit mode are reset, and
			// isChanged is cleared before the room for selectedId is drawn again, so unsaved
			// placements are lost.
			selectedItemIds = new List<int>();
			removedItemIds = new List<int>();
			SetEditMode(false);
			Room room = rooms.GetRoom(selectedId);
			if (inputRoomTitle != null)
			{
				inputRoomTitle.text = room.name;
			}
			roomInitializer.InitGrid();
			isChanged = false;
			yield return StartCoroutine(roomInitializer.UpdateViewSync(room));
		}

		public IEnumerator RoomListPageChange(int number)
		{
			RoomsSynchronism();

			// Moves roomPageTabFocus by 60 units per page step; going from page 1 to page 3 shifts
			// it by 120.
			int difference = number - rooms.page_number;

			rooms.page_number = number;

			roomPageTabFocus.transform.localPosition =
				new Vector3(
					roomPageTabFocus.transform.localPosition.x + 60 * difference,
					roomPageTabFocus.transform.localPosition.y,
					roomPageTabFocus.transform.localPosition.z
			);

			// The room list is filled from GetPageRooms(0) after page_number has been updated.
			dispatcher.Set("SelectRooms", rooms.GetPageRooms(0).ToArray());

			if (roomSelectPaginatorView != null)
			{
				dispatcher.Set(roomSelectPaginatorView.pathOfTotalCount, rooms.GetPageRooms(0).Count);
			}

			dispatcher.Notify();
			yield break;
		}
		#endregion

		#region 部屋解放処理
		/// <summary>
		/// 部屋解放
		/// </summary>
		public IEnumerator RoomExpansion()
		{
			// Unlocking runs in this order: an availability check with an alert, a confirm if
			// there are unsaved changes, a cost confirm, and then the unlock request; any cancel
			// stops the routine before the request.
			if (!roomService.CanUnlock())
			{
				var reqDone = ControllerRequest.Create(
					new object[]{
						"Text", roomService.UnlockImpossibleMessage().numMessageText
						});
				yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(alertDialogPrefab, reqDone, Root2D));
				yield break;
			}

			if (isChanged)
			{
				yield return StartCoroutine(ActionConfirmDialog(Localization.Localize("Room_Unlock_Confirm_Message")));
				if (isCancelConfirm)
				{
					yield break;
				}
			}

			ControllerRequest request = ControllerRequest.Create(new object[]{
				"ConsumptionConfirmMessage", roomService.GetConsumptionConfirmMessage()
			});

			{
				// コスト確認実行
				yield return StartCoroutine(ActionConsumptionConfirmDialog(request));
			}

			// キャンセル時アンロック処理停止
			if (isCancelConfirm) {
				yield break;
			}

			// elapsed時間でアンロックの可否変わるのでコスト確認後の時点でリクエスト
			bool onSuccess = false;

			Action onComplete = () =>
			{
				onSuccess = true;
			};

			yield return StartCoroutine(roomService.RequestUnlock(onComplete));
			RoomsSynchronism();
			// On success the header currency is refreshed, the new room is opened and captured,
			// the room page moves to its page, and the furniture list and select menu are reloaded
			// before the completion alert.
			if (onSuccess)
			{
				HeaderNavi.GetInstance().UpdatePeco(Global.UserService.OwnUser.peco);
				// ルーム切り替え
				yield return StartCoroutine(RoomChange(roomService.lastUnlockRoomId));
				// サムネ書き換え
				yield return StartCoroutine(WriteThumbnail());
				// ページ戻し処理
				StartCoroutine(RoomListPageChange(rooms.GetPageIndex(selectedId)));
				// ページ再描画
				yield return StartCoroutine(LoadPaginator(1, paginatorView.maxListNum, null, true));
				// 選択メニュー変更
				UpdateRoomSelectMenuView();

				var reqDone = ControllerRequest.Create(
					new object[]{
						"Text", roomService.GetUnlockCompleteMessage()
					});

				yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(alertDialogPrefab, reqDone, Root2D));
			}
		}
		#endregion

		#region 保存
		/// <summary>
		/// DBに保存
		/// </summary>
		protected virtual IEnumerator SaveRoomRoutine()
		{
			// The title is checked first: an empty title, or one the InputService flags as
			// containing emoji, shows an alert and ends without saving.
			if(inputRoomTitle != null)
			{
				if(inputRoomTitle.text == string.Empty)
				{
					var reqDone = ControllerRequest.Create(
						new object[]{
							"Text", Localization.Localize("Room_NameSave_EmptyError_Message")
						});
					yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(alertDialogPrefab, reqDone, Root2D));
					yield break;
				}
				var inputService = new InputService();
				yield return StartCoroutine(inputService.CheckString(inputRoomTitle.text));
				if(inputService.HasEmoji())
				{
					var reqDone = ControllerRequest.Create(
						new object[]{
							"Text", Localization.Localize("Room_NameSave_MatchError_Message")
						});
					yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(alertDialogPrefab, reqDone, Root2D));
					yield break;
				}
			}

			// roomInitializer is disabled for the dialogs and the commit, and it is enabled again
			// at the end whether or not the player confirmed.
			roomInitializer.enabled = false;
			
			bool isOk = false;

			Action okButtonAction = () => {};

			var reqConfirm = ControllerRequest.Create(
				new object[]{
					"Text", SAVE_CONFIRM_TEXT,
					"OkButtonAction", okButtonAction
				});

			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(confirmDialogPrefab.gameObject, reqConfirm, Root2D
			, delegate(DialogController dialog) {
				// The result is read in the dialog's close callback; the OK action itself does
				// nothing.
				isOk = (dialog as ConfirmDialogController).IsOk();
			}));

			// OKされた時の保存処理
			if (isOk)
			{
				yield return StartCoroutine(SaveRoomCommitRoutine());

				var reqDone = ControllerRequest.Create(
					new object[]{
						"Text", SAVE_DONE_TEXT
					});
				yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(alertDialogPrefab, reqDone, Root2D));
				roomInitializer.RefreshSharedTexture();
				isChanged = false;
				saveButtonToggle.Switch(false);
				// When the saved room is not the player's chosen room, MySetRoomChange asks
				// whether to choose it; otherwise roomInitializer stores the current interior
				// data.
				if (selectedId != rooms.selected_id)
				{
					yield return StartCoroutine(MySetRoomChange(selectedId));
				}
				else
				{
					roomInitializer.SaveMyInteriorData();
				}
			}

			roomInitializer.enabled = true;
		}

		/// <summary>
		/// 部屋保存のコミット部分
		/// </summary>
		public IEnumerator SaveRoomCommitRoutine()
		{
			// UpdateRoomsData must run before RequestSave so that rooms carries the current layout
			// and title.
			roomInitializer.RefreshSharedTexture();
			UpdateRoomsData();
			
			// 名前をつける
			if (inputRoomTitle != null)
			{
				rooms.GetRoom(selectedId).name = inputRoomTitle.text;
			}

			yield return StartCoroutine(roomService.RequestSave(rooms));
			RoomsSynchronism();
			
			if (Global.SceneManager.IsErrorChangeScene)
			{
				// エラーが有った場合シーンはLoadされるので処理をここで止める 一応
				roomInitializer.ClearMyInteriorData();
				yield break;
			}

			yield return StartCoroutine(WriteThumbnail());

			// 所持数減らす処理
			Global.UserService.OwnUser.rooms = rooms;
			// Pending ids are sent once to UpdateNumEquip and then cleared, so a later save does
			// not apply them again; the furniture list is then reloaded and notified.
			if (selectedItemIds.Count > 0 || removedItemIds.Count > 0)
			{

				Global.InteriorItemService.UpdateNumEquip(selectedItemIds, removedItemIds);
				selectedItemIds = new List<int>();
				removedItemIds = new List<int>();
				yield return StartCoroutine(LoadPaginator(1, paginatorView.maxListNum, null, true));
				dispatcher.Notify();
			}
		}
		#endregion

		#region 家具配置処理
		public void OnClickFixButton()
		{
			FixRoomRoutine();
		}

		private  bool HasEditingInterior()
		{
			return roomInitializer.CurrentSelectedInterior != null;
		}

		/// <summary>
		/// Leaves edit state when another action starts: a placeable item is fixed in place,
		/// otherwise its move is canceled. FixRoomRoutine differs only in keeping an unplaceable
		/// item selected.
		/// </summary>
		protected void ForceFixRoomRoutine()
		{
			if(!HasEditingInterior())
			{
				return;
			}
			if(!roomInitializer.CurrentSelectedInterior.Placeable) {
				CancelMoveRoutine();
				return;
			}
			roomInitializer.CurrentSelectedInterior.FixPosition();
			roomInitializer.CurrentSelectedInterior = null;
			roomInitializer.SetDefaultStatus();
			isChanged = true;
			EditButtonsVisibleControll(false);
			ActionButtonsVisibleControll(true);
		}

		protected void FixRoomRoutine()
		{
			if(!HasEditingInterior())
			{
				return;
			}
			if(!roomInitializer.CurrentSelectedInterior.Placeable)
			{
				return;
			}
			roomInitializer.CurrentSelectedInterior.FixPosition();
			roomInitializer.CurrentSelectedInterior = null;
			roomInitializer.SetDefaultStatus();
			isChanged = true;
			EditButtonsVisibleControll(false);
			ActionButtonsVisibleControll(true);
		}

		public void OnClickCancelButton()
		{
			CancelMoveRoutine();
		}

		/// <summary>
		/// Needs a selected interior, because CurrentSelectedInterior is used without a check;
		/// ForceFixRoomRoutine calls this only after HasEditingInterior. When CancelMove returns
		/// false, the item is removed as if the remove button had been pressed.
		/// </summary>
		protected void CancelMoveRoutine()
		{
			if (!roomInitializer.CurrentSelectedInterior.CancelMove())
			{
				OnClickRemoveButton();
			}
		}
		#endregion

		#region 家具一覧表示
		/// <summary>
		/// Net count per item id: +1 for each entry in selectedItemIds and -1 for each entry in
		/// removedItemIds. For selected [5, 5] and removed [5, 7], the result is {5: 1, 7: -1}.
		/// </summary>
		private Dictionary<int, int> getCurrentUsingItemIds()
		{
			var usingIds = new Dictionary<int, int>();
			if (selectedItemIds.Count > 0)
			{
				foreach (var id in selectedItemIds)
				{
					if (usingIds.ContainsKey(id))
					{
						usingIds[id]++;
					}
					else
					{
						usingIds[id] = 1;
					}
				}
			}
			if (removedItemIds.Count > 0)
			{
				foreach (var id in removedItemIds)
				{
					if (usingIds.ContainsKey(id))
					{
						usingIds[id]--;
					}
					else
					{
						usingIds[id] = -1;
					}
				}
			}

			return usingIds;
		}

		/// <summary>
		///家具候補群の表示切替
		/// </summary>
		public void ItemListToggleControll()
		{
			// menuButton active means the list is open; while it is open, room touches, the action
			// buttons and the save button are off. OnClickInteriorIcon relies on
			// roomInitializer.enabled being false at that point.
			menuButton.OnToggle();
			roomInitializer.enabled = !menuButton.IsActive();
			ActionButtonsVisibleControll(!menuButton.IsActive());
			saveButtonToggle.gameObject.SetActive(!menuButton.IsActive());
		}

		/// <summary>
		///部屋の操作アイコンの表示切替
		/// </summary>
		public void ActionButtonsVisibleControll(bool isActive)
		{
			// The flag is true only when no interior is selected, and the three buttons are shown
			// only then. isActive then switches them, and save is switched on only when there are
			// unsaved changes.
			bool isInteriorEditing = !HasEditingInterior();

			saveButtonToggle.gameObject.SetActive(isInteriorEditing);
			shopButtonToggle.gameObject.SetActive(isInteriorEditing);
			allClearButtonToggle.gameObject.SetActive(isInteriorEditing);

			saveButtonToggle.Switch(isActive && isChanged);
			shopButtonToggle.Switch(isActive);
			allClearButtonToggle.Switch(isActive);
			HeaderNavi.GetInstance().SwitchSceneBackButton(isActive);
		}
		#endregion

		#region 家具一覧ページ切り換え

		protected IEnumerator LoadPaginator(int page, int perpage, Action onComplete = null, bool isReload = false)
		{
			// The type is captured before the request. If a newer filter changes
			// currentInteriorType while the request waits, the results are dropped so they cannot
			// overwrite the newer list. Values are set on the dispatcher here, and notifying is
			// left to the caller.
			var interiorType = currentInteriorType;
			var itemType = !string.IsNullOrEmpty(interiorType) && interiorType != "all" ? currentInteriorType : null;
			yield return StartCoroutine(Global.InteriorItemService.RequestPaginateList(page, perpage, itemType, isReload));

			if(currentInteriorType != interiorType)
			{
				yield break;
			}

			dispatcher.Set("InteriorItems", Global.InteriorItemService.InteriorPaginator.Items.ToArray());
			dispatcher.Set(paginatorView.pathOfTotalCount, Global.InteriorItemService.InteriorPaginator.Total);

			if (onComplete != null)
			{
				onComplete();
			}
		}
		
		/// <summary>
		///家具候補群のフィルター切り替え
		/// </summary>
		public IEnumerator FilterInteriorItemList(string interiorTypeStr)
		{
			// Choosing the type that is already shown does nothing.
			if (currentInteriorType == interiorTypeStr)
			{
				yield break;
			}
			currentInteriorType = interiorTypeStr;

			yield return StartCoroutine(LoadPaginator(1, paginatorView.maxListNum, null));
			dispatcher.Notify();
		}

		public IEnumerator GetFilterInteriorItemCount(string interiorTypeStr)
		{
			// Counts a type by requesting one page of size one and taking its item count, so the
			// stored value is 0 when the type has no items. currentInteriorType is switched for
			// the request so LoadPaginator uses this type, and then it is restored.
			if (interiorCounts.ContainsKey(interiorTypeStr)) {
				yield break;
			}

			var tmpTypeStr = currentInteriorType;

			currentInteriorType = interiorTypeStr;

			yield return StartCoroutine(LoadPaginator(1, 1, null));
			
			interiorCounts.Add(interiorTypeStr, Global.InteriorItemService.InteriorPaginator.Items.Count);
			currentInteriorType = tmpTypeStr;
		}

		#endregion

		#region タブの状態管理
		/// <summary>
		/// フィルターボタンの表示を変える
		/// </summary>
		public void ChangeButtonOnButtonLocation(GameObject go)
		{
			// Moves the tab highlight to the tapped button's x, with y fixed at -3.
			tabFocus.transform.localPosition = new Vector3(go.transform.localPosition.x, -3, 0);
		}

		/// <summary>
		/// フィルターボタンのパネルを変更する
		/// </summary>
		public IEnumerator ChangeFilterButtonPanel(string tabNumberStr)
		{
			// パネルの表示を切り替える
			foreach (var targetPanel in PanelFilterbuttons)
			{
				targetPanel.SetActive(false);
			}

			// tabNumberStr must parse to an index inside PanelFilterbuttons and to a key of
			// tabNumberDefaulutInteriorTypes.
			var tabNumber = int.Parse(tabNumberStr);

			PanelFilterbuttons[tabNumber].SetActive(true);

			yield return StartCoroutine(CheckContainInterior(tabNumber));

			Vector3 tabPisiton = (tabNumber == 0) ? defaultPositionTabGenre : defaultPositionTabType;
			tabFocus.transform.localPosition = tabPisiton;
			string interiorTypeStr = tabNumberDefaulutInteriorTypes[tabNumber];
			yield return StartCoroutine(FilterInteriorItemList(interiorTypeStr));
		}

		private IEnumerator CheckContainInterior(int tabNumber)
		{
			// Every button is first enabled again and tinted white, then disabled and greyed when
			// it leads to no items.
			foreach (var button in PanelFilterbuttons[tabNumber].GetComponentsInChildren<ControllerEventButton>())
			{
				button.collider.enabled = true;
				UISprite sprite = button.GetComponentInChildren<UISprite>();
				if (sprite != null)
				{
					sprite.color = Color.white;
				}
				// A type button whose argument is not "0" is disabled when the cached count for
				// its type is zero.
				if (button.Argument != "0" && button.MethodName == "FilterInteriorItemList")
				{
					yield return StartCoroutine(GetFilterInteriorItemCount(button.Argument));
					if (interiorCounts[button.Argument] == 0)
					{
						button.collider.enabled = false;
						if (sprite != null)
						{
							sprite.color = Color.gray;
						}
					}
				}
				else if (button.Argument != "0" && button.MethodName == "ChangeFilterButtonPanel")
				{
					// A tab button is disabled unless some type button on the panel it opens,
					// inactive ones included, has a nonzero count; the search stops at the first
					// one found.
					bool hasInterior = false;
					foreach(ControllerEventButton b in PanelFilterbuttons[int.Parse(button.Argument)].GetComponentsInChildren<ControllerEventButton>(true))
					{
						if(b.Argument != "0" && b.MethodName == "FilterInteriorItemList")
						{
							yield return StartCoroutine(GetFilterInteriorItemCount(b.Argument));
							if(interiorCounts[b.Argument] != 0)
							{
								hasInterior = true;
								break;
							}
						}
					}
					if (!hasInterior)
					{
						button.collider.enabled = false;
						if (sprite != null)
						{
							sprite.color = Color.gray;
						}
					}
				}
			}
		}
		#endregion

		#region 家具の操作アイコンの表示を切り替える
		/// <summary>
		/// 家具エディットのボタンの可視制御
		/// </summary>
		public void EditButtonsVisibleControll(bool isShow)
		{
			if (grid != null) {
				grid.SetActive(isShow);
			}
			panelEditButtons.SetActive(isShow);
		}

		public void OnDragVisibleControll(bool isDragging)
		{
			// Only the edit buttons are hidden while dragging; grid keeps its state.
			panelEditButtons.SetActive(!isDragging);
		}

		/// <summary>家具選択時のcallback</summary>
		/// <param name="item">選択した家具Object</param>
		public void InteriorSelected(InteriorItem item)
		{
			ActionButtonsVisibleControll(false);
			EditButtonsVisibleControll(true);
			// If the furniture list is open when an item is picked, it is closed.
			if (menuButton.IsActive())
			{
				ItemListToggleControll();
			}
		}

		/// <summary>家具を離した時にcallback</summary>
		public void InteriorReleased()
		{
			EditButtonsVisibleControll(false);
		}
		#endregion

		#region 家具選択候補のアイコンを押した時の処理

		/// <summary>
		/// 家具候補選択
		/// </summary>
		public IEnumerator OnClickInteriorIcon(App.Model.ItemBox.IBoxItem interiorItem)
		{
			// 家具選択モード中は選択できないのでリターン
			if (roomInitializer.enabled) {
				yield break;
			}

			// The placement limit applies only to movable items; walls and floors skip this check.
			if (!interiorItem.isInteriorUnmovable() && !roomInitializer.CanSetInterior())
			{
				var req = ControllerRequest.Create(
					new object[]{
						"Text", MAX_INTERIOR_TEXT
					});
				StartCoroutine(Global.SceneManager.InstantiateDialogModal(alertDialogPrefab, req, Root2D));
				yield break;
			}

			if (interiorItem.isInteriorUnmovable())
			{
				// 選択した家具が動かせない家具(床、壁紙)の場合処理
				int oldId = interiorItem.type == "30101" ? roomInitializer.getItemIdWall() : roomInitializer.getItemIdFloor();
				int newId = int.Parse(interiorItem.item_id);
				if (oldId == newId)
				{
					yield break;
				}
				yield return StartCoroutine(roomInitializer.SetInterior(RoomItem.CreateFromIboxItem(interiorItem, false)));

				roomInitializer.ReplaceWallFloor(RoomItem.CreateFromIboxItem(interiorItem, false));
				selectedItemIds.Add(newId);
				removedItemIds.Add(oldId);
				dispatcher.Set("Room", null);
				dispatcher.Set("usingIds", getCurrentUsingItemIds());
				dispatcher.Notify();
			}
			else
			{
				// A movable item is generated and selected, the list is closed and the edit
				// buttons are shown, so the player can position it next.
				yield return StartCoroutine(SetInteriorCommon(interiorItem, true));
				selectedItemIds.Add(int.Parse(interiorItem.item_id));
				roomInitializer.enabled = true;
				ItemListToggleControll();
				EditButtonsVisibleControll(true);
				ActionButtonsVisibleControll(false);
			}

			isChanged = true;

			yield return new WaitForFixedUpdate();
		}

		/// <summary>実際の設定処理（壁紙と床）</summary>
		protected IEnumerator SetInteriorWallOrFloor(App.Model.ItemBox.IBoxItem interiorItem)
		{
			yield return StartCoroutine(roomInitializer.SetInterior(RoomItem.CreateFromIboxItem(interiorItem, false)));
		}

		/// <summary>実際の設定処理（壁紙と床を除いた家具）</summary>
		protected IEnumerator SetInteriorCommon(App.Model.ItemBox.IBoxItem interiorItem, bool fromList = false)
		{
			// New items start at (6, 6, 0) and are selected right away.
			var startPosition = new Vector3(6.0f, 6.0f, 0.0f);
			InteriorItem item = roomInitializer.GenerateInterior(int.Parse(interiorItem.item_id), true, startPosition, fromList);
			roomInitializer.Select(item);
			yield break;
		}
		#endregion

		#region 個々の編集の処理
		/// <summary>
		/// 家具を外す
		/// </summary>
		public void OnClickRemoveButton()
		{
			RemoveEditingInterior();
		}

		protected void RemoveEditingInterior()
		{
			// Removes the selected item together with its children, then returns to the
			// non-editing button layout.
			RemoveInteriorRoutine(roomInitializer.CurrentSelectedInterior);
			EditButtonsVisibleControll(false);
			ActionButtonsVisibleControll(true);
		}

		private void RemoveAllInterior()
		{
			// GetComponentsInChildren also returns nested items, which are removed through their
			// parent, so items resting on another item are skipped here.
			foreach (var interior in roomInitializer.InteriorParent.GetComponentsInChildren<InteriorItem>())
			{
				if (interior != null && !interior.HasParent()) {
					RemoveInteriorRoutine(interior);
				}
			}
		}

		/// <summary>家具を外す時の処理</summary>
		protected void RemoveInteriorRoutine(InteriorItem item)
		{
			if(item == null)
			{
				return;
			}

			// GetComponentsInChildren includes the item itself, hence the identity check;
			// descendants are removed before the item. Each removal adds its data id to
			// removedItemIds and clears the selection, and Unity destroys the object at the end of
			// the frame.
			InteriorItem[] itemsInChildren = item.gameObject.GetComponentsInChildren<InteriorItem>();
			foreach (var itemInChildren in itemsInChildren)
			{
				if (item != itemInChildren)
				{
					RemoveInteriorRoutine(itemInChildren);
				}
			}

			removedItemIds.Add(item.InteriorData.id);
			UnityEngine.Object.Destroy(item.gameObject);
			roomInitializer.CurrentSelectedInterior = null;
			roomInitializer.SetDefaultStatus();
			isChanged = true;
		}

		/// <summary>
		/// 家具を反転する
		/// </summary>
		public void OnClickFlipButton()
		{
			StartCoroutine(FlipInteriorRoutine(false));
		}

		protected IEnumerator FlipInteriorRoutine(bool isCancel)
		{
			// isCancel is not read; the flip acts on the selected interior, which must exist.
			roomInitializer.CurrentSelectedInterior.FlipInterior();
			yield break;
		}
		#endregion

		#region 最終選択場面へ戻るボタンを押したときの処理
		public IEnumerator OnClickRestaurantButton()
		{
			yield return StartCoroutine(ConfirmToLocation("My"));
		}
		
		/// <summary>
		/// ショップボタン
		/// </summary>
		public IEnumerator OnClickShopButton()
		{
			yield return StartCoroutine(ConfirmToLocation("ShopInterior"));
		}

		/// <summary>
		/// With unsaved changes, the no-save tutorial runs if due and a confirm names the
		/// destination. The scene loads when nothing has changed or OK is chosen, after all
		/// resources held by SyResources are released.
		/// </summary>
		protected IEnumerator ConfirmToLocation(string locationTo)
		{
			// 対象のシーン名が存在しなければ、そのまま帰る
			if (!locationSceneNames.ContainsKey(locationTo)) {
				yield break;
			}

			bool isOk = false;
			if (isChanged)
			{
				// 確認ダイアログ出す前にまずチュートリアルのゲーム保存確認を出す。
				if(interiorNoSaveDTManager.IsShow()) {
					interiorNoSaveDTManager.Show(null);
				}

				string sceneStr = string.Format(LOAD_CONFIRM_TEXT, locationSceneNames[locationTo]);
				var req = ControllerRequest.Create(
					new object[]{
						"Text", sceneStr
					});

				yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(confirmDialogPrefab.gameObject, req, Root2D
				, delegate(DialogController dialog) {
					isOk = (dialog as ConfirmDialogController).IsOk();
				}));
			}

			if (!isChanged || isOk)
			{
				SyResources.Instance.ReleaseAll();
				Global.SceneManager.LoadScene(locationTo);
			}
		}

		protected void SetEditMode(bool isEdit)
		{
			intInteriorEditMode = isEdit ? 1 : 0;
		}

		protected bool IsEditing()
		{
			return intInteriorEditMode == 1;
		}

		/// <summary>
		/// キャンセルしたか保存するか確認
		/// </summary>
		public IEnumerator ActionConsumptionConfirmDialog(ControllerRequest request)
		{
			// isCancelConfirm is reset before the dialog and set only by its cancel action, so
			// callers read it after this coroutine ends.
			isCancelConfirm = false;

			Action callback = () =>
			{
				isCancelConfirm = true;
			};

			request.Set("CancelButtonAction", callback);

			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(consumptionConfirmDialogController.gameObject, request, null, null, null));
		}

		/// <summary>
		/// サムネイル書き換え
		/// </summary>
		public IEnumerator WriteThumbnail()
		{
			// Camera2D is turned off and the frame is finished before the write, and it is turned
			// on again afterwards. On completion, that room's cache entry is reloaded and its
			// thumbnail is set again.
			Camera2D.enabled = false;
			yield return new WaitForEndOfFrame();

			Arguments arguments = new Arguments();
			arguments.Set<CommonEnum.KeyType, List<int>>(CommonEnum.KeyType.Target, new List<int>() { selectedId });

			Action onThumbnailWriteComplete = () => {
				cache_thumbnaile.Action(CacheManager.ActionType.Load_Unit, arguments);

				rooms.GetRoom(selectedId).UnLockThumbnailLoadLocal();
				rooms.GetRoom(selectedId).SetThumbnail();
			};

			yield return StartCoroutine(Global.ThumbnailManager.Write(CommonEnum.Category.Thumbnail_Room, selectedId, null, onThumbnailWriteComplete));

			Camera2D.enabled = true;

			yield break;
		}
		#endregion
		
		protected override bool TryBackScene()
		{
			// Starts the same confirmed return to My as the restaurant button and reports the back
			// action as handled at once; the scene change happens later, inside the coroutine.
			StartCoroutine(ConfirmToLocation("My"));

			return true;
		}
	}
}
