/*
 * Shows one promotion in an information dialog, passing its title, body and image to the base
 * dialog. Closing the dialog sends the no-remind checkbox value to the server. The detail action
 * builds a MultiTransition from the promotion's view. Scene views load at once after sending the
 * choice. Dialog views load only after this dialog's close animation, through a swapped unload
 * callback. Other views load without closing this dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace App.Controller.My
{
  public class PromotionController : App.Controller.Common.InformationDialogController
  {
    [SerializeField]
    protected UIToggle checkbox;

    [SerializeField]
    protected GameObject buttonDetail;

    [SerializeField]
    protected UIPanel scrollPanel;

    [SerializeField]
    protected UISprite backgroundBar;

    [SerializeField]
    protected List<DialogController> dialogList;

    [SerializeField]
    protected WebViewDialogController webviewDialog;

    protected App.Model.Promotion.Promotion promotion;

    private MultiTransition transition;

    private App.Service.PromotionService service = new App.Service.PromotionService();

    public override IEnumerator OnLoad (App.Controller.ControllerRequest request)
    {
      // A promotion missing from the request falls back to the one already held. With neither, the
      // dialog closes at once.
      promotion = request.Get<App.Model.Promotion.Promotion>("Promotion") ?? promotion;
      if (promotion == null) {
        App.Global.SceneManager.CloseDialog(this);
        yield break;
      }

      yield return StartCoroutine(base.OnLoad(App.Controller.ControllerRequest.Create(
            "Title", promotion.title, "Text", promotion.body, "ImageUrl", promotion.image_url)));
      // The bar width comes from the promotion and is set after the base load has filled the text.
      backgroundBar.width = promotion.backgroundBarWidth;
      UpdateButtonDetail();

      Dispatcher.Notify();
    }

    public override IEnumerator OnUnload()
    {
      // The no-remind choice is sent on every unload that has a promotion, checked or not, so the
      // server always receives the checkbox state.
      yield return StartCoroutine(NoremindRequest());
    }

    protected override IEnumerator OnUnloadAnimationCompleted()
    {
      image.ReleaseTextureResource();
      StartCoroutine(base.OnUnloadAnimationCompleted());
      yield break;
    }

    /// <summary>
    /// Used instead of the base callback when the detail is a dialog. The texture is released
    /// first, and the detail is then loaded once this dialog has been unloaded.
    /// </summary>
    protected IEnumerator OnUnloadAnimationCompletedWithDetail()
    {
      image.ReleaseTextureResource();
      StartCoroutine(base.OnUnloadAnimationCompleted());

      if (transition != null) {
        transition.Load();
      }

      yield break;
    }

    private IEnumerator NoremindRequest()
    {
      if (promotion == null) {
        yield break;
      }
      string check = checkbox.value ? "1" : "0";
      yield return StartCoroutine(service.RequestNoremind(promotion.id, check));
    }

    // The detail button shows only when the promotion has a view to open.
    private void UpdateButtonDetail()
    {
      // The detail button is hidden whenever view is null or empty.
      buttonDetail.SetActive(!string.IsNullOrEmpty(promotion.view));
    }

    private IEnumerator OnLoadDetail()
    {
      if (promotion == null || string.IsNullOrEmpty(promotion.view)) {
        App.Global.SceneManager.CloseDialog(this);
        yield break;
      }

      // The transition is kept in a field because the dialog path loads it later, from
      // OnUnloadAnimationCompletedWithDetail.
      transition = new MultiTransition(promotion.view_type, promotion.view, dialogList, webviewDialog);

      if (transition.IsScene()) {
        yield return StartCoroutine(NoremindRequest());
        transition.Load();
      }
      else if (transition.IsDialog()) {
        // The unload callback is replaced before closing, so the detail dialog opens only after
        // this one has finished unloading.
        unloadAnimationCompleted = OnUnloadAnimationCompletedWithDetail;
        App.Global.SceneManager.CloseDialog(this);
      }
      else {
        transition.Load();
      }
    }

    private IEnumerator TestLoad()
    {
      // Runs only in debug builds. It uses the first promotion from the server list, or a fixed
      // sample when the list is empty.
      if (!Debug.isDebugBuild) {
        yield break;
      }
      yield return StartCoroutine(service.RequestList());

      if (service.PromotionList.Count > 0) {
        promotion = service.PromotionList[0];
      }
      else {
        promotion = new App.Model.Promotion.Promotion();
        promotion.id = 1;
        promotion.title = "title";
        promotion.body = "this is a test message.";
        promotion.view_type = "dialog";
        promotion.view = "Scene/Gacha";
        promotion.image_url = "http://images.example/campaign/gacha/2.png";
      }
    }
  }
}
