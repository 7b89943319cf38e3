/*
 * Shows the cached recommended-friend list and passes row actions to the parent controller by
 * SendMessage. When a row asks to open a friend's dialog, this dialog closes first, and the uid is
 * forwarded only after its close animation finishes.
 */
using System.Collections;
using App.View.Common.Bind;

namespace App.Controller.FriendList
{
    public class FriendRecommendListDialogController : DialogController
    {

        [UnityEngine.SerializeField] protected BindPoolListView bindPoolListView;

        public override System.Collections.IEnumerator OnLoad(ControllerRequest request)
        {
            bindPoolListView._onPullToRefreshEvent = OnPullToRefreshEvent;
			bindPoolListView._onPullToGetEvent = OnPullToGetEvent;

			// After a close made to open a friend dialog, ClearOnDisabled is false, so the
			// reopened dialog skips publishing a fresh copy of recommendList; the flag is then set
			// back to true for later loads.
			if (bindPoolListView.ClearOnDisabled)
			{
				Dispatcher.Set("List", new System.Collections.Generic.List<App.Model.FriendList.Friend>(FriendListManager.recommendList));
				Dispatcher.Notify();
			}
			bindPoolListView.ClearOnDisabled = true;

            yield return 0;
        }

        void OnRequest(int uid)
        {
            ((UnityEngine.Component)GetParentController()).SendMessage("OnRequest", uid);
        }

        void OnLoadFriendDialog(int uid)
        {
            friendUid = uid;
            unloadAnimationCompleted = OnUnloadAnimationCompletedLoadFriendDialog;
            Global.SceneManager.CloseDialog(this);
        }

        IEnumerator OnUnloadAnimationCompletedLoadFriendDialog()
        {
            bindPoolListView.ClearOnDisabled = false;
            ((UnityEngine.Component)GetParentController()).SendMessage("OnLoadFriendDialog", friendUid);
            yield return 0;
        }

        int friendUid;

        IEnumerator OnPullToRefreshEvent()
        {
            yield break;
        }

        /// <summary>
        /// Paging only redraws the bound view; no further recommendations are fetched here.
        /// </summary>
        IEnumerator OnPullToGetEvent(int page)
        {
            bindPoolListView.UpdateView();
            yield break;
        }
    }
}
