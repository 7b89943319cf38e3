/*
 * Base for the recipe dialogs. It reads the stove, the cooking callback and the back setting from
 * the request, and it provides the cook request, the free-stove lookup and the short-peco detour.
 * When peco is short, the dialog closes and opens the short-peco dialog after its close animation.
 * That dialog's apply result sets isRetryAction, and on the next load LoadAnimationCompleted calls
 * the subclass's OnRetryAction once and then resets the flag.
 */
using UnityEngine;
using System;
using System.Collections;
using App.Model.Recipe;
using App.Model.ShortPeco;
using App.Model.Kitchen;
using App.Service;
using App.View.Navi;
using App.Controller.Common;
using App.Util;

namespace App.Controller.Recipe
{
  public class RecipeDialogBaseController : DialogController
  {
    [SerializeField]
    protected AlertDialogController alertDialog;

    [SerializeField]
    protected ShortPecoDialogController shortPecoDialog;

    [SerializeField]
    protected PushConfirmDialogController pushConfirmDialog;

    protected int stoveId;
    protected Action<Stove> callback;

    protected bool isRetryAction;

    protected Action<bool> onPecoAppliedAction;

    private int requiredPeco;
    private ShortPecoApplyDiamond.ApplyType applyType;

    private bool isCooking;

    protected KitchenService kitchenService = new KitchenService();

    public override IEnumerator OnLoad(ControllerRequest request)
    {
      isBack = true;
      isCooking = false;
      stoveId = request.Get<int>("StoveId");
      callback = request.Get<Action<Stove>>("Callback");
      onPecoAppliedAction = request.Get<Action<bool>>("OnPecoApplied");
      // IsBack replaces the default of true only when the request holds a bool.
      var isBackEnable = request.Get<object>("IsBack");
      if (isBackEnable != null && isBackEnable is bool)
      {
        isBack = (bool)isBackEnable;
      }
      yield break;
    }

    protected override void LoadAnimationCompleted()
    {
      base.LoadAnimationCompleted();
      if (isRetryAction)
      {
        OnRetryAction();
      }
      isRetryAction = false;
    }

    // 子クラスで具体的な処理を書く(リトライ処理)
    protected virtual void OnRetryAction()
    {
    }

    //調理する
    protected IEnumerator Cooking(Recipes recipe)
    {
      // When peco is short for cooking, the shortfall is based on the recipe's cost and uses no
      // apply type.
      if (!recipe.CanCooking())
      {
        LoadShortPecoDialog(recipe.cost, ShortPecoApplyDiamond.ApplyType.none);
        yield break;
      }

      //調理前にAppPush確認ダイアログ出す
      if (PushConfirmManager.IsNeedShowAppPushConfirmDialog(PushConfirmManager.type.Cook)){
        ControllerRequest pushConfirmRequest = ControllerRequest.Create(new object[] { "Type", PushConfirmManager.type.Cook });
        // Cooking does not continue until the push confirmation modal has finished.
        yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(pushConfirmDialog.gameObject, pushConfirmRequest));
      }

      // Blocks a second cook request while one is running. The flag is reset only in OnLoad, so
      // once set, cooking stays blocked until the dialog loads again, including after a null
      // cookResult.
      if (isCooking)
      {
        yield break;
      }

      isCooking = true;

      yield return StartCoroutine(kitchenService.RequsetCook(stoveId, recipe.food_id));

      if (kitchenService.cookResult == null)
      {
        yield break;
      }

      HeaderNavi.GetInstance().UpdatePeco(kitchenService.cookResult.peco);

      // With a callback, the caller gets the new stove, the unload callback is dropped and the
      // dialog stack is cleared before closing. Without one, the dialog closes and the Kitchen
      // scene loads.
      if (callback != null)
      {
        callback(kitchenService.cookResult.stove);
        unloadAnimationCompleted = null;
        Global.History.ClearDialogStack();
        Global.SceneManager.CloseDialog(this);
      }
      else
      {
        Global.SceneManager.CloseDialog(this);
        Global.SceneManager.LoadScene("Kitchen");
      }
    }

    // かまどの予約処理
    protected IEnumerator SearchFreeStove()
    {
      // かまど情報がない場合
      if (stoveId == 0)
      {
        // A FreeStoveId of -1 is the value TryLoadNotFreeStoveAlertDialog treats as no free stove.
        yield return StartCoroutine(kitchenService.RequestGetFreeStove());
        stoveId = kitchenService.FreeStoveId;
      }
    }

    // かまどエラー表示
    protected bool TryLoadNotFreeStoveAlertDialog()
    {
      if (stoveId == -1)
      {
        // エラーダイアログへ
        var request = ControllerRequest.Create(new object[] 
					{
            "Text", Localization.instance.Get("RecipeAlertDialog_Label_NotFreeStove"),
					});
        Global.SceneManager.InstantiateDialog(alertDialog.gameObject, request);
        return true;
      }
      return false;
    }

    // ShortPecoDialogを表示する
    protected void LoadShortPecoDialog(int requiredPeco, ShortPecoApplyDiamond.ApplyType applyType)
    {
      // These are saved for OnUnloadAnimationCompletedShortPeco, which runs only after the close
      // animation.
      this.requiredPeco = requiredPeco;
      this.applyType = applyType;
      unloadAnimationCompleted = OnUnloadAnimationCompletedShortPeco;
      Global.SceneManager.CloseDialog(this);
    }

    private IEnumerator OnUnloadAnimationCompletedShortPeco()
    {
      // Replaces any OnPecoApplied from the request, so applying peco only sets the retry flag for
      // the next load.
      onPecoAppliedAction = delegate(bool isApplied)
      {
        isRetryAction = isApplied;
      };

      // Requests the shortfall rather than the full price: 500 required with 320 owned requests
      // 180.
      Global.SceneManager.InstantiateDialog(shortPecoDialog.gameObject, ControllerRequest.Create(new object[]
      {
          "Peco", requiredPeco - Global.UserService.OwnUser.peco,
          "IsBack", true,
          "ApplyType", applyType,
          "OnPecoApplied", onPecoAppliedAction,
      }));
      yield return 0;
    }
  }
}
