/*
 * Shows the history of thanks-letter senders in a paginated grid. OnLoad clears the paginator,
 * registers OnLoadList as its page loader and loads the current page. Each load binds the
 * service's sender paginator to the view through the dispatcher.
 */
namespace App.Controller.ThanksLetter
{
    using System.Collections;
    using App.Service;
    using UnityEngine;
    using Global = App.Global;
    using Controller = App.Controller;
    using View = App.View.Common.Bind;
    using App.Controller.Common;
    using Model = App.Model.ThanksLetter;

    public class ThanksLetterHistoryDialogController : Controller.DialogController
    {
        [SerializeField] protected StatusDialogController statusDialog = null;
        [SerializeField] protected View.BindPoolGridPaginatorView paginatorView = null;

        protected ThanksLetterService service = new ThanksLetterService();

        public override IEnumerator OnLoad(Controller.ControllerRequest request)
        {
            paginatorView.Clear();
            paginatorView.onLoadList = OnLoadList;
            yield return StartCoroutine(OnLoadList(paginatorView.PageIndex, paginatorView.perpage));
        }

        private IEnumerator OnLoadList(int page, int perpage)
        {
            // The service request runs only while no history result is cached; later page loads
            // reuse the cached result and bind the same paginator.
            if (service.HistoryResult == null)
            {
                yield return StartCoroutine(service.RequestHistory(page, perpage));
                // On a scene-change error nothing is bound.
                if (Global.SceneManager.IsErrorChangeScene) yield break;
            }

            Dispatcher.Set(paginatorView.BindPath, service.senderPaginator);
            Dispatcher.Notify();
        }

        /// <summary>
        /// Opens the status dialog for the given user id under the request key "Uid".
        /// </summary>
        private void OnLoadFriendDialog(int uid)
        {
            Controller.ControllerRequest req = Controller.ControllerRequest.Create(new object[] { "Uid", uid });
            Global.SceneManager.InstantiateDialog(statusDialog.gameObject, req);
        }
    }
}
