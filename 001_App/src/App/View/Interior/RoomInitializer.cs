/*
 * Builds and edits a room made of interior items on three occupancy grids: a 15×15×20 floor grid
 * and one grid each for the right and left walls. A list of InteriorData, taken from saved prefs
 * or from a server Room, is handled in order. Entries of type "30101" and "30102" swap the wall
 * and floor textures, and every other entry is instantiated from a template under interiorParent.
 * In non-editable rooms, one static texture atlas is packed before any items are created, and each
 * item then draws from it. In editable rooms, Update turns clicks into selection through Select
 * and turns held input into drags on the items. The items report their cells back through the
 * Init/Check/Unset grid methods. GenerateRoomDataJson writes the current room back to JSON,
 * listing the wall, then the floor, then root items, then child items.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Linq;
using System;
using System.Collections;
using App.Controller;
using App.Model.Interior;
using App.Model;

namespace App.View.Interior {
	//-----------------
	/// <summary>
	/// インテリアを初期化する処理
	/// インテリア追加,設置,交換,削除の処理
	/// </summary>
	public class RoomInitializer : ViewBase {
		private const int TRY_LUCKY_BOX_PUT_NUM = 20;


		public const int INTERIOR_MAX_NUM = 40; // 設置できるインテリア数
		/// <summary>
		/// Size of one grid step in local units, used by GetPositionByGrid.
		/// </summary>
		private const float gridOffset = 32;
		private const float gridHalfOffset = gridOffset * 0.5f;
		private const float heightOffset = 16.0f;
		
		protected const string defalutWallPath = "Images/Default_Interiors_Wall";
		protected const string defalutFloorPath = "Images/Default_Interiors_Floor";
		/// <summary>
		/// These sizes bound every grid array; any index outside 0..size-1 counts as outside the
		/// room.
		/// </summary>
		private const int roomWidth = 15;
		private const int roomDepth = 15;
		private const int roomHeight = 20;

		// 部屋の幅の設定, 0～15
		// 部屋の奥行の設定, 0～15
		// 部屋の高さの設定, 現状ゲーム上20まで、20～
		
		protected Texture defalutWall = null;
		protected Texture defalutFloor = null;
		
		[SerializeField]
		private bool editableRoom;
		protected GameObject luckyBoxObj;		//ラッキーボックス
		/// <summary>
		/// UpdateView checks this flag so repeated updates place at most one lucky box; only
		/// _putLuckyBox sets it.
		/// </summary>
		protected bool isLuckyBoxDeployed = false;	//ラッキーボックスは置かれているか

		/// <summary>
		/// Indexed [x, y, z] with y as depth and z as height; each cell holds the item occupying
		/// it, or null; the wall grids are picked by the item's IsRight.
		/// </summary>
		private InteriorItem[,,] interiorGrid = new InteriorItem[roomWidth, roomDepth, roomHeight];
		private InteriorItem[,,] wallRInteriorGrid = new InteriorItem[roomWidth, roomDepth, roomHeight];
		private InteriorItem[,,] wallLInteriorGrid = new InteriorItem[roomWidth, roomDepth, roomHeight];

		protected int itemIdWall;
		protected int itemIdFloor;

		protected int lastItemId;

		private string fileTail = ".png";
		/// <summary>
		/// Written into the wall and floor entries of GenerateRoomDataJson and updated by
		/// ReplaceWall, ReplaceFloor and ReplaceWallFloor.
		/// </summary>
		private int wallID = 9;
		private int floorID = 10;

		[SerializeField]
		protected MeshRenderer rendererWall;
		/// <summary>
		/// Caches rendererWall.material; in Unity that property returns a per-renderer instance,
		/// which OnDestroy disposes of.
		/// </summary>
		protected Material wallMaterial;
		[SerializeField]
		protected MeshRenderer rendererFloor;
		protected Material floorMaterial;

		[SerializeField]
		protected GameObject message_board;

		[SerializeField]
		protected GameObject LuckyBoxPrefab;	//ラッキーボックス

		[SerializeField]
		protected bool isEditMode;

		/// <summary>
		/// Reset to false when SetInterior starts.
		/// </summary>
		protected bool isSetComplete = false;
		public bool IsSetComplete{
			get{
				return isSetComplete;
			}
		}
		[SerializeField]
		private Transform interiorParent;

		public Transform InteriorParent {
			get {
				return interiorParent;
			}
		}

		[SerializeField]
		private GameObject interiorBase;

		/// <summary>
		/// The atlas state is static, so every instance shares it; a non-null shareTex means the
		/// atlas is already built, and RefreshSharedTexture resets all of these fields.
		/// </summary>
		private static Material sharemat = null;
		private static Texture2D shareTex = null;
		/// <summary>
		/// uvs[i] is the atlas rect for the id at idList[i], because PackTextures returns rects in
		/// input order; a negative id marks the reverse texture.
		/// </summary>
		private static Rect[] uvs;
		private static List<int> idList = new List<int>();
		/// <summary>
		/// Original texture width and height, keyed by the same signed ids as idList.
		/// </summary>
		private static Dictionary<int, Vector2> scaleDict = new Dictionary<int, Vector2>();

        private SceneController sceneController;

		[SerializeField]
		private Camera uiCamera;
		private Collider[] uiColliders;

        /// <summary>
        /// Swaps in fresh, empty arrays; any caller holding the old arrays through the properties
        /// keeps the stale ones.
        /// </summary>
        public void InitGrid()
        {
            interiorGrid =
                new InteriorItem[roomWidth, roomDepth, roomHeight];
            wallRInteriorGrid =
                new InteriorItem[roomWidth, roomDepth, roomHeight];
            wallLInteriorGrid =
                new InteriorItem[roomWidth, roomDepth, roomHeight];
        }

		/// <summary>
		/// Gets the interior grid.
		/// </summary>
		/// <value>The interior grid.</value>
		public InteriorItem[,,] InteriorGrid {
			get {
				return interiorGrid;
			}
		}

		/// <summary>
		/// Gets the R interior grid.
		/// </summary>
		/// <value>The R interior grid.</value>
		public InteriorItem[,,] WallRInteriorGrid {
			get {
				return wallRInteriorGrid;
			}
		}

		/// <summary>
		/// Gets the L interior grid.
		/// </summary>
		/// <value>The L interior grid.</value>
		public InteriorItem[,,] WallLInteriorGrid {
			get {
				return wallLInteriorGrid;
			}
		}

		/// <summary>
		/// Gets the interior item at the specified position on grid.
		/// </summary>
		/// <returns>The <see cref="InteriorItem"/>.</returns>
		/// <param name="position">Position.</param>
		public InteriorItem GriddedItem(Vector3 position) {
			// Position is read as grid coordinates (x width, y depth, z height); for example (2.7,
			// 3, 0) truncates to cell [2, 3, 0].
			if ((float)position.x >= roomWidth || (float)position.y >= roomDepth || (float)position.z >= roomHeight) {
				return null;
			}
			// Negative values are rejected here, because casting something like -0.5 to int would
			// give 0.
			if ((float)position.x < 0 || (float)position.y < 0 || (float)position.z < 0) {
				return null;
			}

			return interiorGrid [(int) position.x, (int) position.y, (int) position.z];
		}

        private SceneController SceneController {
            get {
                // Fetched once on first use and cached afterwards.
                if (null == sceneController) {
                    sceneController = GetController<SceneController> ();
                }
                return sceneController;
            }
        }

		#region Texture

		/// <summary>
		/// Generates the interior atlas.
		/// </summary>
		private void GenerateInteriorAtlas(List<InteriorData> dataList) {
			// Editable rooms never use the atlas, since GenerateInterior falls back to the other
			// Initialize overload for them; once built, the atlas is kept until
			// RefreshSharedTexture.
			if (editableRoom || shareTex != null) {
				return;
			}

			List<Texture2D> textureList = new List<Texture2D>();
			Texture2D tex;
			foreach (var item in dataList) {
				// Wall and floor are drawn by their own renderers, so they are not packed.
				if (item.type == "30101" || item.type == "30102") {
					continue;
				}
				var id = item.id;
				// Keeps an id that appears twice in dataList from being packed twice.
				if (scaleDict.ContainsKey(id)) {
					continue;
				}

				tex = Sy.AssetLoader.Instance.LoadTexture("Interior_Front", id.ToString() + fileTail);
				if (tex == null) {
					continue;
				}
				scaleDict.Add(id, new Vector2(tex.width, tex.height));

				textureList.Add(tex);
				idList.Add(id);

				// The reverse image is stored under the negated id; if it fails to load, the front
				// image stays packed on its own.
				if (HasReverseTexture(id)) {
					tex = Sy.AssetLoader.Instance.LoadTexture("Interior_Reverse", id.ToString() + fileTail);
					if (tex == null) {
						continue;
					}
					scaleDict.Add(-id, new Vector2(tex.width, tex.height));
					textureList.Add(tex);
					idList.Add(-id);
				}
			}

			sharemat = new Material (Shader.Find ("Unlit/Transparent Colored"));
			// 3000 is Unity's Transparent render queue.
			sharemat.renderQueue = 3000;
			// A 2×2 placeholder that PackTextures resizes; padding 0 packs the images edge to
			// edge.
			shareTex = new Texture2D(2, 2);
			uvs = shareTex.PackTextures(textureList.ToArray(), 0);
			sharemat.mainTexture = shareTex;
			// アセットテクスチャの参照の為のものなので、packエリアに貼り付けた後、不要なので破棄
			foreach (Texture2D item in textureList)
			{
				UnityEngine.Object.Destroy(item);
			}
			textureList.Clear();

			Sy.AssetLoader.Instance.ClearTextureCache();
		}

		/// <summary>
		/// ルームに対象のインテリアが、反転画像を持っているかどうか
		/// </summary>
		/// <param name="itemId">The item identifier.</param>
		public bool HasReverseTexture(int itemId) {
			var data = Global.InteriorItemService.GetInteriorData(itemId);
			// True only when the data has a "reverse" key whose string form is "1"; a missing key
			// or any other value gives false.
			return data != null && data.Contains("reverse") && data["reverse"].ToString() == "1";
		}

		#endregion
		private void Update() {
			// Non-editable rooms switch this component off on the first frame, so they never
			// handle input.
			if (!editableRoom && enabled == true) {
				enabled = false;
				return;
			}

			// Input is ignored while the pointer is over a UI collider or while any dialog is
			// open.
			if (IsOverUI() || 0 < SceneController.DialogCount) {
				return;
			}

			CheckInput();
		}

		private bool IsOverUI() {
			if (null == uiCamera) {
				return false;
			}

			// Casts the pointer ray against every collider under the UI camera, collected again on
			// each call; the first hit counts as being over UI.
			var ray = uiCamera.ScreenPointToRay(Input.mousePosition);
			uiColliders = uiCamera.GetComponentsInChildren<Collider>();
			RaycastHit hit;
			foreach (var col in uiColliders) {
				if (null != col && col.Raycast(ray, out hit, Mathf.Infinity)) {
					return true;
				}
			}

			return false;
		}

		#region  メインのインタラクション処理

		/// <summary>
		/// 入力を受け付けてインテリアの選択処理と、今選択しているインテリアが有った場合のドラッグ処理を行う
		/// </summary>
		void CheckInput() {
			// A press that starts this frame goes to selection; held input goes to dragging, and
			// for touch that covers every phase after Began.
			if ((Input.GetMouseButton(0) || Input.touchCount > 0)) {
				if (Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) {
					ProcessClick();
				} else {
					ProcessTouch();
				}
			}
		}

		private InteriorItem currentSelectedInterior;
		public InteriorItem CurrentSelectedInterior {
			get {
				return currentSelectedInterior;
			}
			set {
				currentSelectedInterior = value;
			}
		}
		/// <summary>
		/// Tests items in ascending local z, checking the children of an item first. Children that
		/// miss are recorded in exists so they are not tested again when they come up on their own
		/// in the sorted list, since GetComponentsInChildren also returns nested items. The first
		/// hit becomes the target.
		/// </summary>
		private void ProcessClick() {
			var children = interiorParent.GetComponentsInChildren<InteriorItem>();
			var sortedInteriors = from i in children orderby i.transform.localPosition.z ascending select i;
			InteriorItem target = null;
			var exists = new List<InteriorItem>();
			foreach (var interior in sortedInteriors) {
				if (exists.Contains(interior)) {
					continue;
				}
				if (interior.HasChild()) {
					foreach (var childItem in interior.GetChildItems()) {
						if (childItem.ProcessClick()) {
							target = childItem;
							break;
						} else {
							exists.Add(childItem);
						}
					}
					if (target != null) {
						break;
					}
				}
				if (interior.ProcessClick()) {
					target = interior;
					break;
				}
			}
			// When the target changes, the controller fixes the current item and removes it if it
			// cannot be placed. The current selection is then cleared, so Select does not fix or
			// cancel it a second time.
			if (target != null && currentSelectedInterior != null && target != currentSelectedInterior) {
				controller.SendMessage("OnClickFixButton");
				// 編集対象の家具が変わるタイミングで置ける場所になかった場合は退避できなかったので、今選んでいるものを解除して、選択されているものから削除
				if (currentSelectedInterior != null && !currentSelectedInterior.Placeable) {
					controller.SendMessage("RemoveInteriorRoutine", currentSelectedInterior);
				}
				currentSelectedInterior = null;
			}
			// A click that hits no item is only reported as OnClickFixButton.
			if (target == null){
				controller.SendMessage("OnClickFixButton");
			} else {
				Select(target);
			}
		}

		public void Select(InteriorItem selected) {
			// When switching to another item, the previous one is fixed in place if it is
			// placeable and otherwise returned by CancelMove.
			if (selected != null && CurrentSelectedInterior != null && selected != CurrentSelectedInterior) {
				if (CurrentSelectedInterior.Placeable) {
					CurrentSelectedInterior.FixPosition();
				} else {
					CurrentSelectedInterior.CancelMove();
				}
			}
			currentSelectedInterior = selected;
			if (selected != null) {
				controller.SendMessage("InteriorSelected", selected);
				selected.Enable();
			}
			// With a selection, every other item is disabled; Select(null) returns them all to
			// their default state.
			foreach (var interior in interiorParent.GetComponentsInChildren<InteriorItem>()) {
				if (interior == selected) {
					continue;
				}
				if (currentSelectedInterior == null) {
					interior.Default();
				} else {
					interior.Disable();
				}
			}
		}

		/// <summary>
		/// Resets visuals only; currentSelectedInterior keeps its value.
		/// </summary>
		public void SetDefaultStatus() {
			foreach (var interior in interiorParent.GetComponentsInChildren<InteriorItem>()) {
				interior.Default();
			}
		}
		
		/// <summary>
		/// Processes the touch.
		/// </summary>
		void ProcessTouch() {
			var children = interiorParent.GetComponentsInChildren<InteriorItem>();
			var sortedInteriors = from i in children orderby i.transform.localPosition.z ascending select i;
			// Same ordering as ProcessClick; stops at the first item that reports handling the
			// drag.
			foreach (var interior in sortedInteriors) {
				if (interior.ProcessTouch()) {
					break;
				}
			}
		}

		#endregion

		/// <summary>
		/// Generates the room data json.
		/// </summary>
		/// <returns>The room data json.</returns>
		public string GenerateRoomDataJson() {

			List<InteriorData> list = new List<InteriorData>();
			List<InteriorData> childList = new List<InteriorData>();
			// The wall and floor entries use zero positions and isRight = true; GenerateInterior
			// ignores both fields for these types.
			InteriorData wallInteriorData = new InteriorData();
			wallInteriorData.id = wallID;
			wallInteriorData.type = "30101";
			wallInteriorData.posX = 0f;
			wallInteriorData.posY = 0f;
			wallInteriorData.posZ = 0f;
			wallInteriorData.isRight = true;
			list.Add(wallInteriorData);
			InteriorData floorInteriorData = new InteriorData();
			floorInteriorData.id = floorID;
			floorInteriorData.type = "30102";
			floorInteriorData.posX = 0f;
			floorInteriorData.posY = 0f;
			floorInteriorData.posZ = 0f;
			floorInteriorData.isRight = true;
			list.Add(floorInteriorData);
			// とりあえずばらばらに保存
			foreach (var interior in interiorParent.GetComponentsInChildren<InteriorItem>()) {
				if (interior.HasParent()) {
					childList.Add(interior.InteriorData);
				} else {
					list.Add (interior.InteriorData);
				}
			}
			foreach (var item in childList) {
				list.Add(item);
			}
			
			string json = JsonMapper.ToJson(list);
			return json;
		}

		public void SaveMyInteriorData() {
			Prefs.Room.GetInstance ().myRoomData = GenerateRoomDataJson ();
		}

		public void LoadMyInteriorData() {
			string data = Prefs.Room.GetInstance ().myRoomData;
			// Null or empty saved data leaves the room untouched.
			if (string.IsNullOrEmpty (data)) {
				return;
			}
			
			if (!string.IsNullOrEmpty(data)) {
				Sy.AssetLoader.Instance.ClearTextureCache();
				
				// Each element becomes one InteriorData; existing items are not cleared first.
				List<InteriorData> list =
					JsonMapper.ToObject<List<InteriorData>>(data);
				
				LoadMyInteriorData(list);
			}
		}

		public void LoadMyInteriorData(Room room) {
			List<InteriorData> list = new List<InteriorData>();
			foreach (var roomItem in room.data) {
				list.Add(roomItem.ConvertToInteriorData());
			}
			LoadMyInteriorData(list);
		}

		/// <summary>
		/// The atlas must exist before items are created, because GenerateInterior looks up
		/// scaleDict and uvs.
		/// </summary>
		public void LoadMyInteriorData(List<InteriorData> list) {
			// まとめてアトラスを作成する処理
			GenerateInteriorAtlas(list);

			InitializeRoomByInteriorDataList(list);
		}

		public void ClearMyInteriorData() {
			Prefs.Room.GetInstance ().myRoomData = string.Empty;
		}

		#region Interior

		/// <summary>
		/// Initializes the room.
		/// </summary>
		public void InitializeRoomByInteriorDataList(List<InteriorData> dataList) {
			// Entries are generated in list order; items already under interiorParent stay where
			// they are.
			foreach (InteriorData interiorData in dataList) {
				
				GenerateInterior(interiorData);
				
			}
		}

		private void GenerateInterior(InteriorData data) {
			if (data.type == "30101") {
				ReplaceWall(data.id);
			} else if (data.type == "30102") {
				ReplaceFloor(data.id);
			} else {
				// The fromList argument is passed as false for loaded entries.
				GenerateInterior(data.id, data.isRight, new Vector3(data.posX, data.posY, data.posZ), false);
			}
		}

		public InteriorItem GenerateInterior(int id, bool isRight, Vector3 position, bool fromList = false) {
			// For example, id 120 facing right gets the name "InteriorTemplate_120_R".
			GameObject interiorItemObj = Instantiate(interiorBase) as GameObject;
			interiorItemObj.transform.parent = interiorParent;
			interiorItemObj.name = string.Format("InteriorTemplate_{0}_{1}", id, isRight ? "R" : "L");
			var itemId = id;
			// Right-facing items that have a reverse image use the negated id for atlas lookup,
			// while Initialize still receives the positive id.
			if (isRight && HasReverseTexture(id)) {
				itemId = -itemId;
			}
			// The atlas path is used only when the signed id was packed and the room is not
			// editable; otherwise the item sets itself up without the shared material.
			if (scaleDict.ContainsKey(itemId) && !editableRoom) {
				interiorItemObj.GetComponent<InteriorItem>().Initialize(this, id, sharemat, scaleDict[itemId], isRight, position, uvs[idList.IndexOf(itemId)]);
			} else {
				interiorItemObj.GetComponent<InteriorItem>().Initialize(this, id, isRight, position, fromList);
			}
			return interiorItemObj.GetComponent<InteriorItem>();
		}

		/// <summary>
		/// Uses renderer.material directly, with no fallback texture and not the cached materials;
		/// types other than wall and floor are ignored.
		/// </summary>
		public void ReplaceWallFloor(RoomItem item) {
			if (item.type.ToString().Equals("30101")) {
				rendererWall.material.mainTexture = Sy.AssetLoader.Instance.LoadTexture("Interior_Wall", item.item_id.ToString() + fileTail);
				wallID = item.item_id;
			} else if (item.type.ToString().Equals("30102")) {
				rendererFloor.material.mainTexture = Sy.AssetLoader.Instance.LoadTexture("Interior_Floor", item.item_id.ToString() + fileTail);
				floorID = item.item_id;
			}
		}

		public void ReplaceWall(int id) {
			if ( wallMaterial == null ){
				wallMaterial = rendererWall.material;
			}
			// isFailed is read right after the call, so the fallback applies only if the loader
			// calls the failure callback before it returns.
			var isFailed = false;
			wallMaterial.mainTexture = Sy.AssetLoader.Instance.LoadTexture("Interior_Wall", id.ToString() + fileTail,
                () => { isFailed = true; });

			if (isFailed) {
				if (defalutWall == null) {
					// The default texture is loaded from Resources once and then reused.
					defalutWall = Resources.Load(defalutWallPath) as Texture;
				}
				wallMaterial.mainTexture = defalutWall;
			}

			// The id is recorded even when the default texture was used instead.
			wallID = id;
		}
		
		/// <summary>
		/// Mirrors ReplaceWall for the floor renderer and the "Interior_Floor" assets.
		/// </summary>
		public void ReplaceFloor(int id) {
			if ( floorMaterial == null ){
				floorMaterial = rendererFloor.material;
			}
			var isFailed = false;
			floorMaterial.mainTexture = Sy.AssetLoader.Instance.LoadTexture("Interior_Floor", id.ToString() + fileTail,
                () => { isFailed = true; });

			if (isFailed) {
				if (defalutFloor == null) {
					defalutFloor = Resources.Load(defalutFloorPath) as Texture;
				}
				floorMaterial.mainTexture = defalutFloor;
			}
			
			floorID = id;
		}

		#endregion Interior
		
		#region Grid
		
		public void InitInteriorCells(Vector3 position, Vector3 scale, InteriorItem item) {
			// Hanging and wall-hanging items live on a wall grid; every other item lives on the
			// floor grid.
			if (item.IsHang || item.IsWallHang) {
				InitWallInteriorCells(position, scale, item);
			} else {
				InitFloorInteriorCells(position, scale, item);
			}
		}
		
		private void InitFloorInteriorCells(Vector3 position, Vector3 scale, InteriorItem item) {
			// After subtracting 1, the loops cover floor(pos) to floor(pos)+floor(scale-1)
			// inclusive; pos (2,3,0) with scale (2,1,1) fills x 2..3, y 3, z 0, two cells. A scale
			// of 0 on any axis fills nothing.
			scale -= Vector3.one;
			
			for (int x = Mathf.FloorToInt(position.x); x <= Mathf.FloorToInt(position.x) + Mathf.FloorToInt(scale.x); x++) {
				for(int y = Mathf.FloorToInt(position.y); y <= Mathf.FloorToInt(position.y) + Mathf.FloorToInt(scale.y); y++ ){
					for(int z = Mathf.FloorToInt(position.z); z <= Mathf.FloorToInt(position.z) + Mathf.FloorToInt(scale.z); z++) {
						// -1 マス目に対応するため
						
						if (x >= roomWidth || x < 0 || y >= roomDepth || y < 0 || z >= roomHeight || z < 0) {
							continue;
						}
						// An empty cell, or a cell held by a mat, is claimed; any other occupant
						// is kept.
						if (InteriorGrid[x,y,z] == null || InteriorGrid[x,y,z].IsMat) {
							InteriorGrid[x,y,z] = item;
						}
					}
				}
				
			}
		}
		
		private void InitWallInteriorCells(Vector3 position, Vector3 scale, InteriorItem item) {
			// Unlike the floor version, this one only claims empty cells, with no exception for
			// mats.
			var targetGrid = item.IsRight ? WallRInteriorGrid : WallLInteriorGrid;
			
			scale -= Vector3.one;
			
			for (int x = Mathf.FloorToInt(position.x); x <= Mathf.FloorToInt(position.x) + Mathf.FloorToInt(scale.x); x++) {
				for(int y = Mathf.FloorToInt(position.y); y <= Mathf.FloorToInt(position.y) + Mathf.FloorToInt(scale.y); y++ ){
					for(int z = Mathf.FloorToInt(position.z); z <= Mathf.FloorToInt(position.z) + Mathf.FloorToInt(scale.z); z++) {
						// -1 まず目に対応するため
						
						if (x >= roomWidth || x < 0 || y >= roomWidth || y < 0 || z >= roomHeight || z < 0) {
							continue;
						}
						if (targetGrid[x,y,z] == null) {
							targetGrid[x,y,z] = item;
						}
					}
				}
				
			}
		}
		
		public bool CheckInteriorPlaceable(InteriorItem putItem, Vector3 position, Vector3 scale) {
			if (putItem.IsHang || putItem.IsWallHang) {
				return CheckWallInteriorPlaceable(putItem, position, scale);
			} else {
				return CheckFloorInteriorPlaceable(putItem, position, scale);
			}
		}
		
		private bool CheckFloorInteriorPlaceable(InteriorItem putItem, Vector3 position, Vector3 scale) {
			// Child items are checked against their siblings' child grids instead of the room
			// grid.
			if (putItem.HasParent()) {
				// grid情報は、原点要素に乗せたまま動かない仕様なので、grid情報を作り直す
				putItem.UpdateChildGrid();
				// 他の子と被ってないかのチェック
				return CheckInteriorPuttable(putItem);
			}
			scale -= Vector3.one;
			
			for (int x = Mathf.FloorToInt(position.x); x <= Mathf.FloorToInt(position.x) + Mathf.FloorToInt(scale.x); x++) {
				for(int y = Mathf.FloorToInt(position.y); y <= Mathf.FloorToInt(position.y) + Mathf.FloorToInt(scale.y); y++ ){
					for(int z = Mathf.FloorToInt(position.z); z <= Mathf.FloorToInt(position.z) + Mathf.FloorToInt(scale.z); z++) {
						// -1 まず目に対応するため

						if (x >= roomWidth || x < 0 || y >= roomDepth || y < 0 || z >= roomHeight || z < 0) {
							return false;
						}
						var item = InteriorGrid[x, y, z];
						// Cells already held by putItem itself are ignored, so an item can move
						// over its old footprint.
						if (null != item && item != putItem && putItem.MayCollision(item)) {
							return false;
						}
					}
				}
			}
			
			return true;
		}
		
		private bool CheckWallInteriorPlaceable(InteriorItem putItem, Vector3 position, Vector3 scale) {
			// Follows the same rules as the floor check, on the wall grid chosen by IsRight, and
			// without the parent/child branch.
			var targetGrid = putItem.IsRight ? WallRInteriorGrid : WallLInteriorGrid;
			
			scale -= Vector3.one;
			
			for (int x = Mathf.FloorToInt(position.x); x <= Mathf.FloorToInt(position.x) + Mathf.FloorToInt(scale.x); x++) {
				for(int y = Mathf.FloorToInt(position.y); y <= Mathf.FloorToInt(position.y) + Mathf.FloorToInt(scale.y); y++ ){
					for(int z = Mathf.FloorToInt(position.z); z <= Mathf.FloorToInt(position.z) + Mathf.FloorToInt(scale.z); z++) {
						// -1 まず目に対応するため
						
						if (x >= roomWidth || x < 0 || y >= roomWidth || y < 0 || z >= roomHeight || z < 0) {
							return false;
						}
						var item = targetGrid[x, y, z];
						if (null != item && item != putItem && putItem.MayCollision(item)) {
							return false;
						}
					}
				}
				
			}
			
			return true;
		}

		public bool CheckInteriorPuttable(InteriorItem putItem) {
			// An item with no siblings is always puttable; otherwise it fails as soon as any
			// covered child-grid entry also appears in a sibling's covered list.
			var items = putItem.GetParent().GetChildItems();
			if (items.Count <= 0) {
				return true;
			}

			foreach(var gridSet in putItem.GetChildGridCovered()) {
				foreach (var item in items) {
					if (item == putItem) {
						continue;
					}
					if (item.GetChildGridCovered().Contains(gridSet)) {
						return false;
					}
				}
			}
			return true;
		}

		public void UnsetInteriorCells(InteriorItem item) {
			if (item.IsHang || item.IsWallHang) {
				UnsetWallInteriorCells(item);
			} else {
				UnsetFloorInteriorCells(item);
			}
			
		}
		
		private void UnsetFloorInteriorCells(InteriorItem item) {
			// Scans the whole grid and clears cells by identity, so it works wherever the item now
			// stands; the guard skips the last index of each loop, leaving 0..14, 0..14, 0..19.
			for (int x = 0; x <= 15; x++) {
				for(int y = 0; y <= 15; y++ ){
					for(int z = 0; z <= 20; z++) {
						if (x >= 15 || x < 0 || y >= 15 || y < 0 || z >= 20 || z < 0) {
							continue;
						}
						
						if (null != InteriorGrid[x,y,z] && InteriorGrid[x,y,z] == item) {
							InteriorGrid[x,y,z] = null;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Same identity scan as UnsetFloorInteriorCells, on the wall grid chosen by IsRight.
		/// </summary>
		private void UnsetWallInteriorCells(InteriorItem item) {
			var targetGrid = item.IsRight ? WallRInteriorGrid : WallLInteriorGrid;
			
			for (int x = 0; x <= 15; x++) {
				for(int y = 0; y <= 15; y++ ){
					for(int z = 0; z <= 20; z++) {
						if (x >= 15 || x < 0 || y >= 15 || y < 0 || z >= 20 || z < 0) {
							continue;
						}
						
						if (null != targetGrid[x,y,z] && targetGrid[x,y,z] == item) {
							targetGrid[x,y,z] = null;
						}
					}	
				}
				
			}
		}
		
		public InteriorItem CheckInteriorOver(InteriorItem from, Ray ray) {
			// Returns the first other item, in hierarchy order, whose CheckTableOver accepts
			// from's type under the ray.
			foreach (var item in interiorParent.GetComponentsInChildren<InteriorItem>()) {
				if (item == from) {
					continue;
				}
				if (item.CheckTableOver(from.Type, ray) != null) {
					return item;
				}
			}
			return null;
		}
		
		#endregion
		
		public Vector3 GetPositionByGrid(Vector3 gridPosition) {
			
			// Worked example for grid (2,1,0): x = (2-1)*32 = 32, y = (0-1.5)*32 = -48, z =
			// -1.5*32*0.1 - 0*8 = -4.8.
			float xGap = (gridPosition.x - gridPosition.y) * gridOffset;
			float zGap = (gridPosition.z - (gridPosition.x + gridPosition.y) * 0.5f) * gridOffset;
			float yGap = (gridPosition.z - (gridPosition.x + gridPosition.y) * 0.5f) * gridOffset * 0.1f - gridPosition.z * 8;
			
			return new Vector3(
				xGap,
				zGap,
				yGap
			);
		}
		
		public Vector3 GetEmptyFloorGrid(int maxWidth, int maxDepth) {
			// Makes up to 10 random tries; Random.Range with ints excludes the maximum, so x runs
			// 1..maxWidth-1 and y runs 1..maxDepth-1, at height 0. If every try hits an occupied
			// cell, it returns (-1,-1,-1).
			for (int i = 10; i > 0; i--) {
				var grid = new Vector3(UnityEngine.Random.Range(1, maxWidth), UnityEngine.Random.Range(1, maxDepth), 0);
				if (GriddedItem(grid) == null) {
					return grid;
				}
			}
			return -Vector3.one;
		}

		/// <summary>
		/// ランダムに選んだ椅子を返す。
		/// </summary>
		public InteriorItem GetRandomChair() {
			List<InteriorItem> chairList = new List<InteriorItem>();
			foreach (var item in interiorParent.GetComponentsInChildren<InteriorItem>()) {
				// Only items of type "30202" are collected; each one is picked with equal chance,
				// and null comes back when there are none.
				if (item.Type == "30202") {
					chairList.Add(item);
				}
			}
			if (0 < chairList.Count) {
				return chairList[UnityEngine.Random.Range(0, chairList.Count)];
			} else {
				return null;
			}
		}

#region View連携

		public override void UpdateView () {
			var room = Get("Room") as Room;
			// The room is rebuilt only when Room is present, has data and reports a change.
			if (room != null && room.data != null && room.IsChanged()) {
				UpdateInteriorByRoom(room);
			}

			object isLuckyBoxExist = Get("isLuckyBoxExist");
			if (isLuckyBoxExist != null) {
				if ((bool)isLuckyBoxExist) {
					if (isLuckyBoxDeployed == false) {
						_putLuckyBox();
					}
				}
			}

			// Hides message_board when the user's uid is 1.
			var user = Get("User") as User;
			setUpMioRoom(user);
		}

		/// <summary>
		/// Rebuilds the room, then yields once so a caller coroutine resumes on the next frame.
		/// </summary>
		public IEnumerator UpdateViewSync(Room room) {
			UpdateInteriorByRoom(room);
			yield return 0;
		}

		private void UpdateInteriorByRoom(Room room) {
			// Unity defers Destroy to the end of the frame, so items cleared here can still be
			// found by GetComponentsInChildren during this frame.
			ClearItems();
			List<InteriorData> list = new List<InteriorData>();
			foreach (var roomItem in room.data) {
				list.Add(roomItem.ConvertToInteriorData());
			}
			LoadMyInteriorData(list);
		}

		protected void setUpMioRoom(User user) {
			if(user == null || user.uid != 1) {
				return;
			}
			if(message_board != null) {
				message_board.SetActive(false);
			}
			
		}
#endregion
		protected void _putLuckyBox(){
			// With 9 as the limit, the box lands on a random empty floor cell with x and y in
			// 1..8.
			var grid = GetEmptyFloorGrid(9, 9);
			Vector3 position = GetPositionByGrid(grid);
			luckyBoxObj = Instantiate (LuckyBoxPrefab) as GameObject;
			luckyBoxObj.transform.parent = interiorParent;
			luckyBoxObj.transform.localPosition = position;
			luckyBoxObj.name = "LuckyBox";
			luckyBoxObj.SetActive(true);
			this.isLuckyBoxDeployed = true;
		}

		/// <summary>
		/// サーバから指定されたインテリアを読み込み、設置する
		/// 子を指定すると親とともに読み込む
		/// </summary>
		/// <returns>処理が終了したかどうかBool型をリターンします</returns>
		/// <param name="item">ロードしたいインテリアのId</param>
		public IEnumerator SetInterior(RoomItem item) {
			// A null item ends the coroutine at once; otherwise it waits for the unmovable or
			// common routine to finish.
			isSetComplete = false;
			if (item == null) {
				yield break;
			}

			if (item.isUnmovable()) {
				yield return StartCoroutine(SetInteriorUnmovable(item));
			} else {
				yield return StartCoroutine(SetInteriorCommon(item));
			}
		}

		protected IEnumerator SetInteriorCommon(RoomItem item)
		{
			yield break;
		}

		protected IEnumerator SetInteriorChild(GameObject parentObj, RoomItem childItem, bool isLastChild)
		{
			yield break;
		}

		/// <summary>
		/// サーバから壁/床のタイプのインテリアを読み込み、設置する
		/// </summary>
		/// <returns>処理が終了したかどうかBool型をリターンする。</returns>
		/// <param name="id">Interior id from server.</param>
		protected IEnumerator SetInteriorUnmovable(RoomItem item)
		{
			yield break;
		}

		/// <summary>
		/// Clears the items.
		/// </summary>
		public void ClearItems() {
			foreach (var obj in interiorParent.GetComponentsInChildren<InteriorItem>()) {
				if (null != obj) {
					UnityEngine.Object.Destroy(obj.gameObject);
				}
			}
		}

		/// <summary>
		/// インテリア最大設置数に達してるかどうか
		/// </summary>
		/// <returns><c>true</c>, if interior was caned, <c>false</c> otherwise.</returns>
		public bool CanSetInterior () {
			// Counts every object tagged "InteriorItem" in the scene, not only those under
			// interiorParent, and still returns true at exactly 40.
			return GetInteriorCount () <= INTERIOR_MAX_NUM;
		}

		public int getItemIdWall(){
			return wallID;
		}
		
		public int getItemIdFloor(){
			return floorID;
		}
		
        protected int GetInteriorCount () {
			return GameObject.FindGameObjectsWithTag ("InteriorItem").Length;
		}

		public void RefreshSharedTexture() {
			// Resets the static atlas so that the next GenerateInteriorAtlas call builds it again
			// instead of returning early.
			UnityEngine.Object.Destroy(shareTex);
			shareTex = null;
			UnityEngine.Object.Destroy(sharemat);
			sharemat = null;
			uvs = null;
			idList.Clear();
			scaleDict.Clear();
		}

		/// <summary>
		/// View破棄時に呼ばれるイベント
		/// </summary>
		public override void OnDestroy () {
			base.OnDestroy ();
			// Disposes of the material instances created when the renderers' materials were
			// cached.
			DestroyImmediate (wallMaterial);
			wallMaterial = null;
			DestroyImmediate (floorMaterial);
			floorMaterial = null;
		}
	}
}
