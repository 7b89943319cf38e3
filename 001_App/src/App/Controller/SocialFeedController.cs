/*
 * Loads and shows a comment feed for an owner, and handles posting, liking, deleting, paging and
 * opening reply dialogs. The feed is either the top-level posts or, when the load request carries
 * a "ParentComment", the replies under that comment. Every server call goes through the service
 * returned by GetService. Each request coroutine runs to its end, and then the controller reads
 * that service's result members (isEmpty, hasNgWord, isAlreadyDeleted, LikeResult, CommentList),
 * so a read is only valid right after its own request. _isBusy keeps paging requests from
 * overlapping, and a nonzero _parentId marks reply mode. After the list changes, dispatcher.Notify
 * refreshes the bound views.
 */
namespace App.Controller {

    using System;
    using System.Collections;
    using System.Collections.Generic;

    using UnityEngine;

    using App.Controller;
    using App.Controller.Common;
    using App.Service;
    using App.Model;

    public class SocialFeedController : BbsBaseController {
        public SocialFeedListView _commentListView;
        public GameObject _emptyContent;

        /// <summary>
        /// Static, so every instance of this class shares one service, and OnLoad resets it. A
        /// subclass that declares its own static field and overrides GetService gets a separate
        /// one.
        /// </summary>
        protected static SocialFeedService _feedService;

        public BbsComment _parentComment;
        /// <summary>
        /// Set from the parent's post_id in getBbsData and zero otherwise. It is passed as the last
        /// argument of list and post requests, and it chooses the reply-mode branches in
        /// RequestPost, deleteAfterAction and OnCommentClick.
        /// </summary>
        protected int _parentId;

        // 子トークのPopUpController
        public SocialFeedChildDialogController _childDialog;

        public SocialFeedController()
            : base() {
        }

        /// <summary>
        /// Creates the service lazily on first use. It is virtual so a subclass can supply a
        /// different service type without changing any caller.
        /// </summary>
        public virtual SocialFeedService GetService() {
            if (_feedService == null) {
                _feedService = new SocialFeedService();
            }
            return _feedService;
        }

        /// <summary>
        /// Resets the shared service first so results from an earlier feed can't leak in, and hides
        /// the empty placeholder. "ParentComment" may be absent, and a null parent means the
        /// top-level feed. The common base load finishes before getBbsData runs.
        /// </summary>
        public override IEnumerator OnLoad(ControllerRequest request) {
            GetService().Reset();
            if (_emptyContent != null) {
                _emptyContent.SetActive(false);
            }
            this._parentComment = request.Get<BbsComment>("ParentComment");

            yield return StartCoroutine(this.OnLoadCommon(request));
            yield return StartCoroutine(this.getBbsData());
        }

        public override IEnumerator OnUnload() {
            Debug.Log("sf OnUnload");
            // The unread count is requested before base unload, so it runs while the controller
            // still exists.
            yield return SyGlobal.BeginCoroutine(this.GetUnreadNum(), false);
            yield return base.OnUnload();
        }

        public override void SetListViewColliderEnabled(bool flag) {
            _commentListView.SetColliderEnabled(flag);
        }

        /// <summary>
        /// Asks for comments older than the oldest one shown (minId). _isBusy, set by
        /// RetriveOldPost, is cleared on both the empty and the filled path, so paging can't get
        /// stuck.
        /// </summary>
        private IEnumerator CoRetiveOldPost() {
            yield return StartCoroutine(GetService().RequestOldList(this._ownerId, _commentListView.minId, _parentId));

            if (GetService().isEmpty) {
                this._isBusy = false;
                yield break;
            }

            _commentListView.AddOldComments(GetService().CommentList);
            this._isBusy = false;
        }

        /// <summary>
        /// Same as the older-comment fetch, but starts from the newest id shown (maxId) and adds
        /// the results on the new side.
        /// </summary>
        private IEnumerator CoRetriveNewPost() {
            yield return StartCoroutine(GetService().RequestNewList(this._ownerId, _commentListView.maxId, _parentId));

            if (GetService().isEmpty) {
                this._isBusy = false;
                yield break;
            }

            _commentListView.AddNewComments(GetService().CommentList);
            this._isBusy = false;
        }

        protected override IEnumerator getBbsData() {
            // Replies already come with the parent comment, so no request is made here;
            // _emptyContent is shown in this branch when the parent has no replies.
            if (_parentComment != null) {
                _parentId = _parentComment.post_id;
                this._commentListView.ResetComment();
                _commentListView.SetParent(_parentComment);
                if (_parentComment.child.Count == 0 && _emptyContent != null) {
                    _emptyContent.SetActive(true);
                }
            } else {
                // Top-level feed: the list was just cleared, so 0 is passed in place of a current
                // max id. If the result is empty, the placeholder is shown and the method exits
                // without calling Notify.
                _commentListView.ResetComment();
                yield return StartCoroutine(GetService().RequestNewList(this._ownerId, 0, _parentId));

                if (GetService().isEmpty) {
                    if (_emptyContent != null) {
                        _emptyContent.SetActive(true);
                    }
                    yield break;
                }

                _commentListView.AddNewComments(GetService().CommentList);
            }
            dispatcher.Notify();

        }

        /// <summary>
        /// Checks the outcome in a fixed order: NG word, deleted target, then any other empty
        /// result. The first two open an alert, and the third exits silently. The screen is changed
        /// only when none of them apply.
        /// </summary>
        protected override IEnumerator RequestPost(string message, int group_id, int stamp_id = 0) {
            yield return StartCoroutine(GetService().RequestPost(_ownerId, message, group_id, stamp_id, _parentId));

            // 投稿に失敗した理由がNGワード
            if (GetService().hasNgWord) {
                Global.SceneManager.InstantiateDialog(alertDialog.gameObject, ControllerRequest.Create(CONFIRM_DIALOG_LABEL_BIND, Localization.instance.Get("BbsScene_AlertDialog_AlertNGWord")));
                yield break;
            }

            // 投稿に失敗した理由が他ユーザーによる投稿先の削除
            if (GetService().isAlreadyDeleted) {
                Global.SceneManager.InstantiateDialog(alertDialog.gameObject, ControllerRequest.Create(CONFIRM_DIALOG_LABEL_BIND, Localization.instance.Get("BbsScene_AlertDialog_AlertAlreadyDeleted")));
                yield break;
            }

            // 投稿に失敗した理由がその他（404など）
            if (GetService().isEmpty) {
                yield break;
            }

            // 正常に投稿された時だけ画面を更新する
            if (_emptyContent != null) {
                _emptyContent.SetActive(false);
            }
            // The list is cleared and rebuilt. In reply mode the new reply is first appended to
            // the parent's child list, and the whole child list is then shown again, so the view
            // and the parent model stay in step.
            _commentListView.ResetComment();

            if (_parentId == 0) {
                // 親コメント
                _commentListView.AddNewComments(GetService().CommentList);
            } else {
                _parentComment.addChild(GetService().CommentList);
                _commentListView.AddNewComments(_parentComment.child);
            }
            
            // Started without waiting, so Notify below runs while the scroll animation plays.
            StartCoroutine(_commentListView.CoScrollAnimation());

            dispatcher.Notify();
        }

        // いいねを付ける通信
        public IEnumerator PostLike(BbsComment comment, Action onError) {
            // 開閉中、ロード中、返信であればやめる。
            if (_opened || _isBusy || !comment.isParent()) {
                // コイン演出を揺らしてやり直し
                onError();
                yield break;
            }

            yield return StartCoroutine(GetService().RequestPostLike(comment.post_id));

            // いいねを付けた時のエラー判定
            if (GetService().LikeResult) {
                // いいね成功時コメント演出
                comment.likeDone();
            } else {
                // コイン演出を揺らしてやり直し
                onError();
                // いいね済みと削除済み
                if (GetService().isAlreadyLiked) {
                    Global.SceneManager.InstantiateDialog(alertDialog.gameObject, ControllerRequest.Create(CONFIRM_DIALOG_LABEL_BIND, Localization.instance.Get("BbsScene_AlertDialog_AlertAlreadyLiked")));
                } else if (GetService().isAlreadyDeleted) {
                    Global.SceneManager.InstantiateDialog(alertDialog.gameObject, ControllerRequest.Create(CONFIRM_DIALOG_LABEL_BIND, Localization.instance.Get("BbsScene_AlertDialog_AlertAlreadyDeletedForLike")));
                }
            }
        }

        // 未読件数の取得
        protected virtual IEnumerator GetUnreadNum() {
            Debug.Log("unread");

            // 他のユーザーのページの際は、未読件数を取得しない
            if (_isOther) {
                yield break;
            }

            yield return SyGlobal.BeginCoroutine(GetService().RequestUnreadNum(), false);
        }



        /// <summary>
        /// Calls made while a request is running are dropped, not queued. The flag is set here,
        /// before the coroutine starts, and the coroutine clears it.
        /// </summary>
        public void RetriveOldPost() {
            if (_isBusy) {
                return;
            }

            _isBusy = true;
            StartCoroutine(CoRetiveOldPost());
        }

        public void RetriveNewPost() {
            if (_isBusy) {
                return;
            }

            _isBusy = true;
            StartCoroutine(CoRetriveNewPost());
        }

        /// <summary>
        /// In reply mode the comment is also removed from the parent's child list, so a later
        /// rebuild from that list does not bring it back. The placeholder appears once the view
        /// count reaches 0.
        /// </summary>
        protected override IEnumerator deleteAfterAction(BbsComment comment) {
            // 親削除時の動作
            if (_parentId != 0) {
                // 親がある場合は
                _parentComment.deleteChild(comment);
            }

            /* 表示の方は一緒 */
            _commentListView.DeleteComment(comment);
            if (_commentListView.listCount == 0 && _emptyContent != null) {
                _emptyContent.SetActive(true);
            }
            yield break;
        }

        // 子トークダイアログの表示処理
        public IEnumerator OnCommentClick(BbsComment comment) {
            // 開閉中、ロード中、返信、親コントローラなし、自分コメ、NPCのコメは開かない
            if (_opened || _isBusy || !comment.isParent() || _parentId != 0 || _childDialog == null || comment.isPostByMio || comment.isPostByNpc) {
                yield break;
            }

            // 未読の子トークがある場合は、既読処理を呼ぶ
            if ( !_isOther && comment.hasUnread() ) {
                // Finds the smallest post_id among the unread children, with 0 meaning none found
                // yet. Example: unread children 12, 9 and 15 give 9, so RequestReaded(parent, 9)
                // is sent. If no child is unread, no request is made.
                int min_post_id = 0;
                foreach (BbsComment c in comment.child) {
                    if (c.hasUnread()) {
                        if (min_post_id == 0 ||
                            min_post_id > c.post_id) {
                            min_post_id = c.post_id;
                        }
                    }
                }

                if (min_post_id > 0) {
                    yield return StartCoroutine(GetService().RequestReaded(comment.post_id, min_post_id));
                }
            }

            // The dialog receives both the comment and this list view, so both work on the same
            // objects.
            ControllerRequest req = ControllerRequest.Create(
                "ParentComment", comment,
                "ParentListView", _commentListView
            );

            Global.SceneManager.InstantiateDialog(_childDialog.gameObject, req);
        }
    }
}
