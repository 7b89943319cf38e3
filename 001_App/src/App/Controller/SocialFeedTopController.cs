/*
 * Scene controller with three tabs: help history, friends' activity and the user's own activity.
 * OnLoad hooks the help paginator to LoadHelpHistory and selects the tab named by "tab_type" in
 * the request, falling back to the friends tab. Help history is fetched when the help tab is
 * chosen while service.helpPaginator is still null, and after that the paginator asks for further
 * pages through LoadHelpHistory. The two activity tabs are separate feed controllers, and each is
 * unloaded in turn when the scene unloads.
 */
namespace App.Controller {

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    using App.Controller.Common;
    using App.View.Common;
    using App.Service;
    using App.View.Common.Bind;
    using App.Model;

    public class SocialFeedTopController : SceneController {
        // Help
        private const string HELP = "help";
        // 友達のアクティビティ
        private const string FRIEND_ACTIVITY = "friend_activity";
        // 自分のアクティビティ
        private const string MY_ACTIVITY = "my_activity";

        /// <summary>
        /// Holds the help paginator result, which stays null until the first help request
        /// completes.
        /// </summary>
        private HistoryService service = new HistoryService();

        /// <summary>
        /// Sort order sent with every help history request.
        /// </summary>
        private string order = "desc";

        [SerializeField]
        protected StatusDialogController statusDialog;

        [SerializeField]
        protected List<TabButton> tabButtonOnList;

        [SerializeField]
        protected BindPoolPaginatorView helpPaginator;
        [SerializeField]
        private GameObject emptyHelp;

        [SerializeField]
        protected SocialFeedController myActivityController;

        [SerializeField]
        protected SocialFriendFeedController friendActivityController;

        public override IEnumerator OnLoad(ControllerRequest request) {
            helpPaginator.onLoadList = LoadHelpHistory;

            // 指定がなければ友達タブを選択
            yield return StartCoroutine(OnTabSelect(request.Get<string>("tab_type")));
        }

        public override IEnumerator OnUnload() {
            yield return StartCoroutine(myActivityController.OnUnload());
            yield return StartCoroutine(friendActivityController.OnUnload());
            yield return base.OnUnload();
        }

        /// <summary>
        /// Stops before touching any view if the scene manager is already changing scene because of
        /// an error. Otherwise it shows the empty-help object when the total is 0 and binds the
        /// paginator data.
        /// </summary>
        private IEnumerator LoadHelpHistory(int page, int perpage) {
            yield return StartCoroutine(service.RequestHelp(page, perpage, order));

            if (Global.SceneManager.IsErrorChangeScene) {
                yield break;
            }

            emptyHelp.SetActive(service.helpPaginator.total == 0);
            Dispatcher.Set(helpPaginator.BindPath, service.helpPaginator);
        }

        #region Controll For View

        // 各タブの描写
        private void TabManager(int index) {
            // Index 0 is help, 1 is friends and 2 is the user's own activity, matching the order
            // of tabButtonOnList. The button is clicked only when its object is inactive in the
            // hierarchy, so an already-selected tab is not clicked again.
            TabButton tabButton = tabButtonOnList[index];

            // タブボタンがタップしたタブと違ったら切り替え
            if (!tabButton.gameObject.activeInHierarchy) {
                tabButton.OnClick();
            }
        }

        // ステータスダイアログのロードと表示
        // App.View.Bbs.MyIcon || SocialFriendFeedViewCommentのため、av.Uidを投げている
        private void OnLoadStatusDialog(int uid) {
            Global.SceneManager.InstantiateDialog(statusDialog.gameObject, ControllerRequest.Create("Uid", uid));
        }

        #endregion

        #region Controll For User Operation

        // タブをクリックして表示切り替え
        private IEnumerator OnTabSelect(string tab) {
            // A missing tab name selects the friends tab.
            tab = tab ?? FRIEND_ACTIVITY;

            switch (tab) {
            case HELP:
                TabManager(0);
                if (service.helpPaginator == null) {
                    yield return StartCoroutine(LoadHelpHistory(1, helpPaginator.perpage));

                    if (Global.SceneManager.IsErrorChangeScene) {
                        yield break;
                    }
                }
                break;
            case FRIEND_ACTIVITY:
                TabManager(1);
                break;
            case MY_ACTIVITY:
                TabManager(2);
                break;
            // An unknown tab name exits without switching tabs and without calling Notify.
            default:
                yield break;
            }

            Dispatcher.Notify();
        }

        #endregion

        #region Controll Button Action

        private void OnClickBackButton() {
            // Leaves for the scene named "My".
            Global.SceneManager.LoadScene("My");
        }

        #endregion
    }
}
