/*
 * Loads banner data through a BannerService and publishes it to the carousel view via the
 * Dispatcher. Transition hands a banner's type and path to MultiTransition together with the
 * configured dialogs, and OnReopen reruns the load with IsReopen set. When the carousel's close
 * animation ends, the controller sends a close request, tells its parent "OnCloseBanner" and
 * clears Global.isBannerShow.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using App.Model.Myrstn;
using App.Service;
using UnityEngine;

namespace App.Controller.My {
  public class BannerController : StaticController {
    [SerializeField] protected View.Carousel carousel;
    [SerializeField] protected List<DialogController> dialogs;
    [SerializeField] protected WebViewDialogController webviewDialog;
    BannerService service = new BannerService();

    public override IEnumerator OnLoad(ControllerRequest request) {
      // Every load adds this handler, and OnCloseFinish removes it, so a reopen after a close
      // attaches it once again.
      carousel.onCloseFinish += OnCloseFinish;

      if (request.Get<bool>("IsReopen")) {
        yield return StartCoroutine(service.RequestReopen());
      }

      // The list is fetched only when the service holds none or an empty one, so a non-empty list
      // already fetched is reused.
      if (service.bannerList == null || service.bannerList.Count == 0) {
        yield return StartCoroutine(service.RequestList());
      }

      // If the list is still null, the carousel, the global flag and the dispatcher keep their
      // previous state.
      if (service.bannerList == null) {
        yield break;
      }

      // 取得したデータを反映
      var isBannerShow = (service.bannerList.Count > 0);
      carousel.gameObject.SetActive(isBannerShow);
      Global.isBannerShow = isBannerShow;
      Dispatcher.Set("BannerList", service.bannerList);
      Dispatcher.Set("BannerCount", service.bannerList.Count);
      Dispatcher.Notify();
    }

    // 遷移の処理
    public void Transition(Banner banner) {
      var transition = new MultiTransition(banner.type, banner.path, dialogs, webviewDialog);
      transition.Load();
    }

    // 再表示の処理
    void OnReopen() {
      StartCoroutine(OnLoad(ControllerRequest.Create("IsReopen", true)));
      Global.isBannerShow = true;
    }

    // Closeアニメーション完了の処理
    void OnCloseFinish() {
      carousel.onCloseFinish -= OnCloseFinish;

      // Close通知
      StartCoroutine(service.RequestClose());
      GetParentController().SendMessage("OnCloseBanner");
      Global.isBannerShow = false;
    }
  }
}
