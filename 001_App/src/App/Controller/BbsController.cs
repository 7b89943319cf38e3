/*
 * Loads and pages one user's comment board. OnLoad runs the shared setup, fetches the list from
 * _offset, and offers the board tutorial only when a list came back. getBbsData publishes the list
 * to the dispatcher and clears the unread count only on the signed-in user's own board. Older and
 * newer posts are fetched on demand, and _isBusy keeps only one fetch in flight at a time.
 */
using System.Collections;
using UnityEngine;
using App.Model;
using App.View.Bbs;
using App.Service;
using App.Util;
using App.Controller.My;

namespace App.Controller
{
    public class BbsController : BbsBaseController
    {
        public BbsCommentListView _bbsCommentListView;
        public int _offset = 0;

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            Debug.Log("test");
            yield return StartCoroutine(OnLoadCommon(request));

            yield return StartCoroutine(getBbsData());
            if (BbsService.CommentList == null)
            {
                yield break;
            }

            TryBbsFuncTutorial();
        }

        /// <summary>
        /// Lets the base class turn comment list touches off while the stamp picker is open.
        /// </summary>
        public override void SetListViewColliderEnabled(bool flag)
        {
            _bbsCommentListView.SetColliderEnabled(flag);
        }

        protected override IEnumerator getBbsData()
        {
            yield return StartCoroutine(BbsService.RequestList(_ownerId, _offset));

            if (BbsService.CommentList == null)
            {
                yield break;
            }

            Dispatcher.Set("CommentList", BbsService.CommentList);
            if (!_isOther)
            {
                // The unread count is cleared only when viewing the signed-in user's own board.
                MyController.ClearMyrstnBbsUnreadNum();
            }
            dispatcher.Notify();
        }

        private IEnumerator CoRetiveOldPost()
        {
            yield return StartCoroutine(BbsService.RequestOldList(_ownerId, -1));

            if (BbsService.OldCommentList == null)
            {
                _isBusy = false;
                yield break;
            }
            // Appends whatever older posts come back to the list view instead of replacing the
            // list.
            _bbsCommentListView.AddOldComments(BbsService.OldCommentList);
            // _isBusy is reset on both success and failure, so paging can continue.
            _isBusy = false;
            yield return null;
        }

        private IEnumerator CoRetriveNewPost()
        {
            // A refresh always asks from offset 0 and republishes the whole list before redrawing
            // the view.
            yield return StartCoroutine(BbsService.RequestList(_ownerId, 0));

            if (BbsService.CommentList == null)
            {
                _isBusy = false;
                yield break;
            }
            dispatcher.Set("CommentList", BbsService.CommentList);
            _bbsCommentListView.UpdateView();
            _isBusy = false;
            yield return null;
        }

        private void TryBbsFuncTutorial()
        {
            TutorialFuncManager.TryLoadDialogById(11, _root.gameObject);
        }


        /// <summary>
        /// 投稿を更に取得する
        /// </summary>
        public void RetriveOldPost()
        {
            // Returns at once while any fetch is running; the fetch coroutine clears the flag when
            // it ends.
            if (_isBusy)
            {
                return;
            }
            _isBusy = true;
            // Moves the stored offset back by 20 and clamps it at 0, so 30 becomes 10 and 10
            // becomes 0.
            _offset = Mathf.Max(_offset - 20, 0);
            StartCoroutine(CoRetiveOldPost());
        }

        /// <summary>
        /// 投稿リストの更新
        /// </summary>
        public void RetriveNewPost()
        {
            if (_isBusy)
            {
                return;
            }
            _isBusy = true;
            StartCoroutine(CoRetriveNewPost());
        }
    }
}
