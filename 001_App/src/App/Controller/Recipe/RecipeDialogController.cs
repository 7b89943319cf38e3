/*
 * Lists recipes page by page for a category and a sort order, lets the player change either
 * through a select dialog, and opens the detail for one recipe. The list lives in the shared
 * RecipeService paginator. Each change of category or order clears it, and Initialize reloads page
 * 1 and publishes the selected category and order sprites. The order is kept in player prefs
 * across openings, while the category comes from the request. Opening a detail closes this dialog
 * first and creates the detail dialog after the close animation.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using App.Model.Recipe;
using App.View.Common;
using App.View.Common.Bind;
using App.Controller.Common;

namespace App.Controller.Recipe
{
  public class RecipeDialogController : RecipeDialogBaseController
  {
    [SerializeField]
    private App.View.Common.Button.CloseDialogButton _close_dialog_button;
    [SerializeField]
    protected BindPaginatorView paginatorView;

    [SerializeField]
    protected GameObject selectDialogTarget;

    [SerializeField]
    protected RecipeDetailDialogController recipeDetailDialog;

    protected Service.RecipeService recipeService = Global.RecipeService;

    private Recipes recipe;
    protected int category;
    protected int order;

    /// <summary>
    /// Maps category ids to button sprite names. Initialize indexes it with the current category,
    /// so only ids 0 to 7 work and any other id throws.
    /// </summary>
    private readonly Dictionary<int, string> categorySpriteNames = new Dictionary<int, string>()
		{
			{ 1, "reb_btn_cate_01" },
			{ 2, "reb_btn_cate_02" },
			{ 4, "reb_btn_cate_03" },
			{ 5, "reb_btn_cate_04" },
			{ 3, "reb_btn_cate_05" },
			{ 6, "reb_btn_cate_06" },
			{ 7, "reb_btn_cate_07" },
			{ 0, "reb_btn_cate_08" },
		};

    /// <summary>
    /// Sprite names for sort orders. Only orders 2 to 10 can be looked up in Initialize.
    /// </summary>
    private readonly Dictionary<int, string> orderSpriteNames = new Dictionary<int, string>()
		{
			{ 2, "reb_btn_sort_08" },
			{ 3, "reb_btn_sort_07" },
			{ 4, "reb_btn_sort_06" },
			{ 5, "reb_btn_sort_05" },
			{ 6, "reb_btn_sort_09" },
			{ 7, "reb_btn_sort_02" },
			{ 8, "reb_btn_sort_01" },
			{ 9, "reb_btn_sort_04" },
			{ 10, "reb_btn_sort_03" },
		};

    private bool isFirstLoaded;
    private bool isViewMode;

    public override IEnumerator OnLoad(ControllerRequest request)
    {
      // Closing stays off until loading finishes, so the dialog cannot be closed mid-load.
      _close_dialog_button.enabled = false;
      yield return StartCoroutine(base.OnLoad(request));
      var category = request.Get<string>("Category");
      // The paginator is cleared only when a different category is requested. int.Parse throws on
      // a value that is not numeric.
      if (!string.IsNullOrEmpty(category) && this.category != int.Parse(category))
      {
        this.category = int.Parse(category);
        recipeService.Paginator.Clear();
      }
      // Defaults to order 3 when nothing has been saved.
      order = Sy.SyPlayerPrefs.GetInt("RecipeOrder", 3);
      var viewMode = request.Get<bool>("IsViewMode");
      isViewMode = viewMode;

      // The paginator view calls LoadPaginator itself to fetch further pages.
      paginatorView.onLoadList = LoadPaginator;
      yield return StartCoroutine(Initialize());
      isFirstLoaded = true;
      _close_dialog_button.enabled = true;
    }

    private void OnLoadDetailDialog(App.Model.Recipe.Recipes recipe)
    {
      this.recipe = recipe;
      unloadAnimationCompleted = OnUnloadAnimationCompletedLoadDetailDialog;

      Global.SceneManager.CloseDialog(this);
    }

    private IEnumerator OnUnloadAnimationCompletedLoadDetailDialog()
    {
      // Passes on the stove, callback and view mode, so cooking from the detail reaches the same
      // stove and caller.
      var req = ControllerRequest.Create(new object[] { "StoveId", stoveId, "Recipe", recipe, "Callback", callback, "IsViewMode", isViewMode });
      Global.SceneManager.InstantiateDialog(recipeDetailDialog.gameObject, req);
      yield return 0;
    }

    //|| 調理処理
    private IEnumerator OnCooking(Recipes recipe)
    {
      yield return StartCoroutine(SearchFreeStove());

      if (TryLoadNotFreeStoveAlertDialog())
      {
        yield break;
      }

      yield return StartCoroutine(Cooking(recipe));
    }

    //|| カテゴリ変更処理
    private IEnumerator OnChangeCategory(SelectDialogController dialog)
    {
      // Runs once the select dialog reports a choice: parse it, clear the list, and reload from
      // page 1.
      Action<string> callback = delegate(string select)
      {
        category = int.Parse(select);
        ClearPaginator();
        StartCoroutine(Initialize());
      };

      ControllerRequest request = ControllerRequest.Create(new object[]
			{
        "IsSelectTypeCategory", true,
				"Selected", category.ToString(),
				"Callback", callback,
			});

      yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
        dialog.gameObject, request, selectDialogTarget));
    }

    //|| ソート変更処理
    private IEnumerator OnChangeOrder(SelectDialogController dialog)
    {
      Action<string> callback = delegate(string select)
      {
        order = int.Parse(select);
        // Saved right away, so the chosen order is still set the next time the dialog opens.
        Sy.SyPlayerPrefs.SetInt("RecipeOrder", order);
        Sy.SyPlayerPrefs.Save();
        ClearPaginator();
        StartCoroutine(Initialize());
      };

      ControllerRequest request = ControllerRequest.Create(new object[] 
			{
				"Selected", order.ToString(),
				"Callback", callback,
			});

      yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
        dialog.gameObject, request, selectDialogTarget));
    }

    private IEnumerator Initialize()
    {
      // The first call after creation always clears the paginator so the list is fetched fresh.
      // Later calls rely on their callers having cleared it.
      if (!isFirstLoaded)
      {
        recipeService.Paginator.Clear();
      }

      // Page 1 loads only when the paginator is empty. If it already holds items, the sprites and
      // total count are not republished.
      if (recipeService.Paginator.total == 0)
      {
        yield return StartCoroutine(
          LoadPaginator(1, paginatorView.maxListNum, delegate { }));

        dispatcher.Set("SelectedCategory", categorySpriteNames[category]);
        dispatcher.Set("SelectedOrder", orderSpriteNames[order]);
        dispatcher.Set(paginatorView.pathOfTotalCount, recipeService.Paginator.total);
        dispatcher.Notify();
      }
    }

    private IEnumerator LoadPaginator(int page, int perpage, Action onComplete)
    {
      yield return StartCoroutine(recipeService.RequestList(page, perpage, category, order));
      dispatcher.Set("RecipeItems", recipeService.Paginator.items);
      dispatcher.Set("IsViewMode", isViewMode);
      onComplete();
    }

    private void ClearPaginator()
    {
      recipeService.Paginator.Clear();
    }
  }
}
