/*
 * Shows one recipe's details with the one action button that fits its state, and runs cooking,
 * learning with peco, or buying with star coins. OnLoad resolves the recipe through GetRecipe,
 * lays out the rank stars and the required-recipe icons, picks the button in ButtonControl and
 * pushes the label values through Dispatcher. Learning and coin purchase both close the dialog
 * with OnUnloadAnimationCompletedLearn set as the unload callback, so the learn dialog opens only
 * after the close animation. The recipe and isViewMode fields are set in OnLoad and read by every
 * later handler, so the handlers assume OnLoad ran and found a recipe.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Model.ShortPeco;
using App.View.Common;
using App.View.Navi;
using App.View.Common.Bind;
using App.View.StarCoin;
using App.Util;

namespace App.Controller.Recipe
{
  public class RecipeDetailDialogController : RecipeDialogBaseController
  {
    private const int EXP_GAUGE_WIDTH = 176;

    [SerializeField]
    protected RecipeLearnController recipeLearnDialog;

    [SerializeField]
    protected ButtonManagerView buttonCooking;

    [SerializeField]
    protected ButtonManagerView buttonLearn;

    [SerializeField]
    protected ButtonManagerView buttonPurchaseCoin;

    [SerializeField]
    protected GameObject buttonLevelLock;

    [SerializeField]
    protected GameObject buttonMasterRecipeLock;

    [SerializeField]
    protected BindZippedTextureView textureView;

    [SerializeField]
    protected GameObject locked;

    [SerializeField]
    protected GameObject lockedMask;

    [SerializeField]
    protected GameObject unlocked;

    [SerializeField]
    protected UIGrid grid;

    [SerializeField]
    protected BindSingleListView listView;

    [SerializeField]
    private List<UISprite> rank;

    [SerializeField]
    private UISprite categoryBackground;

    [SerializeField]
    private UISprite categoryIcon;

    [SerializeField]
    private UILabel rankLabel;

    [SerializeField]
    private GameObject foodNmuberObject;

    [SerializeField]
    private TextView recipeDetailNameText;

    [SerializeField]
    private GameObject recipeMasterIcon;

    private Service.RecipeService recipeService = Global.RecipeService;
    private Service.StarShopService starShopService = new Service.StarShopService();
    private App.Model.Recipe.Recipes recipe;
    private bool isViewMode;
    private App.Model.Recipe.Recipes baseRecipe;

    public override IEnumerator OnLoad(ControllerRequest request)
    {
      yield return StartCoroutine(base.OnLoad(request));
      var viewMode = request.Get<bool>("IsViewMode");
      isViewMode = viewMode;

      // Cleared first so the lookup starts from nothing and a recipe from an earlier load is never
      // reused; a null result stops the load below.
      recipe = null;
      yield return StartCoroutine(GetRecipe(request));

      if (recipe == null)
      {
        yield break;
      }

      textureView.UpdateView("Recipe_Thumb_512", recipe.food_id.ToString());

      locked.SetActive(recipe.is_lock);
      unlocked.SetActive(!recipe.is_lock);

      categoryBackground.color = recipe.food.GetCategoryColor();
      categoryIcon.spriteName = recipe.food.CategorySprite;

      for (int i = 0; i < rank.Count; i++)
      {
        // Star i is lit when its 1-based position is within the rank: with rank 3 and five
        // sprites, stars 0 to 2 show and 3 and 4 hide.
        rank[i].enabled = (i + 1 <= recipe.food.rank);
      }

      rankLabel.text = recipe.food.rank.ToString();

      // star数に応じてレシピ位置を調整する
      Transform rankTransform = rank[0].GetComponentInParent<UIGrid>().transform;
      // Moves the star row left by half a star width for each extra star so the lit stars stay
      // centered: a 40-wide star at rank 3 gives 20 * 2 = 40, so the row sits at x = -40, y = 10.
      float rankX = (rank[0].width / 2) * (recipe.food.rank - 1);
      rankTransform.localPosition = new Vector3(-rankX, 10, 0);

      var isCanUnlockLevel = recipe.CanUnlockLevel();

      // A locked recipe keeps the locked panel and is also published under "Recipe". An unlocked
      // one still gets the locked panel when its level requirement is unmet or it is unlearned, so
      // only learned recipes at a reachable level show the unlocked panel.
      if (recipe.is_lock)
      {
        Dispatcher.Set("Recipe", recipe);
      }
      else if (!isCanUnlockLevel || !recipe.is_learned)
      {
        locked.SetActive(true);
        unlocked.SetActive(false);
      }

      // Centers the required-recipe icons the same way: with cellWidth 100 and three required
      // recipes, x = 50 * 2 = 100 and the grid moves to -100. With one recipe x is 0, and with
      // none the grid moves right by half a cell.
      float x = grid.cellWidth / 2f * (recipe.required_recipes.Count - 1f);
      Transform trans = grid.transform;
      trans.localPosition = new Vector3(-x, trans.localPosition.y, 0);
      listView.UpdateModels(recipe.required_recipes);

      // Assumes the locked panel has a child named "Description". Growth foods show it; other
      // foods hide it along with the locked mask.
      GameObject descriptionObj = locked.transform.FindChild("Description").gameObject;
      if (recipe.food.IsGrowth)
      {
        descriptionObj.SetActive(true);
      }
      else
      {
        lockedMask.SetActive(false);
        descriptionObj.SetActive(false);
      }

      recipeMasterIcon.gameObject.SetActive(recipe.IsLevelMax());

      ButtonControl();

      Dispatcher.Set("Name", recipe.food.name);
      Dispatcher.Set("Comment", recipe.food.comment);
      Dispatcher.Set("UnlockLevel", recipe.food.unlock_level);
      Dispatcher.Set("SalePeco", recipe.food.peco);
      Dispatcher.Set("CategoryName", recipe.food.category_name);
      // "D3" pads the number to three digits, so food number 7 shows as "007". Number 0 hides the
      // whole number object below.
      Dispatcher.Set("FoodNumber", recipe.food_number.ToString("D3"));
      Dispatcher.Set("Level", recipe.level);
      Dispatcher.Set("MaxLevel", recipe.max_level);
      Dispatcher.Set("Exp", recipe.exp);
      Dispatcher.Set("NextExp", recipe.next_exp);
      Dispatcher.Set("CookTimeLabel", recipe.CookTimeLabel);
      Dispatcher.Set("Num", recipe.num);
      Dispatcher.Set("Price", recipe.price);
      foodNmuberObject.SetActive(!(recipe.food_number == 0));
      // Coin prices are published only for star-shop recipes, whose starShopContent holds them.
      if (recipe.IsStarShop)
      {
        Dispatcher.Set("Bronze", recipe.starShopContent.bronze);
        Dispatcher.Set("Silver", recipe.starShopContent.silver);
        Dispatcher.Set("Gold", recipe.starShopContent.gold);
      }
      Dispatcher.Notify();
      // The name width is adjusted only after the load animation ends, once Notify has filled in
      // the name text.
      yield return loadAnimationEnded;
      recipeDetailNameText.UpdateTextWidthSize();
    }

    private void OnLoadDetailDialog(App.Model.Recipe.Recipes recipe)
    {
      // Keeps the chosen recipe and sets ReloadDetailView as the unload callback, so the new
      // detail opens only after this dialog has finished closing.
      this.baseRecipe = recipe;
      unloadAnimationCompleted = ReloadDetailView;

      Global.SceneManager.CloseDialog(this);
    }

    private IEnumerator ReloadDetailView()
    {
      // Reopens for the chosen food in normal mode and passes on this dialog's cooking callback
      // and stove, so cooking from the new detail reaches the same caller and stove.
      var req = ControllerRequest.Create(new object[] { "FoodId", baseRecipe.food_id, "IsViewMode", false, "Callback", callback, "StoveId", stoveId });

      //ロードした際にボタンを有効化したいため
      buttonCooking.Enable();
      TweenScale tweenScl = buttonCooking.GetComponent<TweenScale>();
      if(tweenScl != null) tweenScl.enabled = false;

      // Pops the history entry first, then creates a new instance of this same dialog object under
      // the same parent with the new request.
      Global.History.PopDialogStack();
      Global.SceneManager.InstantiateDialog(gameObject, req, transform.parent.gameObject);
      yield return 0;
    }

    private IEnumerator GetRecipe(ControllerRequest request)
    {
      // A Recipe given in the request overrides FoodId, but in both cases the recipe is fetched
      // again by id, so the data shown is what the service returns.
      var foodId = System.Convert.ToInt32(request.Get<object>("FoodId"));
      recipe = request.Get<App.Model.Recipe.Recipes>("Recipe");

      if (recipe != null)
      {
        foodId = recipe.food_id;
      }

      //FoodIdがnullの場合の処理
      if (foodId == 0)
      {
        // In debug builds a missing id falls back to food 1. Release builds stop here and leave
        // recipe as the request held it.
        if (Debug.isDebugBuild)
        {
          foodId = 1;
        }
        else
        {
          yield break;
        }
      }

      yield return StartCoroutine(recipeService.RequestGet(foodId));
      recipe = recipeService.Recipe;
    }

    /// <summary>
    /// Hides all five buttons, then shows at most one; in view mode all of them stay hidden.
    /// Otherwise the branch order decides: a learned recipe gets Cooking and a star-shop recipe
    /// gets coin purchase. A recipe that is not IsOther gets Learn when CanUnlock holds, the level
    /// lock when the level is too low, and the master-recipe lock when the level is enough but
    /// CanUnlock still fails. An unlearned IsOther recipe outside the star shop gets no button.
    /// </summary>
    private void ButtonControl()
    {
      buttonCooking.gameObject.SetActive(false);
      buttonLearn.gameObject.SetActive(false);
      buttonLevelLock.SetActive(false);
      buttonPurchaseCoin.gameObject.SetActive(false);
      buttonMasterRecipeLock.SetActive(false);

      if (!isViewMode)
      {
        if (recipe.is_learned)
        {
          buttonCooking.gameObject.SetActive(true);
          buttonCooking.Enable();
        }
        else if (recipe.IsStarShop)
        {
          buttonPurchaseCoin.gameObject.SetActive(true);
          buttonPurchaseCoin.Enable();
        }
        else if (!recipe.food.IsOther)
        {
          if (recipe.CanUnlock())
          {
            buttonLearn.gameObject.SetActive(true);
            buttonLearn.Enable();
          }
          else if (!recipe.CanUnlockLevel())
          {
            buttonLevelLock.SetActive(true);
          }
          else if (!recipe.CanUnlock() && recipe.CanUnlockLevel())
          {
            buttonMasterRecipeLock.SetActive(true);
          }
        }
      }
    }

    //|| 調理処理
    private IEnumerator OnCooking()
    {
      // Looks for a free stove only when none was passed in. A result of -1 shows the alert and
      // stops the flow here.
      yield return StartCoroutine(SearchFreeStove());

      if (TryLoadNotFreeStoveAlertDialog())
      {
        yield break;
      }

      // Disabled only when cooking can go ahead. When peco is short, Cooking takes the short-peco
      // path instead and the button stays enabled.
      if (recipe.CanCooking())
      {
        buttonCooking.Disable();
      }

      yield return StartCoroutine(Cooking(recipe));
    }

    //|| レシピ解放処理
    private IEnumerator OnLearn()
    {
      if (recipe.is_learned)
      {
        yield break;
      }

      // Without enough peco, this dialog closes and the short-peco dialog opens for the food's
      // price. If peco is then applied, the reloaded dialog calls OnRetryAction, which runs this
      // method again.
      if (!recipe.CanPurchase())
      {
        LoadShortPecoDialog(recipe.food.peco, ShortPecoApplyDiamond.ApplyType.food);
        yield break;
      }

      // Disabled before the request so a second tap cannot send another learn request.
      buttonLearn.Disable();
      yield return StartCoroutine(recipeService.RequestLearned(recipe.food.food_id));

      HeaderNavi header = HeaderNavi.GetInstance();

      // With a result, peco and recipe count are taken from the server, exp is added locally from
      // learning_exp, and TryLevelup runs. Without a result, the price is subtracted locally, from
      // the header if it is open and otherwise from the user model.
      if (recipeService.Learned != null)
      {
        if (header != null)
        {
          // ヘッダーが開いている場合
          header.UpdatePeco(recipeService.Learned.peco);
          header.TryLevelupAppoint(recipe.food.learning_exp);
        }
        // いつヘッダーが開いてもいいように実際の値も変更しておく
        Global.UserService.OwnUser.exp += recipe.food.learning_exp;
        Global.UserService.OwnUser.peco = recipeService.Learned.peco;
        Global.UserService.OwnUser.recipe_num = recipeService.Learned.recipe_num;
        Global.UserService.OwnUser.TryLevelup();
        Global.UserRecipeService.learningRecipe(recipe.food.food_id);
      }
      else if (header != null)
      {
        header.DecreasePeco(recipe.food.peco);
      }
      else
      {
        Global.UserService.OwnUser.peco -= recipe.food.peco;
      }

      // Both the paginator and the service cache are cleared, so lists and details are fetched
      // again with the new learned state.
      recipeService.Paginator.Clear();
      recipeService.ClearCache();

      // Set in both branches. When opened from a quest, the dialog stays open with Cooking in
      // place of Learn, and the learn dialog appears whenever it closes later. Otherwise the
      // dialog closes now and the learn dialog follows the close animation.
      unloadAnimationCompleted = OnUnloadAnimationCompletedLearn;

      if(_isOpenerDialogQuestDialog())
      {
        buttonLearn.gameObject.SetActive(false);
        buttonCooking.Enable();
        buttonCooking.gameObject.SetActive(true);
      }
      else
      {
        Global.SceneManager.CloseDialog(this);
      }
    }

    private IEnumerator OnPurchaseCoin()
    {
      // Only unlearned star-shop recipes can be bought, and nothing happens until the star-coin
      // balance has been loaded.
      if (recipe.is_learned || !recipe.IsStarShop)
      {
        yield break;
      }

      if (Global.StarCoinService.starCoin == null)
      {
        yield break;
      }

      //スタコイン足りない時
      if (!Global.StarCoinService.starCoin.CanPurchase(recipe.starShopContent))
      {
        ShowCoinShortageAlert();
        yield break;
      }

      buttonPurchaseCoin.Disable();
      // The paginator is cleared whether or not the purchase succeeds. A false result shows the
      // same shortage alert as the local check.
      yield return StartCoroutine(starShopService.RequestPurchase(recipe.starShopContent.star_shop_id, recipe.starShopContent.content_index));
      recipeService.Paginator.Clear();

      if (starShopService.purchaseResult == false)
      {
        ShowCoinShortageAlert();
        yield break;
      }

      // Only purchaseResult is read from the service, so the local balance is reduced here by the
      // content's price and the header coins are redrawn.
      Global.StarCoinService.starCoin.Purchase(recipe.starShopContent);
      StarCoinHeaderView.GetHeaderComponent().DrawCoins();

      unloadAnimationCompleted = OnUnloadAnimationCompletedLearn;
      Global.SceneManager.CloseDialog(this);
    }


    private void ShowCoinShortageAlert()
    {
      var request = ControllerRequest.Create(new object[] { "Text", "Coin is not enough!" });
      Global.SceneManager.InstantiateDialog(alertDialog.gameObject, request);
    }

    private bool _isOpenerDialogQuestDialog()
    {
      // Reads the history entry at index 1 and compares type names as strings, so only an exact
      // QuestDetailController matches, not a subclass.
      DialogController dialog = Global.History.GetDialogNameAtHistory(1);
      var isQuest = (dialog != null && dialog.GetType().ToString() == typeof(QuestDetailController).ToString());
      return isQuest;
    }

    //献立表紹介ダイアログ
    private IEnumerator OnUnloadAnimationCompletedLearn()
    {
      recipe.is_learned = true;
      var request = ControllerRequest.Create(new object[] { "Food", recipe.food });
      Global.SceneManager.InstantiateDialog(recipeLearnDialog.gameObject, request);
      yield return 0;
    }

    protected override void OnRetryAction()
    {
      // The base calls this after reload when the short-peco dialog reported peco applied; here it
      // always retries learning.
      StartCoroutine(OnLearn());
    }
  }
}
