/*
 * Drives the friend-list scene, which has three tabs (friends, received requests, search). Swipe
 * paging over the friend list is done locally: the whole sorted and filtered list is fetched once,
 * and nine reusable item views are refilled per page, with fade and slide tweens. Server calls go
 * through one shared FriendListService instance, whose paginators and has_error flag are read
 * right after each request. FriendListManager holds the counts and the "changed" flags that decide
 * which lists are fetched again, and Dispatcher.Set/Notify pushes the results to bound views.
 * Dialogs for details, requests, Bluetooth search and filter/sort are opened from here, and their
 * results come back through callbacks or coroutines.
 */
using App.Component.Common.UI;
using App.Controller.Common;
using App.Model.FriendList;
using App.Service;
using App.UnityWrap;
using App.Util;
using App.View.Common;
using App.View.Common.Bind;
using App.View.Common.Data;
using App.View.FriendList;
using App.View.Navi;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace App.Controller.FriendList
{
    /**
     * アプリシーンフレンドリストのコントローラ
     */
    public class FriendListController : SceneController
    {
        /// <summary>
        /// Tab keys compared in OnTabSelect; any other value, including null, falls through to the
        /// friend tab.
        /// </summary>
        public const string TAB_FRIEND = "friend";
        public const string TAB_REQUEST = "request";
        public const string TAB_SEARCH = "search";

        /// <summary> 一度に表示する項目数 </summary>
        private const int ITEMS_PER_PAGE = 9;
        /// <summary> ページスライドのフェードにかける時間 </summary>
        private const float FADE_TIME = 0.2f;
        /// <summary> ぺージスライドにかける時間 </summary>
        private const float SLIDE_TIME = 0.2f;

        /// <summary> フレンド詳細ダイアログ </summary>
        [SerializeField]
        private StatusDialogController statusDialog;
        /// <summary> エラーダイアログ </summary>
        [SerializeField]
        private AlertDialogController friendErrorDialog;
        /// <summary> おすすめ一覧のダイアログ </summary>
        [SerializeField]
        private FriendRecommendListDialogController recommendListDialog;
        /// <summary> 受け取った友達申請一覧のダイアログ </summary>
        [SerializeField]
        private FriendRequestListDialogController requestListDialog;
        /// <summary> 送った友達申請の一覧ダイアログ </summary>
        [SerializeField]
        private FriendWaitListDialogController waitListDialog;
        /// <summary> Facebookフレンド候補者の一覧ダイアログ </summary>
        [SerializeField]
        private FriendFacebookListDialogController faceboolListDialog;
        /// <summary> Bluetooth設定ダイアログ </summary>
        [SerializeField]
        private FriendSearchBluetoothDialogController searchBluetoothDialog;
        /// <summary> 友達申請確認ダイアログ </summary>
        [SerializeField]
        private PushConfirmDialogController pushConfirmDialog;
        /// <summary> カテゴリ選択ダイアログ </summary>
        [SerializeField]
        private FriendListSelectDialogController selectDialog;
        /// <summary> フレンド一覧ページ数表示ビュー </summary>
        [SerializeField]
        private BindPoolGridPaginatorView friendPaginatorView;
        /// <summary> 検索一覧ページ数表示ビュー </summary>
        [SerializeField]
        private BindPoolPaginatorView searchPoolPaginator;
        /// <summary> タブボタンの一覧 </summary>
        [SerializeField]
        private List<TabButton> tabButtonOnList;
        /// <summary> フレンドがいない時に表示するオブジェクト </summary>
        [SerializeField]
        private GameObject noFriend;
        /// <summary> 検索結果 のテキスト </summary>
        [SerializeField]
        private GameObject searchResultLabel;
        /// <summary> Bluetooth設定ボタン </summary>
        [SerializeField]
        private ButtonManagerView buttonBTLConnect;
        /// <summary> タップ時のコライダ </summary>
        [SerializeField]
        private BoxCollider tapCollider;
        /// <summary> 初画面にリクエストを送るボタンを出すチュートリアルマネージャ </summary>
        [SerializeField]
        private DirectiveTutorialManager friendDTManager;
        /// <summary> スクロールバー表示領域 </summary>
        [SerializeField]
        private UIPanel scrollPanel;
        /// <summary> スクロールバー </summary>
        [SerializeField]
        private UIScrollBar scrollBar;
        /// <summary> スタンプ画像 </summary>
        [SerializeField]
        private BindZippedTextureView stampView;
        /// <summary> waitビュー </summary>
        [SerializeField]
        private UISprite waitSprite;
        /// <summary>
        /// Fixed pool of item slots reused for every page; LoadPage fills at most ITEMS_PER_PAGE of
        /// them and hides the rest.
        /// </summary>
        [SerializeField]
        private FriendItemView[] friendViews;
        /// <summary>
        /// Extra item shown only while the last page is displayed, after the friends on that page.
        /// </summary>
        [SerializeField]
        private GameObject facebookItem;

        /// <summary> Service </summary>
        private FriendListService service = new FriendListService();
        /// <summary> 選択中のタブ </summary>
        private string selectedTab;
        /// <summary> 検索キーワード </summary>
        private string searchKeyword;
        /// <summary> おすすめ一覧の何ページ目か </summary>
        private int recommendPage = 1;
        /// <summary> 申請一覧を一度でもチェックしたか </summary>
        private bool isCheckedTabRequest = false;

        /// <summary>
        /// Labels for the current filter and sort; also sent to the select dialog as the names
        /// currently shown.
        /// </summary>
        [SerializeField]
        private TextView filterTextView;
        [SerializeField]
        private TextView sortTextView;
        /// <summary>
        /// Stored as ints so they can be saved in player prefs; they are cast to
        /// FilterTypes/SortTypes for the lookup tables. Valid ranges are 0–1 for filter and 0–5 for
        /// sort, or the dictionary lookups throw KeyNotFoundException.
        /// </summary>
        private int filterType = 0;
        /// <summary>
        /// Default 1 is SortTypes.JOIN_NEW, matching the default read back from prefs in OnLoad.
        /// </summary>
        private int sortType = 1;

        // ローカライズキーのプレフィックス
        private readonly string filterKeyPrefix = "FriendList_FilterType_";
        /// <summary>
        /// Joined with filterKeyPrefix to form a localization key, e.g. CANHELP gives
        /// "FriendList_FilterType_CanHelp".
        /// </summary>
        private readonly Dictionary<FilterTypes, string> filterKeyNames = new Dictionary<FilterTypes, string>()
        {
            { FilterTypes.ALL, "All"},
            { FilterTypes.CANHELP, "CanHelp"},
        };
        /// <summary>
        /// Joined with sortKeyPrefix in the same way, e.g. HIGHLEVEL gives
        /// "FriendList_SortType_HighLevel".
        /// </summary>
        private readonly string sortKeyPrefix = "FriendList_SortType_";
        private readonly Dictionary<SortTypes, string> sortKeyNames = new Dictionary<SortTypes, string>()
        {
            { SortTypes.NAME, "Name"},
            { SortTypes.JOIN_NEW, "New"},
            { SortTypes.JOIN_OLD, "Old"},
            { SortTypes.HIGHLEVEL, "HighLevel"},
            { SortTypes.LOWLEVEL, "LowLevel"},
            { SortTypes.LOGIN, "Login"},
        };
        /// <summary>
        /// Translates the UI filter choice into the service's filter parameter for LoadFriendList.
        /// </summary>
        private readonly Dictionary<FilterTypes, FriendListService.FilterType> serviceFilterParam = new Dictionary<FilterTypes, FriendListService.FilterType>()
        {
            { FilterTypes.ALL, FriendListService.FilterType.None },
            { FilterTypes.CANHELP, FriendListService.FilterType.CanHelp },
        };

        /// <summary>
        /// Pairs the service sort key with its order, so that one UI sort choice sets both request
        /// parameters.
        /// </summary>
        private struct SortParams
        {
            public FriendListService.SortType sortType;
            public FriendListService.OrderType orderType;
        }

        /// <summary>
        /// Entries that omit a field leave it at the enum's zero value; JOIN_NEW sets neither
        /// field, so both are the service enums' defaults.
        /// </summary>
        private readonly Dictionary<SortTypes, SortParams> serviceSortParamTable = new Dictionary<SortTypes, SortParams>()
        {
            { SortTypes.NAME, new SortParams(){ sortType = FriendListService.SortType.NickName, orderType = FriendListService.OrderType.Asc} },
            { SortTypes.JOIN_NEW, new SortParams()},
            { SortTypes.JOIN_OLD, new SortParams(){orderType = FriendListService.OrderType.Asc} },
            { SortTypes.HIGHLEVEL, new SortParams(){sortType = FriendListService.SortType.Level} },
            { SortTypes.LOWLEVEL, new SortParams(){sortType = FriendListService.SortType.Level, orderType = FriendListService.OrderType.Asc} },
            { SortTypes.LOGIN, new SortParams(){sortType = FriendListService.SortType.Login} },
        };

        /// <summary>
        /// Numeric values must stay in step with the ints saved in prefs and returned by the select
        /// dialog's callback.
        /// </summary>
        public enum FilterTypes
        {
            ALL       = 0,
            CANHELP   = 1,
        }
        public enum SortTypes
        {
            NAME     = 0,
            JOIN_NEW = 1,
            JOIN_OLD = 2,
            HIGHLEVEL = 3,
            LOWLEVEL = 4,
            LOGIN = 5,
        }

        /// <summary>
        /// Set only when a press starts over the scroll panel; cleared on release or after one page
        /// move, so one drag turns at most one page.
        /// </summary>
        private bool isSwiping = false;
        private Vector3 mouseLastPos = Vector3.zero;
        /// <summary>
        /// Zero-based index of the shown page; maxPage is the page count and is recalculated in
        /// LoadFriendList.
        /// </summary>
        private int currentPage = 0;
        private int maxPage = 1;
        private GameObject slideGo;
        /// <summary>
        /// Rest position of the grid; slides move it 600 units to either side and always return it
        /// here.
        /// </summary>
        private Vector3 defaultSlidePosition;

        /// <summary>
        /// Values handed to stampView as its "Stamp" binding; the first is used when the list
        /// reloads, and a random one on each page turn.
        /// </summary>
        private readonly string[] stampArray = new string[] { "15", "20", "22", "30", "32" };

        private UITexture stampTexture;

        /// <summary>
        /// Setup must run before OnTabSelect, because the friend tab path uses slideGo,
        /// stampTexture and the filter/sort values. The "Tab" request value picks the initial tab,
        /// and null means the friend tab.
        /// </summary>
        public override IEnumerator OnLoad(ControllerRequest request)
        {
            loadAnimationCompleted = OnLoadAnimationCompleted;
            FriendListManager.Initialize();
            searchPoolPaginator.onLoadList = OnLoadSearchList;
            Dispatcher.Set("SearchTotal", 0);
            isCheckedTabRequest = false;
            // The "Grid" child is what page slides move and what LoadPage repositions.
            slideGo = scrollPanel.transform.FindChild("Grid").gameObject;
            defaultSlidePosition = slideGo.GetComponent<ChangeGridParamByAspect>().DefaultPosition;
            stampTexture = stampView.GetComponent<UITexture>();

            // Restores the last filter/sort choice; the defaults 0 and 1 are ALL and JOIN_NEW.
            filterType = Sy.SyPlayerPrefs.GetInt("FriendListFilter", 0);
            sortType = Sy.SyPlayerPrefs.GetInt("FriendListSort", 1);
            UpdateFilterSortText();

            // 通常状態では非表示
            buttonBTLConnect.gameObject.SetActive(false);

            // 初期化処理
            yield return StartCoroutine(OnTabSelect(request.Get<string>("Tab")));

            // Shows the tutorial guide once, only when its manager says it is due, and then marks
            // it as shown.
            if (friendDTManager.IsShow())
            {
                friendDTManager.Show(null);
                friendDTManager.Shown();
            }
        }

        /// <summary>
        /// ロード処理を行うアニメーションが完了した際のコールバック
        /// </summary>
        /// <returns> The animation complete. </returns>
        private IEnumerator OnLoadAnimationCompleted()
        {
            // タップの無反応領域の解除
            tapCollider.enabled = false;
            // Nothing to wait for; the coroutine form only matches the callback's type.
            yield break;
        }

        /// <summary>
        /// フレンド詳細ダイアログ生成
        /// </summary>
        /// <param name="uid"> uid </param>
        private void OnLoadFriendDialog(int uid)
        {
            // Passes the uid, plus this controller under "FriendList", so the detail dialog can
            // call back into it.
            ControllerRequest request = ControllerRequest.Create(
                "Uid", uid, "FriendList", this);
            Global.SceneManager.InstantiateDialog(statusDialog.gameObject, request);
        }

        /// <summary>
        /// おすすめ一覧ダイアログ生成.
        /// </summary>
        /// <returns> The recommend list dialog. </returns>
        private IEnumerator OnLoadRecommendListDialog()
        {
            // Loads the dialog first, then fetches again any request-related lists whose counts
            // changed while it was open.
            yield return StartCoroutine(Global.SceneManager.LoadDialogModel(recommendListDialog, null));
            // リストを取得する
            yield return StartCoroutine(InitializeRequestIndexList());
        }

        /// <summary>
        /// 受け取った友達申請一覧ダイアログ生成
        /// </summary>
        /// <returns> The request list dialog. </returns>
        private IEnumerator OnLoadRequestListDialog()
        {
            // Same pattern as the recommend dialog: load, then refresh the changed lists.
            yield return StartCoroutine(Global.SceneManager.LoadDialogModel(requestListDialog, null));
            // リストを取得する
            yield return StartCoroutine(InitializeRequestIndexList());
        }

        /// <summary>
        /// 送った友達申請一覧ダイアログ生成
        /// </summary>
        /// <returns> The wait list dialog. </returns>
        private IEnumerator OnLoadWaitListDialog()
        {
            // Same pattern: after the dialog model loads, changed counts are fetched again.
            yield return StartCoroutine(Global.SceneManager.LoadDialogModel(waitListDialog, null));
            // リストを取得する
            yield return StartCoroutine(InitializeRequestIndexList());
        }

        /// <summary>
        /// Facebookフレンド候補者一覧ダイアログ生成
        /// </summary>
        /// <returns> The facebook list dialog. </returns>
        private IEnumerator OnLoadFacebookListDialog()
        {
            // Same pattern for the Facebook candidates dialog.
            yield return StartCoroutine(Global.SceneManager.LoadDialogModel(faceboolListDialog, null));
            // リストを取得する
            yield return StartCoroutine(InitializeRequestIndexList());
        }

        /// <summary>
        /// Bluetooth検索画面起動時の設定画面の読み込み
        /// </summary>
        /// <returns> The request search bluetooth dialog. </returns>
        private IEnumerator OnLoadSearchBluetoothDialog()
        {
            // The button stays disabled for the whole initialization and is enabled again at the
            // end, so repeated taps cannot start a second one.
            buttonBTLConnect.Disable();
            // 初期化メッセージダイアログの呼び出し
            yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
                friendErrorDialog.gameObject,
                ControllerRequest.Create("Text", Localization.instance.Get("FriendListScene_Alert_BluetoothInitialize")), null));

            // Set from the Initialize callbacks, which the wait loop below polls.
            bool failed = false;
            bool initialized = false;
            // Shuts down any previous Bluetooth session and waits a frame before initializing
            // again.
            BluetoothLEHardwareInterface.FinishDeInitialize();
            yield return 0;
            BluetoothDeviceScript bluetoothDeviceScript = BluetoothLEHardwareInterface.Initialize(
                true,
                true,
                () => {
                    initialized = true;
                },
                (error) => {
                    failed = true;
                });
            // Waits until a callback fires or about 1.5 seconds of accumulated delta time pass. A
            // timeout leaves initialized false and ends in the failure dialog.
            float time = 0;
            while (!failed && !initialized)
            {
                yield return new WaitForFixedUpdate();
                time += Time.deltaTime;
                if (time >= 1.5f)
                {
                    break;
                }
            }

            // BluetoothLEの初期化に成功
            if (initialized)
            {
                // Bluetoothスキャンダイアログを読み込む
                Global.SceneManager.LoadDialog(searchBluetoothDialog, ControllerRequest.Create("BluetoothDeviceScript", bluetoothDeviceScript));
            }
            else
            {
                // 初期化失敗のエラー表示
                OnLoadErrorDialog(Localization.instance.Get("FriendListScene_Alert_BluetoothInitializeFailed"));
            }
            // Enabled again on both the success and the failure path.
            buttonBTLConnect.Enable();
        }

        /// <summary>
        /// エラーダイアログ生成
        /// </summary>
        /// <param name="message"> Message. </param>
        private void OnLoadErrorDialog(string message)
        {
            // Non-modal error popup; the caller's coroutine does not wait for it to close.
            Global.SceneManager.InstantiateDialog(friendErrorDialog.gameObject,
                ControllerRequest.Create("Text", message));
        }

        /// <summary>
        /// 友達申請の送信
        /// </summary>
        private IEnumerator OnRequest(int uid)
        {
            // 初めて友達申請を送ったらプッシュ通知のダイアログ表示
            if (PushConfirmManager.IsNeedShowAppPushConfirmDialog(PushConfirmManager.type.Friend))
            {
                // Modal dialog, so the friend request below is sent only after the user answers
                // the push-notification prompt.
                ControllerRequest request = ControllerRequest.Create(
                    "Type", PushConfirmManager.type.Friend);
                yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(pushConfirmDialog.gameObject, request, null));
            }

            yield return StartCoroutine(service.RequestFriendRequest(uid.ToString()));

            // A scene change caused by a communication error ends the coroutine before any local
            // state changes.
            if (Global.SceneManager.IsErrorChangeScene)
            {
                yield break;
            }

            // リクエスト一覧を再取得し、個数を保持する
            yield return StartCoroutine(InitializeRequestList());
            if (Global.SceneManager.IsErrorChangeScene)
            {
                yield break;
            }
            // On success, the target leaves the recommend list and the request count is published
            // again.
            TryLoadErrorDialog(() =>
            {
                FriendListManager.RemoveRecommendList(uid);
                SetRequestCount();
                Dispatcher.Notify();
            });
        }

        /// <summary>
        /// 友達申請を取りやめる
        /// </summary>
        private IEnumerator OnCancel(int uid)
        {
            // Local state changes only after the server call succeeds and no error scene change is
            // pending.
            yield return StartCoroutine(service.RequestFriendCancel(uid.ToString()));

            if (Global.SceneManager.IsErrorChangeScene)
            {
                yield break;
            }
            TryLoadErrorDialog(() =>
            {
                FriendListManager.Cancel();
                SetRequestCount();
                Dispatcher.Notify();
            });
        }

        /// <summary>
        /// 一括で申請を拒否する
        /// </summary>
        private IEnumerator OnRejectAll()
        {
            // Updates local state right after the server call, as long as no error scene change
            // happened.
            yield return StartCoroutine(service.RequestFriendRejectAll());

            if (Global.SceneManager.IsErrorChangeScene)
            {
                yield break;
            }

            FriendListManager.RejectAll();
        }

        /// <summary>
        /// 友達申請を承認する
        /// </summary>
        /// <param name="uid"> Uid. </param>
        private IEnumerator OnAccept(int uid)
        {
            // サーバへの通知
            yield return StartCoroutine(service.RequestFriendAccept(uid.ToString()));

            if (Global.SceneManager.IsErrorChangeScene)
            {
                yield break;
            }

            // Removed before new recommendations are fetched, so the accepted user does not stay
            // among the recommendations.
            FriendListManager.RemoveRecommendList(uid);

            // おすすめ選出
            yield return StartCoroutine(InitializeRecommendList());
            if (Global.SceneManager.IsErrorChangeScene)
            {
                yield break;
            }
            // The success branch applies the accept locally and updates the friend and wait
            // counts.
            TryLoadErrorDialog(() =>
            {
                FriendListManager.Accept();
                SetFriendCount();
                SetWaitCount();
                Dispatcher.Notify();
            });
        }

        /// <summary>
        /// Facebook友達請求を承認する
        /// </summary>
        /// <param name="uid"> Uid. </param>
        private IEnumerator OnAcceptFacebook(int uid)
        {
            // サーバへの通知
            yield return StartCoroutine(service.RequestFriendAcceptFacebook(uid));
            if (Global.SceneManager.IsErrorChangeScene)
            {
                yield break;
            }
            // The success branch updates the Facebook count shown on the request tab.
            TryLoadErrorDialog(() =>
            {
                FriendListManager.AcceptFacebook();
                SetFacebookCount();
                Dispatcher.Notify();
            });
        }

        /// <summary>
        /// ニックネームでフレンドを検索する
        /// </summary>
        public void OnSearch(string nickname)
        {
            // Bluetooth設定ボタンを非表示にする
            if (buttonBTLConnect.gameObject.activeSelf)
            {
                buttonBTLConnect.gameObject.SetActive(false);
            }
            // 検索結果テキストを表示する
            searchResultLabel.SetActive(true);

            StartCoroutine(InitializeSearchList(nickname));
        }

        /// <summary>
        /// 通信処理後の共通エラー処理メソッド
        /// </summary>
        private void TryLoadErrorDialog(System.Action onSuccess)
        {
            if (service.has_error)
            {
                OnLoadErrorDialog(service.message);
            }
            else
            {
                onSuccess();
            }
        }

        /// <summary>
        /// 友達一覧を初期化する
        /// </summary>
        private IEnumerator InitializeFriendList(bool isForceLoad = false)
        {
            // フレンド数に変動（追加・削除）があったら呼ぶ
            if (FriendListManager.isFriendCountChanged || isForceLoad)
            {
                // When a list already exists, it is cleared and hidden instantly; on the first
                // load it fades out.
                if (service.friendPaginator != null)
                {
                    service.friendPaginator.Clear();
                    TweenPageAlpha(1f, 0f, 0f);
                }
                else
                {
                    TweenPageAlpha(1f, 0f, FADE_TIME);
                }
                stampView.UpdateView("Stamp", stampArray[0]);

                yield return StartCoroutine(LoadItemCount());
                // Requests page 1 with perpage equal to the total, e.g. a total of 20 gets all 20
                // items in one response. This also sets maxPage.
                yield return StartCoroutine(LoadFriendList(1, service.friendPaginator.total));

                InitializeScrollBar();

                // Every reload starts back at the first page.
                currentPage = 0;
                UpdateScrollBar();
                LoadPage(currentPage);

                TweenPageAlpha(0, 1, FADE_TIME);

                if (Global.SceneManager.IsErrorChangeScene)
                {
                    yield break;
                }
                // The empty-list object is shown when the total is 0.
                noFriend.SetActive(service.friendPaginator.total == 0);
                FriendListManager.InitFriendCount(service.friendPaginator.total);
                SetFriendCount();
                Dispatcher.Notify();
            }
        }

        /// <summary>
        /// Bar size is one page's share, e.g. 3 pages gives 0.333.
        /// </summary>
        private void InitializeScrollBar()
        {
            scrollBar.value = 0;
            scrollBar.barSize = 1 / (float)maxPage;
        }

        /// <summary>
        /// Fills the slots from the locally held list. Full pages show 9 items; the last page shows
        /// items.Count % 9. With 20 items, page 2 shows indexes 18–19 in slots 0–1. With exactly 18
        /// items maxPage is 3, so the last page shows no friends, only facebookItem.
        /// </summary>
        private void LoadPage(int page)
        {
            int newItemCount = ITEMS_PER_PAGE;
            var isLastPage = page == maxPage - 1;
            if (isLastPage)
            {
                newItemCount = (service.friendPaginator.items.Count) % ITEMS_PER_PAGE;
            }

            int baseIndex = page * ITEMS_PER_PAGE;
            for (int i = 0; i < ITEMS_PER_PAGE; i++)
            {
                if (friendViews == null || friendViews.Length <= i)
                {
                    // Fewer slots than ITEMS_PER_PAGE are logged, and filling stops at the last
                    // available slot.
                    App.UnityWrap.Debug.LogWarning("index out of range(friendView)");
                    break;
                }

                if (i < newItemCount)
                {
                    friendViews[i].gameObject.SetActive(true);
                    friendViews[i].ShowLoadingIcon();
                    friendViews[i].UpdateWidget(service.friendPaginator.items[baseIndex + i]);
                }
                else
                {
                    friendViews[i].gameObject.SetActive(false);
                }
            }

            facebookItem.SetActive(isLastPage);
            // Asks the grid to lay out again now that slots were shown or hidden.
            slideGo.GetComponent<UIGrid>().repositionNow = true;
        }

        /// <summary>
        /// 友達籲一覧アイテム数のリクエスト
        /// </summary>
        private IEnumerator LoadItemCount()
        {
            yield return StartCoroutine(service.RequestFriendList(
                0, 0, FriendListService.SortType.Join, FriendListService.OrderType.Desc, FriendListService.FilterType.None));
        }

        /// <summary>
        /// 友達一覧のリクエスト
        /// </summary>
        private IEnumerator LoadFriendList(int page, int perpage)
        {
            FriendListService.FilterType filterType = serviceFilterParam[(FilterTypes)this.filterType];
            FriendListService.SortType sortType = serviceSortParamTable[(SortTypes)this.sortType].sortType;
            FriendListService.OrderType orderType = serviceSortParamTable[(SortTypes)this.sortType].orderType;

            yield return StartCoroutine(service.RequestFriendList(
                page, perpage, sortType, orderType, filterType));

            // Integer division plus one, e.g. 20 gives 3 and 0 gives 1, so there is always at
            // least one page.
            maxPage = (service.friendPaginator.total / ITEMS_PER_PAGE) + 1;
        }

        /// <summary>
        /// おすすめ・申請・Facebookの各一覧を、件数に変動があったものだけ取得し直す
        /// </summary>
        private IEnumerator InitializeRequestIndexList()
        {
            bool isNotify = false;
            if (FriendListManager.isRecommendCountChenged)
            {
                yield return StartCoroutine(InitializeRecommendList());
                isNotify = true;
            }
            // 受け取った申請
            if (FriendListManager.isRequestCountChanged)
            {
                yield return StartCoroutine(InitializeRequestList());
                isNotify = true;
            }
            // 送った申請
            if (FriendListManager.isWaitCountChanged)
            {
                yield return StartCoroutine(InitializeWaitList());
                isNotify = true;
            }
            // Facebook
            if (FriendListManager.isFacebookCountChanged)
            {
                // 紐付いているなら一覧を取る、紐付いていなければ0のまま
                if (Global.UserService.OwnUser.IsConnectedFacebook())
                {
                    yield return StartCoroutine(InitializeFacebookList());
                    isNotify = true;
                }
                else
                {
                    SetFacebookCount();
                }
            }
            // 一度通知しておく
            if (isNotify)
            {
                Dispatcher.Notify();
            }
        }

        /// <summary>
        /// Asks for only as many recommendations as the manager reports missing, from page
        /// recommendPage.
        /// </summary>
        private IEnumerator InitializeRecommendList()
        {
            if (service.recommendList != null)
            {
                service.recommendList.Clear();
            }
            yield return StartCoroutine(service.RequestFriendRecommend(recommendPage, FriendListManager.missingRecommendCount));
            if (Global.SceneManager.IsErrorChangeScene)
            {
                yield break;
            }

            // 次回は次のページを取得する
            recommendPage++;

            FriendListManager.AddRecommendList(service.recommendList);
            // The manager's merged list is published, not the raw response.
            SetRecommendList();
        }

        /// <summary>
        /// Fetches only the first 3 received requests as a preview; the total drives the count and
        /// its badge.
        /// </summary>
        private IEnumerator InitializeRequestList()
        {
            if (service.requestingPaginator != null)
            {
                service.requestingPaginator.Clear();
            }

            yield return StartCoroutine(service.RequestFriendRequesting(1, 3));
            if (Global.SceneManager.IsErrorChangeScene)
            {
                yield break;
            }
            FriendListManager.InitRequestCount(service.requestingPaginator.total);
            Dispatcher.Set("RequestList", service.requestingPaginator.items);
            SetRequestCount();
        }

        /// <summary>
        /// Same preview pattern for sent requests: 3 items, plus the total as the count.
        /// </summary>
        private IEnumerator InitializeWaitList()
        {
            if (service.waitingPaginator != null)
            {
                service.waitingPaginator.Clear();
            }
            yield return StartCoroutine(service.RequestFriendWaitMe(1, 3));
            if (Global.SceneManager.IsErrorChangeScene)
            {
                yield break;
            }
            FriendListManager.InitWaitCount(service.waitingPaginator.total);
            Dispatcher.Set("WaitList", service.waitingPaginator.items);
            SetWaitCount();
        }

        /// <summary>
        /// Same preview pattern for Facebook candidates.
        /// </summary>
        private IEnumerator InitializeFacebookList()
        {
            if (service.facebookPaginator != null)
            {
                service.facebookPaginator.Clear();
            }
            yield return StartCoroutine(service.RequestFriendFacebooklist(1, 3));
            if (Global.SceneManager.IsErrorChangeScene)
            {
                yield break;
            }

            FriendListManager.InitFacebookCount(service.facebookPaginator.total);
            Dispatcher.Set("FacebookList", service.facebookPaginator.items);
            SetFacebookCount();
        }

        /// <summary>
        /// The keyword is stored first, because OnLoadSearchList also serves as the paginator's
        /// page loader and reads it for later pages.
        /// </summary>
        private IEnumerator InitializeSearchList(string nickname)
        {
            searchKeyword = nickname;
            if (service.searchPaginator != null)
            {
                service.searchPaginator.Clear();
            }
            searchPoolPaginator.Clear();
            // Loads page 1 with the pool paginator's own page size.
            yield return StartCoroutine(OnLoadSearchList(1, searchPoolPaginator.perpage));
            if (Global.SceneManager.IsErrorChangeScene)
            {
                yield break;
            }

            // 検索件数の通知
            Dispatcher.Set("SearchTotal", service.searchPaginator.total);
            Dispatcher.Notify();
        }

        /// <summary>
        /// おすすめ一覧セット
        /// </summary>
        private void SetRecommendList()
        {
            // At most the first 3 recommendations are shown; ShowRecommend hides the section when
            // the list is empty.
            Dispatcher.Set("RecommendList", FriendListManager.recommendList.Take(3).ToList());
            Dispatcher.Set("ShowRecommend", FriendListManager.recommendList.Count > 0);
        }

        /// <summary>
        /// 所有者のフレンド数考慮
        /// </summary>
        private void SetFriendCount()
        {
            // 超えたら表示をかえる
            var format = service.friendPaginator.total >= Global.UserService.OwnUser.MaxFriendNum ? "[d11823]{0}[-]" : "[fee97c]{0}[-]";

            var headerNavi = HeaderNavi.GetInstance<SimpleHeaderNavi>();
            // The subtitle is updated only when a SimpleHeaderNavi instance exists.
            if (headerNavi != null)
            {
                var num = string.Format(format, FriendListManager.friendCount);
                headerNavi.SubTitle = string.Format(Localization.instance.Get("FriendListScene_Label_Format_FriendNum"), num, Global.UserService.OwnUser.MaxFriendNum);
            }
        }

        /// <summary>
        /// 到着している申請数を更新する
        /// </summary>
        private void SetRequestCount()
        {
            // The number and the visibility flag are set together so the badge hides at 0.
            Dispatcher.Set("RequestCount", FriendListManager.requestCount);
            Dispatcher.Set("ShowRequest", FriendListManager.requestCount > 0);
        }

        /// <summary>
        /// 送った申請数を更新
        /// </summary>
        private void SetWaitCount()
        {
            Dispatcher.Set("WaitCount", FriendListManager.waitCount);
            Dispatcher.Set("ShowWait", FriendListManager.waitCount > 0);
        }

        /// <summary>
        /// Facebookフレンド数を更新
        /// </summary>
        private void SetFacebookCount()
        {
            Dispatcher.Set("FacebookCount", FriendListManager.facebookCount);
            Dispatcher.Set("ShowFacebook", FriendListManager.facebookCount > 0);
        }

        /// <summary>
        /// Also set as searchPoolPaginator.onLoadList in OnLoad, so the pool view calls it for
        /// further pages using the stored searchKeyword.
        /// </summary>
        private IEnumerator OnLoadSearchList(int page, int perpage)
        {
            yield return StartCoroutine(service.RequestFriendSearch(searchKeyword, page, perpage));
            if (Global.SceneManager.IsErrorChangeScene)
            {
                yield break;
            }
            Dispatcher.Set(searchPoolPaginator.BindPath, service.searchPaginator);
        }

        /// <summary>
        /// タブ選択状態遷移
        /// </summary>
        /// 及び一部遷移へのトリガー
        /// <param name="tab"> 呼び出し元からのGET引数 </param>
        public IEnumerator OnTabSelect(string tab)
        {
            // Null becomes the friend tab; choosing the tab already selected does nothing.
            tab = tab == null ? TAB_FRIEND : tab;

            if (selectedTab == tab)
            {
                yield break;
            }
            selectedTab = tab;

            switch (tab)
            {
                // Marks the request tab as checked only after the changed lists have been fetched.
                case TAB_REQUEST:
                    ChangeTab(1);
                    // 変動のあった申請関連の一覧を取得する
                    yield return StartCoroutine(InitializeRequestIndexList());
                    isCheckedTabRequest = true;
                    break;
                case TAB_SEARCH:
                    ChangeTab(2);
                    break;
                case TAB_FRIEND:
                default:
                    ChangeTab(0);
                    // 送った申請は変動があれば取る
                    if (FriendListManager.isWaitCountChanged)
                    {
                        yield return StartCoroutine(InitializeWaitList());
                    }
                    // Skipped during a bulk accept; FixedUpdate reloads the list once that flag is
                    // seen.
                    if (!FriendListManager.isBulkAccept)
                    {
                        yield return StartCoroutine(InitializeFriendList());
                    }
                    break;
            }
        }

        /// <summary>
        /// Simulates a click only when the indexed button object is inactive in the hierarchy. The
        /// index order is friend 0, request 1, search 2.
        /// </summary>
        private void ChangeTab(int index)
        {
            var tabButton = tabButtonOnList[index];
            if (!tabButton.gameObject.activeInHierarchy)
            {
                tabButton.OnClick();
            }
        }

        /// <summary>
        /// Swipe handling: a press counts only when the ray hits an object named "ScrollPanel" and
        /// none named "Collider". While held, a horizontal move of more than 50 pixels turns one
        /// page. Moving left goes to the next page and moving right to the previous one.
        /// </summary>
        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (isSwiping == false)
                {
                    var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit[] hits;
                    hits = Physics.RaycastAll(ray);
                    bool effectiveScrollPanel = false;
                    bool ignoreCollider = false;

                    foreach (var hit in hits)
                    {
                        if (hit.collider.gameObject.name == "ScrollPanel")
                        {
                            effectiveScrollPanel = true;
                        }
                        else if (hit.collider.gameObject.name == "Collider")
                        {
                            ignoreCollider = true;
                        }
                    }

                    if (effectiveScrollPanel && !ignoreCollider)
                    {
                        mouseLastPos = Input.mousePosition;
                        isSwiping = true;
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                isSwiping = false;
            }
            else if (Input.GetMouseButton(0) && isSwiping)
            {
                Vector3 deltaVector = Input.mousePosition - mouseLastPos;
                if (deltaVector.x < -50)
                {
                    StartMoveNextPage();
                    isSwiping = false;
                }
                else if (deltaVector.x > 50)
                {
                    StartMovePreviousPage();
                    isSwiping = false;
                }
            }
        }

        /// <summary>
        /// Polls the bulk-accept flag and clears it before starting the reload, so only one reload
        /// starts per bulk accept.
        /// </summary>
        private void FixedUpdate()
        {
            // サーバの状態が変わっていて友達数が変化する可能性がある場合はリストを更新する
            if (FriendListManager.isBulkAccept && (selectedTab == TAB_FRIEND))
            {
                FriendListManager.isBulkAccept = false;
                StartCoroutine(InitializeFriendList());
            }
        }

        /// <summary>
        /// Lets other code know whether the request tab has been opened since load.
        /// </summary>
        public bool IsCheckedTabRequest()
        {
            return isCheckedTabRequest;
        }

        /// <summary>
        /// At the last page nothing happens. Otherwise the page fades out, the stamp changes, and
        /// the grid slides 600 to the left; iTween then calls OnMoveNextPage by name.
        /// </summary>
        private void StartMoveNextPage()
        {
            if (currentPage == maxPage - 1)
            {
                return;
            }

            TweenPageAlpha(1f, 0f, FADE_TIME);
            UpdateStampTexture();

            PanelMoveTo(
                defaultSlidePosition + Vector3.left * 600,
                SLIDE_TIME,
                0f,
                "OnMoveNextPage"
            );
        }

        /// <summary>
        /// Mirror of StartMoveNextPage: stops at page 0 and slides right before OnMovePreviousPage.
        /// </summary>
        private void StartMovePreviousPage()
        {
            if (currentPage == 0)
            {
                return;
            }

            TweenPageAlpha(1f, 0f, FADE_TIME);
            UpdateStampTexture();

            PanelMoveTo(
                defaultSlidePosition + Vector3.right * 600,
                SLIDE_TIME,
                0f,
                "OnMovePreviousPage"
            );
        }

        /// <summary>
        /// Clamped increment, then refill and fade in. The grid jumps to the right side and slides
        /// back to rest after a 0.1 second delay, so the new page enters from the opposite side.
        /// </summary>
        private void OnMoveNextPage()
        {
            currentPage = Mathf.Min(maxPage - 1, currentPage + 1);
            UpdateScrollBar();
            LoadPage(currentPage);
            TweenPageAlpha(0, 1, FADE_TIME);

            slideGo.transform.localPosition = defaultSlidePosition + Vector3.right * 600;

            PanelMoveTo(defaultSlidePosition,
                SLIDE_TIME,
                0.1f,
                "OnMoveDone");
        }

        /// <summary>
        /// Mirror of OnMoveNextPage: the new page enters from the left.
        /// </summary>
        private void OnMovePreviousPage()
        {
            currentPage = Mathf.Max(0, currentPage - 1);
            UpdateScrollBar();
            LoadPage(currentPage);

            TweenPageAlpha(0, 1, FADE_TIME);

            slideGo.transform.localPosition = defaultSlidePosition + Vector3.left * 600;

            PanelMoveTo(defaultSlidePosition,
                SLIDE_TIME,
                0.1f,
                "OnMoveDone");
        }

        /// <summary>
        /// Snaps exactly to the rest position once the slide ends.
        /// </summary>
        private void OnMoveDone()
        {
            slideGo.transform.localPosition = defaultSlidePosition;
        }

        /// <summary>
        /// Runs two tweens. The first fades the page, with the stamp at the opposite alpha. The
        /// second, named "waitAlpha", drives the wait sprite; any earlier one is stopped first. Its
        /// start value is reassigned to 1 - stampTexture.alpha before the delay is computed. With
        /// the page fully shown (stamp alpha 0), from becomes 1 and the sprite tween waits 0.5
        /// seconds. With the stamp at alpha 1, from becomes 0 and there is no delay.
        /// </summary>
        private void TweenPageAlpha(float from, float to, float time)
        {
            iTween.ValueTo(gameObject,
                iTween.Hash(
                    "from", from,
                    "to", to,
                    "time", time,
                    "easetype", iTween.EaseType.linear,
                    "onupdate", "OnUpdatePageAlpha",
                    "onupdatetarget", gameObject));

            iTween.StopByName(gameObject, "waitAlpha");

            iTween.ValueTo(gameObject,
                iTween.Hash(
                    "from", from = 1 - stampTexture.alpha,
                    "to", to,
                    "time", time,
                    "delay", from != 0.0f ? 0.5f : 0.0f,
                    "easetype", iTween.EaseType.linear,
                    "onupdate", "OnUpdateWaitAlpha",
                    "onupdatetarget", gameObject,
                    "name", "waitAlpha"));
        }

        /// <summary>
        /// Cross-fades the page against the stamp: page alpha 0.25 gives stamp alpha 0.75.
        /// </summary>
        private void OnUpdatePageAlpha(float val)
        {
            scrollPanel.alpha = val;
            stampTexture.alpha = 1f - val;
        }

        private void OnUpdateWaitAlpha(float val)
        {
            waitSprite.alpha = 1f - val;
        }

        /// <summary>
        /// Tweens slideGo in local space with ease-out and calls onComplete by name on this object.
        /// </summary>
        private void PanelMoveTo(Vector3 position, float time, float delay, string onComplete)
        {
            iTween.MoveTo(slideGo,
                iTween.Hash(
                    "islocal", true,
                    "position", position,
                    "time", time,
                    "delay", delay,
                    "easetype", iTween.EaseType.easeOutQuad,
                    "oncomplete", onComplete,
                    "oncompletetarget", gameObject
                    ));
        }

        /// <summary>
        /// Bar position is currentPage/(maxPage-1), e.g. page 1 of 3 gives 0.5. A single page gives
        /// 0 and avoids a division by zero.
        /// </summary>
        private void UpdateScrollBar()
        {
            var endVal = maxPage > 1 ? (1.0f / (maxPage - 1)) * currentPage : 0f;

            iTween.ValueTo(gameObject,
                iTween.Hash(
                    "from", scrollBar.value,
                    "to", endVal,
                    "time", 0.3f,
                    "onupdate", "OnUpdateScrollBarValue",
                    "onupdatetarget", gameObject));
        }

        private void OnUpdateScrollBarValue(float val)
        {
            scrollBar.value = val;
        }

        /// <summary>
        /// Random.Range with int bounds excludes the upper bound, so any entry in stampArray can be
        /// picked.
        /// </summary>
        private void UpdateStampTexture()
        {
            stampView.UpdateView("Stamp", stampArray[Random.Range(0, stampArray.Length)]);
        }

        private IEnumerator OnPressFilterButton()
        {
            yield return StartCoroutine(OnPressFilterSortButton());
        }

        private IEnumerator OnPressSortButton()
        {
            yield return StartCoroutine(OnPressFilterSortButton(true));
        }

        /// <summary>
        /// Both buttons open the same dialog; isSort only picks which tab it starts on. The
        /// callback changes anything only when the filter or sort actually changed. Then it updates
        /// the labels, saves both to prefs and forces a full friend list reload.
        /// </summary>
        private IEnumerator OnPressFilterSortButton(bool isSort = false)
        {
            System.Action<int, int> callback = (filterType, sortType) =>{
                if (this.filterType != filterType || this.sortType != sortType)
                {
                    this.filterType = filterType;
                    this.sortType = sortType;
                    UpdateFilterSortText();

                    Sy.SyPlayerPrefs.SetInt("FriendListFilter", this.filterType);
                    Sy.SyPlayerPrefs.SetInt("FriendListSort", this.sortType);
                    Sy.SyPlayerPrefs.Save();
                    StartCoroutine(InitializeFriendList(true));
                }
            };

            var request = ControllerRequest.Create(
                "FilterType", this.filterType,
                "SortType", this.sortType,
                "FilterName", this.filterTextView.text,
                "SortName", this.sortTextView.text,
                "IsSortTab", isSort, // ※フィルタタブを押された時、falseになる
                "Callback", callback);

            yield return Global.SceneManager.InstantiateDialog(
                selectDialog.gameObject, request);
        }

        /// <summary>
        /// Builds both localization keys from the current ints, so they must be in range for the
        /// dictionaries.
        /// </summary>
        private void UpdateFilterSortText()
        {
            string filterKey = filterKeyPrefix + filterKeyNames[(FilterTypes)filterType];
            string sortKey = sortKeyPrefix + sortKeyNames[(SortTypes)sortType];

            string filterTypeString = Localization.instance.Get(filterKey);
            string sortTypeString = Localization.instance.Get(sortKey);

            filterTextView.text = filterTypeString;
            sortTextView.text = sortTypeString;
        }
    }
}
