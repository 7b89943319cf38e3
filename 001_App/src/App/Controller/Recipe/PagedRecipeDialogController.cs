/*
 * Shows the player's recipes nine to a page, fetched from the recipe service by category and sort
 * order, and lets the player swipe between pages with slide and fade animations. OnLoad reads the
 * category and view mode from the request, fetches bonus-food state, then runs Initialize.
 * Initialize asks for the item count, loads every item as one page, rebuilds the page dots and
 * draws the current page. A swipe detected in Update starts an iTween slide whose completion
 * callback swaps the page content and slides it back in. Category 93 replaces the paged grid with
 * a grid of recipe panels taken from the castle team service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Controller;
using App.Model;
using App.Model.Recipe;
using App.Service;
using App.View.Common;
using App.View.Common.Bind;
using App.View.Recipe;
using UnityEngine;

namespace App.Controller.Recipe
{
	public class PagedRecipeDialogController : RecipeDialogBaseController
	{
		/// <summary>
		/// Rest position of the page container. OnLoad captures it only while it is still
		/// Vector3.zero, so the first load's position is kept, and every slide is offset by 600
		/// units either side of it.
		/// </summary>
		protected Vector3 defaultPageParentPosition = Vector3.zero;

		[SerializeField]
		protected BindPaginatorView paginatorView;
		[SerializeField] protected GameObject selectDialogTarget;
		//View
		[SerializeField] protected RecipeItemView[] recipeViews;
		[SerializeField] protected List<RecipeItemView> recipePanelViews;
		[SerializeField] protected GameObject viewPrefab;
		[SerializeField] protected RecipeDetailDialogController recipeDetailDialog;
		[SerializeField] protected GameObject pageParent;
		[SerializeField] protected UIPanel pageParentPanel;
		[SerializeField] protected UIGrid pageIndexPoints;
		[SerializeField] protected GameObject pointSprite;
		[SerializeField] protected UISprite loadingIcon;
		[SerializeField] protected UISprite waitSprite;
		public float slideTime = 0.2f;
		protected bool recommendMenuUnlocked = false;
		[SerializeField] protected TextView categoryText;
		[SerializeField] protected TextView orderText;
		[SerializeField] protected TextView pageNumberText;
		[SerializeField] protected UIGrid grid;
		[SerializeField] protected UIGrid gridRecipePanel;
		/// <summary>
		/// Origin values of the recipe panel grid, recorded in OnLoad after Initialize.
		/// UpdateRecipePanel rescales and shifts the grid relative to them.
		/// </summary>
		protected int gridRecipePanelOriginSize = 0;
		protected Vector3 gridRecipePanelOriginScale = Vector3.zero;
		protected Vector3 gridRecipePanelOriginPosition = Vector3.zero;
		[SerializeField] protected GameObject pageLine;
		[SerializeField] protected GameObject buttonSelectCategoryMask;
		[SerializeField] protected GameObject buttonSelectOrderMask;
		//service, serverdata
		protected RecipeService recipeService = Global.RecipeService;
		protected int category;
		protected int order;
		protected Recipes recipe;
		//model
		protected bool isStopMovePage = true;
		protected string categoryKeyPrefix = "RecipeSelectDialog_Category_";
		/// <summary>
		/// Maps a category id to the suffix of its localization key; UpdateText appends the suffix
		/// to categoryKeyPrefix. A category id missing from this table throws KeyNotFoundException
		/// there.
		/// </summary>
		protected Dictionary<int, string> categoryKeyNames = new Dictionary<int, string>(){
			{1, "Jpn"},
			{2, "West"},
			{4, "Italy"},
			{5, "French"},
			{3, "China"},
			{6, "Asian"},
			{7, "Cafe"},
			{0, "All"},
			{91, "Recommend"},
			{92, "Bonus"},
			{93, "RecipePanel"},
			{94, "IceBoxAvailable"},
		};
		protected string orderKeyPrefix = "RecipeSelectDialog_Order_";
		/// <summary>
		/// Same scheme for sort orders. The saved order must be one of these keys, or UpdateText
		/// throws.
		/// </summary>
		protected Dictionary<int, string> orderKeyNames = new Dictionary<int, string>(){
			{2, "Old"},
			{3, "New"},
			{4, "HighLevel"},
			{5, "LowLevel"},
			{6, "Recent"},
			{7, "LongTime"},
			{8, "ShortTime"},
			{9, "HighRank"},
			{10, "LowRank"},
			{13, "Acquisition"},
			{14, "FoodNumber"},
			{15, "IceBoxHighNum"},
			{16, "IceBoxLowNum"},
		};
		/// <summary>
		/// False until the first Initialize finishes, so only that first run clears the paginator
		/// and hides the page instantly.
		/// </summary>
		protected bool isFirstLoaded = false;
		protected bool isViewMode = false;
		protected int currentItemCount;
		protected int currentPageMax;
		protected int currentPage;
		private Vector3 lastPos = Vector3.zero;
		private bool isForceCategory = false;
		/// <summary>
		/// True when the current press cannot start a swipe or has already turned a page. One press
		/// therefore turns at most one page.
		/// </summary>
		protected bool moved = false;
		private Camera touchCameraRef = null;
		protected bool isOnload = false;

		/// <summary>
		/// A press raycasts from the parent camera against this object's layer. Hitting any
		/// collider except those named "Collider" or "ButtonClose" records the start point and arms
		/// a swipe. While the button is held, a horizontal drag of more than 50 pixels turns the
		/// page.
		/// </summary>
		public void Update()
		{
			if(Input.GetMouseButtonDown(0)) {
				// If the camera reference is missing, this press is spent finding the camera and
				// is not treated as a swipe start.
				if(touchCameraRef == null) {
					touchCameraRef = NGUITools.FindInParents<Camera>(gameObject);
				} else {
					Ray ray = touchCameraRef.ScreenPointToRay(Input.mousePosition);
					// Set before the raycast so a press that misses, or hits an excluded collider,
					// stays unarmed.
					moved = true;
					RaycastHit hit;
					if(Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << gameObject.layer)) {
						if(hit.collider != null &&
							hit.collider.gameObject.name != "Collider" &&
							hit.collider.gameObject.name != "ButtonClose"
						) {
							lastPos = Input.mousePosition;
							moved = false;
						}
					}
				}
				return;
			} else if(!moved && !isStopMovePage) {
				if(Input.GetMouseButton(0)) {
					// Example: a press at x 400 dragged to x 340 gives -60, which is below -50, so
					// the next page starts.
					Vector3 pos = Input.mousePosition - lastPos;
					if(pos.x < -50) {
						StartMoveNextPage();
						moved = true;
					} else if(pos.x > 50) {
						StartMoveLastPage();
						moved = true;
					}
				}
			} else if(Input.GetMouseButtonUp(0)) {
				moved = false;
			}
			// The loading icon spins while visible. UpdatePageAlpha sets its alpha to one minus
			// the page alpha.
			if(loadingIcon.alpha > 0) {
				loadingIcon.cachedTransform.Rotate(Vector3.back * 200 * Time.deltaTime);
			}
		}

		override public IEnumerator OnLoad(ControllerRequest request)
		{
			isOnload = true;
			isStopMovePage = true;
			touchCameraRef = NGUITools.FindInParents<Camera>(gameObject);
			if(defaultPageParentPosition == Vector3.zero) {
				defaultPageParentPosition = pageParent.transform.localPosition;
			}
			// The base load runs first; the steps below rely on it having completed.
			yield return StartCoroutine(base.OnLoad(request));
			//カテゴリ属性の取得
			string category;
			// ForceCategory takes precedence over Category and activates buttonSelectCategoryMask
			// instead of hiding it.
			if(request.Get<string>("ForceCategory") != null) {
				isForceCategory = true;
				category = request.Get<string>("ForceCategory");
				buttonSelectCategoryMask.SetActive(true);
			} else {
				isForceCategory = false;
				category = request.Get<string>("Category");
				buttonSelectCategoryMask.SetActive(false);
			}
			// The paginator is cleared only when a category string is present and differs from the
			// stored id. A missing or empty value keeps the previous category, and a non-numeric
			// value makes int.Parse throw.
			if(!String.IsNullOrEmpty(category) && (this.category != int.Parse(category))) {
				this.category = int.Parse(category);
				recipeService.Paginator.Clear();
			}
			SetPrefsOrder();
			bool viewMode = request.Get<bool>("IsViewMode");
			this.isViewMode = viewMode;
			//ボーナスフード取得
			yield return StartCoroutine(recipeService.RequestHasBonusFood());
			//データの初期化。ページの作成
			yield return StartCoroutine(Initialize());
			isFirstLoaded = true;
			transform.localPosition = new Vector3(1000,0,0);
			// Captured after Initialize, and just before UpdateRecipePanel reads these values for
			// category 93.
			gridRecipePanelOriginSize = gridRecipePanel.maxPerLine;
			gridRecipePanelOriginPosition = gridRecipePanel.transform.localPosition;
			gridRecipePanelOriginScale = gridRecipePanel.transform.localScale;
			if(this.category == 93) {
				UpdateRecipePanel();
			}
		}
		protected virtual void SetPrefsOrder()
		{
			// Falls back to 3 ("New" in orderKeyNames) when nothing is stored; CallbackChangeOrder
			// writes this key.
			order = Sy.SyPlayerPrefs.GetInt("RecipeOrder", 3);
		}
		/***
		 * レシピを詳細へ
		 */
		public virtual void OnLoadDetailDialog(Recipes recipe)
		{
			// The recipe is kept in a field because the detail dialog is built only after this
			// dialog's close animation completes. That happens via unloadAnimationCompleted, which
			// reads the field.
			this.recipe = recipe;
			unloadAnimationCompleted = OnUnloadAnimationCompletedLoadDetailDialog;
			Global.SceneManager.CloseDialog(this);
		}
		public virtual IEnumerator OnUnloadAnimationCompletedLoadDetailDialog()
		{
			ControllerRequest req = ControllerRequest.Create("StoveId", stoveId, "Recipe", recipe, "Callback", callback, "IsViewMode", isViewMode);
			Global.SceneManager.InstantiateDialog(recipeDetailDialog.gameObject, req);
			yield return 0;
		}
		public IEnumerator OnCooking(Recipes recipe)
		{
			// The stove search must finish first. If TryLoadNotFreeStoveAlertDialog reports that
			// it showed an alert, cooking is skipped.
			yield return StartCoroutine(SearchFreeStove());
			if(TryLoadNotFreeStoveAlertDialog()) {
				yield break;
			}
			yield return StartCoroutine(Cooking(recipe));
		}
		/***
		 * カテゴリソート
		 */
		public virtual IEnumerator OnChangeCategory(SelectDialogController dialog)
		{
			Action<string> callback = CallbackChangeCategory();
			// Sends the current category and the bonus-food flag to the modal select dialog. The
			// selection comes back as a string through the callback.
			ControllerRequest request = ControllerRequest.Create("IsSelectTypeCategory", true, "Selected", category.ToString(), "Callback", callback, "HasBonusFood", recipeService.HasBonusFood);
			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(dialog.gameObject, request, selectDialogTarget));
		}
		protected virtual Action<string> CallbackChangeCategory()
		{
			// Resets to page 0 and reloads. Initialize is started but not awaited, so
			// UpdateRecipePanel and ChangeGrid run at once, while the list is still loading.
			return (select) => {
				currentPage = 0;
				category = int.Parse(select);
				ClearPaginator();
				StartCoroutine(Initialize());
				if(category == 93) {
					UpdateRecipePanel();
				}
				ChangeGrid();
			};
		}
		/***
		 * オーダーソート
		 */
		public IEnumerator OnChangeOrder(SelectDialogController dialog)
		{
			Action<string> callback = CallbackChangeOrder();
			ControllerRequest request = ControllerRequest.Create("Selected", order.ToString(), "Callback", callback);
			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(dialog.gameObject, request, selectDialogTarget));
		}
		protected virtual Action<string> CallbackChangeOrder()
		{
			return (select) => {
				currentPage = 0;
				order = int.Parse(select);
				// Saved immediately so that the next SetPrefsOrder, on a later load, restores this
				// order.
				Sy.SyPlayerPrefs.SetInt("RecipeOrder", order);
				Sy.SyPlayerPrefs.Save();
				ClearPaginator();
				StartCoroutine(Initialize());
			};
		}
		/***
		 * ページング処理
		 */
		//初期化
		protected virtual IEnumerator Initialize()
		{
			if(!isFirstLoaded) {
				recipeService.Paginator.Clear();
				// Zero duration on the first load hides the page at once instead of fading it.
				TweenPageAlpha(1f, 0f, 0f);
			} else {
				TweenPageAlpha(1f, 0f, 0.2f);
			}
			//アイテムカウント取得
			yield return StartCoroutine(LoadItemCount());
			//アイテムリスト取得
			yield return StartCoroutine(LoadPaginator(1, currentItemCount, delegate() {
				// Zero-based index of the last page. With 20 items, (20-1)/9 = 2, giving pages 0
				// to 2. With 0 items, integer division of -1 by 9 truncates to 0, so one dot is
				// still created.
				currentPageMax = (recipeService.Paginator.items.Count - 1) / 9;
				if(pageIndexPoints.transform.childCount > 0) {
					foreach(var pointView in pageIndexPoints.GetComponentsInChildren<UISprite>()) {
						GameObject.Destroy(pointView.gameObject);
					}
				}
				//ページのドットと、スクロールバーのスライズを描画
				InitializePagePointAndScrollBar();
			}));
			//ページを描画
			LoadPage(currentPage);
			//テキスト表示
			UpdateText();
			//アルファ調整
			TweenPageAlpha(0f, 1f, 0.2f);
			//カウント0のときはドットの描画を行わない
			yield return new WaitForEndOfFrame();
			pageIndexPoints.Reposition();
			if(currentItemCount > 0) {
				ScaleIndexPoint(0, -1);
			}
			// Snaps the container back to rest in case a slide was interrupted by the reload.
			pageParent.transform.localPosition = defaultPageParentPosition;
			isStopMovePage = false;
		}
		public void InitializePagePointAndScrollBar()
		{
			// Each dot is named by its page index, because ScaleIndexPoint finds dots by that
			// name.
			for(int i = 0; i <= currentPageMax; i++) {
				var instance = Instantiate(pointSprite) as GameObject;
				instance.name = i.ToString();
				instance.transform.parent = pageIndexPoints.transform;
				instance.transform.localScale = Vector3.one;
				instance.transform.localPosition = Vector3.zero;
			}
			//インデックスポイントの描画場所調整
			pageIndexPoints.transform.localPosition = new Vector3(currentPageMax * -15,pageIndexPoints.transform.localPosition.y,00);
			pageIndexPoints.transform.localPosition += Vector3.right * 15;
		}
		//ページの描画
		protected void LoadPage(int page)
		{
			// Page p shows items p*9 to p*9+8. Example: page 2 of 20 items fills slots 0 and 1
			// with items 18 and 19 and hides slots 2 to 8. This needs at least nine recipeViews.
			int num = page * 9;
			for(int i = 0; i < 9; i++) {
				if(num + i < currentItemCount) {
					recipeViews[i].gameObject.SetActive(true);
					recipeViews[i].UpdateWidget(GetItem(num + i));
				} else {
					recipeViews[i].gameObject.SetActive(false);
				}
			}
		}
		//アイテムリストの取得
		protected virtual List<Recipes> GetItems()
		{
			return recipeService.Paginator.items;
		}
		protected virtual Recipes GetItem(int index)
		{
			// Goes through GetItems, so a subclass overriding GetItems changes what both the page
			// and the dispatcher see.
			List<Recipes> items = GetItems();
			return items[index];
		}
		//次のページへのアニメーション
		public void StartMoveNextPage()
		{
			// Does nothing on the last page. Otherwise it fades out and slides left by 600 units,
			// and iTween then calls MoveNextPage on this object.
			if(currentPage == currentPageMax) {
				return;
			}
			TweenPageAlpha(1f, 0f, 0.2f);
			iTween.MoveTo(pageParent, iTween.Hash(
			"islocal", true,
			"position", defaultPageParentPosition + Vector3.left * 600,
			"time", slideTime,
			"easetype", iTween.EaseType.linear,
			"oncomplete", "MoveNextPage",
			"oncompletetarget", gameObject
				));
		}
		//次のページに行く際
		public void MoveNextPage()
		{
			// Clamped so the page never exceeds currentPageMax, even if a completion callback
			// arrives twice.
			currentPage = Mathf.Min(currentPageMax, currentPage + 1);
			ScaleIndexPoint(currentPage, currentPage - 1);
			LoadPage(currentPage);
			ReturnFromRight();
			UpdateNumberText();
		}
		//左側に移動して、移動先を構築してからのアニメーション
		public void ReturnFromRight()
		{
			TweenPageAlpha(0f, 1f, 0.2f);
			// Jumps to the opposite side and slides back after a 0.1 s delay. DidMove then snaps
			// to the exact rest position.
			pageParent.transform.localPosition = defaultPageParentPosition + Vector3.right * 600;
			iTween.MoveTo(pageParent, iTween.Hash(
			"delay", 0.1f,
			"islocal", true,
			"position", defaultPageParentPosition,
			"time", slideTime,
			"easetype", iTween.EaseType.linear,
			"oncomplete", "DidMove"
				));
		}
		//前のページへのアニメーション
		public void StartMoveLastPage()
		{
			// Mirror of StartMoveNextPage; it does nothing on page 0.
			if(currentPage == 0) {
				return;
			}
			TweenPageAlpha(1f, 0f, 0.2f);
			iTween.MoveTo(pageParent, iTween.Hash(
			"islocal", true,
			"position", defaultPageParentPosition + Vector3.right * 600,
			"time", slideTime,
			"easetype", iTween.EaseType.linear,
			"oncomplete", "MoveLastPage",
			"oncompletetarget", gameObject
				));
		}
		//前のページに行く際
		public void MoveLastPage()
		{
			currentPage = Mathf.Max(0, currentPage - 1);
			ScaleIndexPoint(currentPage, currentPage + 1);
			LoadPage(currentPage);
			ReturnFromLeft();
			UpdateNumberText();
		}
		//右側に移動して、移動先を構築してからのアニメーション
		public void ReturnFromLeft()
		{
			TweenPageAlpha(0f, 1f, 0.2f);
			pageParent.transform.localPosition = defaultPageParentPosition + Vector3.left * 600;
			iTween.MoveTo(pageParent, iTween.Hash(
			"delay", 0.1f,
			"islocal", true,
			"position", defaultPageParentPosition,
			"time", slideTime,
			"easetype", iTween.EaseType.linear,
			"oncomplete", "DidMove"
				));
		}
		//移動完了
		public void DidMove()
		{
			pageParent.transform.localPosition = defaultPageParentPosition;
		}
		//ページングのアルファ操作
		public void TweenPageAlpha(float start, float last, float time)
		{
			// Runs two tweens. The first fades the page and loading icon. The second, named
			// "waitAlpha", drives the wait sprite and is stopped first so only one instance runs.
			// It starts from the sprite's current state, and when fading out it waits 0.5 s. The
			// wait sprite therefore appears only if loading outlasts that delay.
			iTween.ValueTo(gameObject, iTween.Hash(
			"from", start,
			"to", last,
			"time", time,
			"easetype", iTween.EaseType.easeOutExpo,
			"onupdate", "UpdatePageAlpha",
			"onupdatetarget", gameObject
				));
			iTween.StopByName(gameObject, "waitAlpha");
			iTween.ValueTo(gameObject, iTween.Hash(
			"delay", start != 0 ? 0.5f : 0,
			"from", start = (1f - waitSprite.alpha),
			"to", last,
			"time", time,
			"easetype", iTween.EaseType.easeOutExpo,
			"onupdate", "UpdateWaitAlpha",
			"onupdatetarget", gameObject,
			"name", "waitAlpha"
				));
		}
		public void UpdatePageAlpha(float val)
		{
			pageParentPanel.alpha = val;
			pageParentPanel.transform.localPosition += Vector3.zero;
			loadingIcon.alpha = 1 - val;
		}
		public void UpdateWaitAlpha(float val)
		{
			// Inverted, so a tween ending at 0 (fade out) leaves the wait sprite fully visible.
			waitSprite.alpha = 1 - val;
			waitSprite.transform.localScale += Vector3.zero;
		}
		//アニメーションインデックス
		public void ScaleIndexPoint(int newIndex, int lastIndex)
		{
			// Passing -1 skips that side. Otherwise a dot named with that index must exist and
			// carry a TweenScale. The old dot shrinks from 1.4 to 1, and the new dot grows from 1
			// to 1.4.
			if(lastIndex != -1) {
				var oldPoint = pageIndexPoints.transform.FindChild(lastIndex.ToString()).gameObject;
				TweenScale tween = oldPoint.GetComponent<TweenScale>();
				tween.from = Vector3.one * 1.4f;
				tween.to = Vector3.one * 1;
				tween.Reset();
				tween.Play();
			}
			if(newIndex != -1) {
				var newPoint = pageIndexPoints.transform.FindChild(newIndex.ToString()).gameObject;
				TweenScale tween = newPoint.GetComponent<TweenScale>();
				tween.from = Vector3.one * 1;
				tween.to = Vector3.one * 1.4f;
				tween.Reset();
				tween.Play();
			}
		}
		//アイテム数の取得
		public IEnumerator LoadItemCount()
		{
			// A request for page 0 with 0 per page, used only to read the paginator total.
			yield return StartCoroutine(recipeService.RequestList(0, 0, category, order));
			currentItemCount = recipeService.Paginator.total;
		}
		//アイテム群の取得
		public IEnumerator LoadPaginator(int page, int perpage, System.Action onComplete)
		{
			yield return StartCoroutine(recipeService.RequestList(page, perpage, category, order));
			// Items and view mode are published to the dispatcher before onComplete runs.
			dispatcher.Set("RecipeItems", GetItems());
			dispatcher.Set("IsViewMode", isViewMode);
			onComplete();
		}
		public void ClearPaginator()
		{
			recipeService.Paginator.Clear();
		}
		//テキスト処理
		public void UpdateText()
		{
			if(categoryText != null) {
				// Both texts are optional; each is localized from its prefix plus the table entry.
				string key = categoryKeyPrefix + categoryKeyNames[category];
				categoryText.text = Localization.Localize(key);
				Dispatcher.Set("SelectCategoryName", categoryText.text);
			}
			
			if(orderText != null) {
				string key = orderKeyPrefix + orderKeyNames[order];
				orderText.text = Localization.Localize(key);
			}
			UpdateNumberText();
		}
		public void UpdateNumberText()
		{
			for(int i = 0; i < recipeViews.Length; i++) {
				var recipe = recipeViews[i].GetRecipe();
				if(recipe == null) {
					continue;
				}
				// The food number badge shows only for a nonzero value. The number is published
				// zero-padded as FoodNumber1 to FoodNumber9, so 7 becomes "007".
				recipeViews[i].transform.FindChild("FoodNumber").gameObject.SetActive(recipe.food_number != 0);
				Dispatcher.Set("FoodNumber" + (i + 1).ToString(), recipe.food_number.ToString("D3"));
			}
			// Page numbers shown are one-based. On page 0 with currentPageMax 1, PageNumber is 1
			// and Next (2) is shown, but Prev (0) is hidden.
			int cp = 1 + currentPage;
			Dispatcher.Set("PageNumber", cp);
			Dispatcher.Set("NextNumber", cp + 1);
			Dispatcher.Set("PrevNumber", cp - 1);
			Dispatcher.Notify();
			pageNumberText.transform.FindChild("NextNumber").gameObject.SetActive(currentPageMax + 1 > cp);
			pageNumberText.transform.FindChild("PrevNumber").gameObject.SetActive(1 < cp);
		}

		//レシピパネル一覧
		protected virtual void UpdateRecipePanel()
		{
			if(this.category != 93) {
				return;
			}
			int panelSetOpenNumber = Global.CastleTeamService.recipePanelScale;
			// The grid shrinks when more panels are open per line than at the origin. Example:
			// origin 5 and scale 7 give 5/7 ≈ 0.71, with plusGrid 2 shifting the grid by
			// cellWidth/10 and cellHeight/10. With fewer panels the scale clamps to 1 and there is
			// no shift.
			float scale = (float)gridRecipePanelOriginSize / (float)panelSetOpenNumber;
			if(scale > 1.0f) {
				scale = 1.0f;
			}
			int plusGrid = panelSetOpenNumber - gridRecipePanelOriginSize;
			if(plusGrid < 1) {
				plusGrid = 0;
			}
			Vector2 scalePlusPosition = new Vector2((gridRecipePanel.cellWidth / 20.0f * plusGrid), (gridRecipePanel.cellHeight / 20.0f * plusGrid));
			gridRecipePanel.maxPerLine = panelSetOpenNumber;
			gridRecipePanel.repositionNow = true;
			gridRecipePanel.transform.localScale = new Vector3(gridRecipePanelOriginScale.x * scale, gridRecipePanelOriginScale.y * scale, gridRecipePanelOriginScale.z);
			gridRecipePanel.transform.localPosition = new Vector3(gridRecipePanelOriginPosition.x - scalePlusPosition.x, gridRecipePanelOriginPosition.y + scalePlusPosition.y, gridRecipePanelOriginPosition.z);

			CreateRecipePanelView();
			var recipeList = GetRecipePanelRecipes();
			int i = 0;
			// The same index i walks recipeList and recipePanel, so the list is expected to hold
			// one recipe per panel, in panel order. Views beyond the panel count are hidden.
			foreach(var viewBase in recipePanelViews) {
				if(i + 1 <= Global.CastleTeamService.recipePanel.Count) {
					viewBase.Awake();
					viewBase.UpdateWidget(recipeList[i]);
					viewBase.recipePanelChecked.SetActive(Global.CastleTeamService.recipePanel[i].isRecipePanelOpen());
					viewBase.foodNumber.SetActive(false);
					viewBase.gameObject.SetActive(true);
				} else {
					viewBase.gameObject.SetActive(false);
				}
				i++;
			}
		}
		protected virtual void CreateRecipePanelView()
		{
			// Only grows the view list and never removes entries; extra views are hidden by
			// UpdateRecipePanel.
			while(recipePanelViews.Count < Global.CastleTeamService.recipePanel.Count) {
				GameObject prefab = NGUITools.AddChild(gridRecipePanel.gameObject, viewPrefab);
				recipePanelViews.Add(prefab.GetComponent<RecipeItemView>());
			}
		}
		protected virtual List<Recipes> GetRecipePanelRecipes()
		{
			// Food ids are collected in recipePanel order, which UpdateRecipePanel relies on when
			// pairing recipes with panels.
			var foodList = new List<int>();
			foreach(var recipePanel in Global.CastleTeamService.recipePanel) {
				foodList.Add(recipePanel.foodId);
			}
			return Global.UserRecipeService.createRecipesList(foodList);
		}

		//選択分岐
		protected void ChangeGrid()
		{
			// Category 93 shows the panel grid and the order mask and hides the paged grid, page
			// line and page number; any other category does the reverse. In this class only the
			// category callback calls it; OnLoad does not.
			bool isActive = (category == 93);
			buttonSelectOrderMask.gameObject.SetActive(isActive);
			gridRecipePanel.gameObject.SetActive(isActive);
			grid.gameObject.SetActive(!isActive);
			pageLine.SetActive(!isActive);
			pageNumberText.gameObject.SetActive(!isActive);
		}
	}
}
