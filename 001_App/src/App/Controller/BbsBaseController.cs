/*
 * Provides the shared logic for a comment board screen: it works out whose board is shown, loads
 * stamp data and the board owner, and routes the stamp picker's text and stamp events into posting
 * coroutines. OnLoadCommon must run first, because it sets _ownerId, _isOther and _otherUser,
 * which posting, deleting and the status panel rely on. It also attaches the picker handlers that
 * OnUnload later detaches. _opened tracks whether the picker is open: picker events are ignored
 * while it is closed, and most button handlers are ignored while it is open. A static ImageCache
 * keeps downloaded textures keyed by URL for whichever controller registered it first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sy.Util;
using App.Model;
using App.Service;
using App.View.Animation;
using App.View.Bbs;
using App.View.Common;
using App.View.Navi;
using App.Util;

namespace App.Controller
{
    public class BbsBaseController : SceneController
    {
        public const string CONFIRM_DIALOG_LABEL_BIND = "Text";
        public const string CONFIRM_DIALOG_MESSAGE = "Message";

        /// <summary>
        /// Static texture cache shared by every board controller. The first GameObject passed to
        /// TrySetGameObject owns it and runs its downloads, and only that owner can clear or
        /// release it.
        /// </summary>
        public static class ImageCache
        {
            private static GameObject _go;
            private static Dictionary<string, Texture2D> _imageCache = new Dictionary<string, Texture2D>();

            /// <summary>
            /// Takes effect only when no owner is set, so a second controller that loads while the
            /// first is still registered keeps the existing owner and its cached textures.
            /// </summary>
            public static void TrySetGameObject(GameObject go)
            {
                if (_go == null)
                {
                    _go = go; // 初回のみセットする
                    _imageCache = new Dictionary<string, Texture2D>();
                }
            }

            /// <summary>
            /// Releases ownership only when called by the current owner, which lets the next
            /// controller to load become owner. OnUnload and OnDestroy both call it, and whichever
            /// runs second does nothing.
            /// </summary>
            public static void TryUnsetGameObject(GameObject go)
            {
                if (_go != go)
                {
                    return;
                }
                _go = null;
            }

            /// <summary>
            /// 呼んでも呼ばなくてもいい
            /// </summary>
            public static void Clear()
            {
                if (_imageCache != null)
                {
                    _imageCache.Clear();
                    _imageCache = null;
                }
            }

            /// <summary>
            /// Owner-only form used on unload, so a controller that never became owner cannot wipe
            /// textures the owner still uses.
            /// </summary>
            public static void Clear(GameObject go)
            {
                if (_go != go)
                {
                    return;
                }
                Clear();
            }

            /// <summary>
            /// Hands the texture for url to callback and downloads each URL at most once. A null or
            /// empty url ends the coroutine without calling callback.
            /// </summary>
            public static IEnumerator GetImage(string url, Action<Texture2D> callback)
            {
                if (!string.IsNullOrEmpty(url))
                {
                    if (_imageCache.ContainsKey(url))
                    {
                        // A hit is yielded and passed to the callback straight from the
                        // dictionary. While the first download for this URL is still running, the
                        // stored value is the null placeholder, so a second caller gets null.
                        yield return _imageCache[url];
                        if (callback != null)
                        {
                            callback(_imageCache[url]);
                        }
                        yield break;
                    }
                    else
                    {
                        // The placeholder is added before the download starts, which marks the URL
                        // as known so later calls do not start another download. The lambda then
                        // replaces it with the loaded texture, or with null if the result is not a
                        // Texture2D.
                        _imageCache.Add(url, null);
                        yield return SyGlobal.BeginCoroutine(
                            App.Util.Image.GetTexture(_go, url, 100, 100, (Texture obj) =>
                            {
                                Texture2D texture = obj as Texture2D;
                                _imageCache[url] = texture;
                                if (callback != null)
                                {
                                    callback(texture);
                                }
                            }));
                    }
                }
            }
        }

        protected enum KEYBOARD_STATE : byte
        {
            VISIBLE = 10,
            HIDDEN = 20,
        }

        public App.Controller.AlertDialogController alertDialog;
        public App.Controller.Common.StatusDialogController statusDialogController;
        public DeleteAlertDialogController _confirmDeleteDialog;
        public GameObject _goCloseAreaButton;

        public GameObject _footer;
        public InputFieldView _inputFieldView;

        public ButtonManagerView buttonManager;

        [SerializeField]
        private UIAnchor[] headerAnchors;

        /// <summary>
        /// Id of the board owner, taken from the request or defaulting to the signed-in user. It is
        /// the target of every list, post and delete request.
        /// </summary>
        protected int _ownerId;
        protected TouchScreenKeyboard _currentKeyboard;
        /// <summary>
        /// True from ShowToushScreenKeyboard until the picker's close event. It blocks the other
        /// button handlers and lets picker events through.
        /// </summary>
        protected bool _opened = false;

        protected bool _isDelete = false;
        /// <summary>
        /// Set while a list fetch is running so that paging requests do not overlap. The subclass's
        /// fetch coroutines reset it.
        /// </summary>
        protected bool _isBusy = false;
        /// <summary>
        /// True when the board belongs to someone other than the signed-in user. It decides the
        /// back destination and where the header title comes from.
        /// </summary>
        protected bool _isOther = false;

        public UIRoot _root;

        /// <summary>
        /// 他人
        /// </summary>
        private User _otherUser = null;

        #region LIKE UI 管理
        private Sy.StampPickerConfig stampPickerConfig;

        private bool addedDelegates;
        #endregion

        /// <summary>
        /// Registers with the scene manager only when this controller is top level, then makes sure
        /// a SceneAnimation component exists before localizing.
        /// </summary>
        public override void Awake()
        {
            if (GetParentController() == null)
            {
                App.Global.SceneManager.RegistScene(this);
            }

            if (controllerAnimation == null)
            {
                controllerAnimation = SyUtil.GetOrAddConponent<SceneAnimation>(gameObject);
            }

            SetLocalize();
        }

        public virtual IEnumerator OnLoadCommon(ControllerRequest request)
        {
            // The first controller to load claims the shared image cache; later calls leave the
            // owner unchanged.
            ImageCache.TrySetGameObject(this.gameObject);

            // 自分の所有者かどうかのチェック
            _ownerId = request.Get<int>("Uid");
            // A missing or zero Uid means the signed-in user's own board. For example, a request
            // without Uid gives 0, so _ownerId becomes OwnUser.uid and _isOther is false.
            if (_ownerId == 0)
            {
                _ownerId = App.Global.UserService.OwnUser.uid;
            }
            _isOther = !(_ownerId == App.Global.UserService.OwnUser.uid);

            //スタンプリスト参照
            if (BbsService.StampGroupList == null)
            {
                // Stamp groups are held by BbsService and requested only when not yet loaded. If
                // the request leaves them null, loading stops before the picker handlers are
                // attached and before the owner is resolved.
                yield return StartCoroutine(BbsService.RequestStampData(_ownerId));
                if (BbsService.StampGroupList == null)
                {
                    yield break;
                }
            }

            // いいね UI 管理
            StampPickerAddDelegates();

            // Reset on every load so that a user from an earlier load is never reused. It stays
            // null for the own board.
            _otherUser = null;

            if (_isOther)
            {
                // A caller that already has the other user's record can pass it as OtherUser to
                // skip the network request. Otherwise the user is fetched, and loading stops if
                // that fails.
                _otherUser = request.Get<User>("OtherUser");
                if (_otherUser == null)
                {
                    yield return StartCoroutine(App.Global.UserService.RequestOtherUser(_ownerId.ToString()));
                    if (App.Global.UserService.OtherUser == null)
                    {
                        yield break;
                    }
                    _otherUser = App.Global.UserService.OtherUser;
                }
            }

            // The header title is set to the board owner's nickname only for a top-level board. A
            // request carrying ParentComment leaves the title as it is.
            BbsComment isChild = request.Get<BbsComment>("ParentComment");
            if (isChild == null)
            {
                string ownerInfo = (!_isOther) ? App.Global.UserService.OwnUser.nickname : _otherUser.nickname;
                HeaderNavi.GetInstance().UpdateTitle(ownerInfo);
            }
        }

        public override IEnumerator OnUnload()
        {
            // いいね UI 管理
            StampPickerRemoveDelegates();

            // Clear and release act only when this controller owns the cache, so unloading a
            // controller that is not the owner leaves the owner's textures in place.
            ImageCache.Clear(this.gameObject);
            ImageCache.TryUnsetGameObject(this.gameObject);

            Debug.Log("call OnUnload");
            return base.OnUnload();
        }

        private void OnDestroy()
        {
            // Also releases ownership when the object is destroyed, so the cache owner never stays
            // pointing at a destroyed object.
            ImageCache.TryUnsetGameObject(this.gameObject);
        }

        /// <summary>
        /// Hook for subclasses to turn list touch input off while the picker is open and back on
        /// when it closes. The base version does nothing.
        /// </summary>
        public virtual void SetListViewColliderEnabled(bool flag)
        {

        }

        #region LIKE UI 管理
        private void StampPickerSetup()
        {
            // The picker config is built once from the stamp categories and reused on each later
            // open.
            if (stampPickerConfig == null)
            {
                var categories = BbsService.GetStampCategories();
                stampPickerConfig = new Sy.StampPickerConfig(categories);
            }

            Sy.StampPicker.Instance.Setup(stampPickerConfig);
            Sy.StampPicker.Instance.Open();
        }

        private void StampPickerAddDelegates()
        {
            // Guards against subscribing twice when OnLoadCommon runs again; a double subscription
            // would make each picker event call the handler twice.
            if (addedDelegates)
            {
                return;
            }
            Sy.StampPicker.Instance.didCloseEvent += StampPickerDidCloseHandler;
            Sy.StampPicker.Instance.didSendTextEvent += StampPickerDidSendTextHandler;
            Sy.StampPicker.Instance.didSendStampEvent += StampPickerDidSendStampHandler;
            Sy.StampPicker.Instance.didUpdatePosition += StampPickerDidUpdatePositionHandler;
            addedDelegates = true;
        }

        /// <summary>
        /// Detaching is needed because the picker is reached through a static Instance and keeps
        /// its handlers after this controller unloads. The flag makes repeated calls harmless.
        /// </summary>
        private void StampPickerRemoveDelegates()
        {
            if (!addedDelegates)
            {
                return;
            }
            Sy.StampPicker.Instance.didCloseEvent -= StampPickerDidCloseHandler;
            Sy.StampPicker.Instance.didSendTextEvent -= StampPickerDidSendTextHandler;
            Sy.StampPicker.Instance.didSendStampEvent -= StampPickerDidSendStampHandler;
            Sy.StampPicker.Instance.didUpdatePosition -= StampPickerDidUpdatePositionHandler;
            addedDelegates = false;
        }

        /// <summary>
        /// Undoes each step of ShowToushScreenKeyboard in turn: list input goes back on, the
        /// close-area button is hidden, buttons are re-enabled and the open flag is cleared.
        /// </summary>
        void StampPickerDidCloseHandler()
        {
            if (!_opened)
            {
                return;
            }
            SetListViewColliderEnabled(true);
            _goCloseAreaButton.SetActive(false);
            buttonManager.Enable();
            _opened = false;
        }

        /// <summary>
        /// Sent text is posted as a plain comment with group 0 and no stamp. Empty text is dropped
        /// here, and text made only of spaces is caught later in CoPostComment.
        /// </summary>
        void StampPickerDidSendTextHandler(string raw)
        {
            if (!_opened)
            {
                return;
            }
            // テキストを取り出す
            if (string.IsNullOrEmpty(raw))
            {
                return;
            }
            StartCoroutine(CoPostComment(raw, 0));
        }

        void StampPickerDidSendStampHandler(string raw)
        {
            if (!_opened)
            {
                return;
            }
            // スタンプ画像を取り出す
            if (string.IsNullOrEmpty(raw))
            {
                return;
            }
            // The raw value is expected to be a category id and a stamp id joined by a comma, so
            // "3,12" becomes SendStamp("3", "12"). Any other number of parts is dropped.
            string[] values = raw.Split(',');

            if (values.Length == 2) SendStamp(values[0], values[1]);
        }

        void StampPickerDidUpdatePositionHandler(float offsetY)
        {
            if (!_opened)
            {
                return;
            }
            // Moves every header anchor vertically by the picker's offset so the header follows
            // the picker. The horizontal offset is forced to 0.
            foreach (var anchor in headerAnchors)
            {
                anchor.pixelOffset = new Vector2(0f, offsetY);
            }
        }

        // スタンプ送信APIを起動する
        public void SendStamp(string categoryId, string stampId, int parentId = 0)
        {
            // Both ids must parse as integers and must name a stamp that exists in the loaded
            // groups. Any failed check returns silently without posting. For example, "3" and "12"
            // post only if group 3 contains stamp 12.
            int rstnCategoryId;
            int rstnStampId;
            bool isConvertColumnParse = int.TryParse(categoryId, out rstnCategoryId);
            bool isConvertStampParse = int.TryParse(stampId, out rstnStampId);
            if (!isConvertColumnParse || !isConvertStampParse)
            {
                return;
            }
            if (BbsService.StampGroupList.Length == 0)
            {
                return;
            }
            BbsStampGroup stampGroup = null;
            foreach (var group in BbsService.StampGroupList)
            {
                if (group.group_id == rstnCategoryId)
                {
                    stampGroup = group;
                    break;
                }
            }
            if (stampGroup == null)
            {
                return;
            }
            if (stampGroup.stamps.Length == 0)
            {
                return;
            }
            BbsStamp stamp = null;
            foreach (var sta in stampGroup.stamps)
            {
                if (sta.stamp_id == rstnStampId)
                {
                    stamp = sta;
                    break;
                }
            }
            if (stamp == null)
            {
                return;
            }
            // Stamp posts carry a null message, so CoPostComment skips its text checks and goes
            // straight to RequestPost.
            StartCoroutine(CoPostComment(null, stampGroup.group_id, rstnStampId));
        }
        #endregion

        /*=========================================================
            *  ボタンイベントハンドラ
            =========================================================*/
        /// <summary>
        /// 戻るボタンクリック時
        /// </summary>
        public void OnClickBackButton()
        {
            // Going back from someone else's board reloads their profile scene with the same Uid.
            // Going back from the own board returns to the user's own scene with no request.
            if (_isOther)
            {
                ControllerRequest opt = ControllerRequest.Create("Uid", _ownerId);
                Global.SceneManager.LoadScene("MyOther", opt);
            }
            else
            {
                Global.SceneManager.LoadScene("My", null);
            }
        }

        /*=========================================================
		 * リクエスト処理
		 =========================================================*/
        protected virtual IEnumerator getBbsData()
        {
            // The base version loads nothing. Subclasses override it to fetch and publish the
            // comment list, and deleteAfterAction calls it to refresh after a delete.
            yield break;
        }

        /// <summary>
        /// Cleans the text, rejects text made only of spaces, then hands off to RequestPost. A null
        /// or empty message, as for stamp posts, skips both checks.
        /// </summary>
        public virtual IEnumerator CoPostComment(string message, int group_id, int stamp_id = 0)
        {
            bool hasText = !string.IsNullOrEmpty(message);
            if (hasText)
            {
                // Removes every UTF-16 surrogate unit, which strips characters outside the Basic
                // Multilingual Plane such as most emoji. Walking from the end keeps the indices
                // still to visit valid after each Remove. For example, "a" followed by one emoji
                // (length 3) loses index 2, then index 1, and becomes "a".
                for (int i = message.Length - 1; i >= 0; i--)
                {
                    if (char.IsSurrogate(message, i))
                    {
                        message = message.Remove(i, 1);
                    }
                }
            }


            // Only the space character counts as empty, so tabs and newlines pass. Text that
            // became empty after surrogate removal also counts as all empty and shows the alert.
            bool isAllEmpty = true;
            if (hasText)
            {
                foreach (var character in message)
                {
                    if (character != ' ')
                    {
                        isAllEmpty = false;
                        break;
                    }
                }
                if (isAllEmpty)
                {
                    var showDialogRequest = ControllerRequest.Create(
                                            BbsBaseController.CONFIRM_DIALOG_LABEL_BIND,
                                            Localization.instance.Get("BbsScene_AlertDialog_AlertNGWord"));
                    Global.SceneManager.InstantiateDialog(alertDialog.gameObject, showDialogRequest);
                    yield break;
                }
            }

            yield return StartCoroutine(RequestPost(message, group_id, stamp_id));
        }

        /// <summary>
        /// Posts, then either shows the NG-word alert or publishes the returned list to the
        /// dispatcher. If CommentList is null after the request, the coroutine ends with no dialog
        /// and no update.
        /// </summary>
        protected virtual IEnumerator RequestPost(string message, int group_id, int stamp_id = 0)
        {
            yield return StartCoroutine(BbsService.RequestPost(_ownerId, message, group_id, stamp_id));

            if (BbsService.CommentList == null)
            {
                yield break;
            }

            if (BbsService.hasNgWord)
            {
                var showDialogRequest = ControllerRequest.Create(
                                        BbsBaseController.CONFIRM_DIALOG_LABEL_BIND,
                                        Localization.instance.Get("BbsScene_AlertDialog_AlertNGWord"));
                Global.SceneManager.InstantiateDialog(alertDialog.gameObject, showDialogRequest);
            }
            else
            {
                dispatcher.Set("CommentList", BbsService.CommentList);
                dispatcher.Notify();
            }
        }

        /// <summary>
        /// Passes the localized label, whether the comment is a stamp, and the comment itself to
        /// the delete dialog. It then waits for the user's choice and only on OK sends the delete
        /// and refreshes.
        /// </summary>
        private IEnumerator CoDeleteConfirm(BbsComment comment)
        {
            Debug.Log("CoDeleteConfirm");
            ControllerRequest req = ControllerRequest.Create(
                BbsBaseController.CONFIRM_DIALOG_LABEL_BIND, Localization.instance.Get("BbsScene_DeleteConfirmDialog_Alert_Label"),
                "isStamp", comment.isStamp(), "Comment", comment);

            // Text comments also show their message in the dialog; stamp comments have no message
            // to show.
            if (!comment.isStamp())
            {
                req.Set(CONFIRM_DIALOG_MESSAGE, comment.message);
            }

            yield return StartCoroutine(Global.SceneManager.LoadDialogModel(_confirmDeleteDialog, req));

            if (_confirmDeleteDialog.IsOk())
            {
                yield return StartCoroutine(BbsService.RequestDelete(_ownerId, comment.post_id));
                // If the scene manager is already switching scenes because of an error, the
                // refresh is skipped.
                if (App.Global.SceneManager.IsErrorChangeScene)
                {
                    yield break;
                }
                yield return StartCoroutine(deleteAfterAction(comment));
            }

            yield return null;
        }

        /// <summary>
        /// The default post-delete step reloads the list through getBbsData; subclasses can replace
        /// it.
        /// </summary>
        protected virtual IEnumerator deleteAfterAction(BbsComment comment)
        {
            yield return StartCoroutine(getBbsData());
        }

        /// <summary>
        /// Finds the user for postBy without a request when it is the signed-in user or the already
        /// loaded board owner, and fetches anyone else. It then opens the status dialog with that
        /// user and the board owner id. A failed fetch opens nothing.
        /// </summary>
        private IEnumerator CoCallStatusPanel(int postBy)
        {
            if (_opened)
            {
                yield break;
            }
            User user = null;
            if (postBy == Global.UserService.OwnUser.uid)
            {
                user = Global.UserService.OwnUser;
            }
            else if (postBy == _ownerId)
            {
                // Reached only when postBy is the board owner and not the signed-in user, so
                // _isOther is true and _otherUser is whatever OnLoadCommon set.
                user = _otherUser;
            }
            else
            {
                yield return StartCoroutine(Global.UserService.RequestOtherUser(postBy.ToString()));
                user = Global.UserService.OtherUser;
                if (user == null)
                {
                    yield break;
                }
            }
            ControllerRequest req = ControllerRequest.Create(
                "User", user,
                "OwnerId", _ownerId);

            App.Global.SceneManager.InstantiateDialog(statusDialogController.gameObject, req);
            yield return 0;
        }

        private void TryBbsFuncTutorial()
        {
            // Passes tutorial id 11 and the root UI object to TutorialFuncManager.
            TutorialFuncManager.TryLoadDialogById(11, _root.gameObject);
        }

        /*=========================================================
         * ボタンイベントハンドラ
         =========================================================*/

        /// <summary>
        /// つぶやき一覧でステータスボタンを押した際のイベントハンドラ
        /// </summary>
        /// <param name="postBy">ステータスを確認したい人のID</param>
        private void CallStatusPanel(int postBy)
        {
            // Ignored while the picker is open, like the other board buttons.
            if (_opened)
            {
                return;
            }
            StartCoroutine(CoCallStatusPanel(postBy));
        }

        /// <summary>
        /// 投稿を削除する
        /// </summary>
        /// <param name="comment">Comment.</param>
        public void OnDelete(BbsComment comment)
        {
            // Ignored while the picker is open; otherwise the confirm and delete flow runs as a
            // coroutine.
            if (_opened)
            {
                return;
            }
            Debug.Log("OnDelete");
            StartCoroutine(CoDeleteConfirm(comment));
        }

        // Edit ボタンを押した時
        public void ShowToushScreenKeyboard()
        {
            if (_opened)
            {
                return;
            }
            // StampPickerDidCloseHandler reverses each step here. The flag is set last, after the
            // picker opens, and from then on the picker's events are handled.
            SetListViewColliderEnabled(false);
            _goCloseAreaButton.SetActive(true);
            buttonManager.Disable();
            StampPickerSetup();

            _opened = true;
        }

        #region デバック用 ランダム投稿機能
        /// <summary>
        /// デバック用　ランダム投稿処理
        /// </summary>
        private void RandomPost()
        {
            // Debug helper that does nothing until stamp groups are loaded, and draws stamps only
            // from the first group.
            if (BbsService.StampGroupList == null || BbsService.StampGroupList.Length == 0)
            {
                return;
            }
            var stamps = BbsService.StampGroupList[0].stamps;
            var stampLen = stamps.Length;
            // Range(0, 100) gives 0 to 99, so the values 0 to 50 (51 of 100) post a text such as
            // "test 437" with a number from 100 to 999. The remaining values post a random stamp.
            if (UnityEngine.Random.Range(0, 100) <= 50)
            {
                StartCoroutine(CoPostComment("test " + UnityEngine.Random.Range(100, 1000), 0));
            }
            else
            {
                StartCoroutine(CoPostComment(null, BbsService.StampGroupList[0].group_id, stamps[UnityEngine.Random.Range(0, stampLen)].stamp_id));
            }
            // Re-enables the buttons right after queueing the post, whether or not the post later
            // succeeds.
            buttonManager.Enable();
        }
        #endregion
    }
}
