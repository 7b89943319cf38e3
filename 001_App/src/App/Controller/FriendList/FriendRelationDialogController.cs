/*
 * Shows the relation with another user and offers exactly one action: remove a friend, reject a
 * waiting request, or send a request. Each action runs a FriendListService call. On success it
 * updates otherUser locally and closes the dialog. If the service reported an error, it closes the
 * dialog and, after the close animation, opens the error dialog with the service message.
 */
using UnityEngine;
using System.Collections;
using App.Model;
using App.Service;
using App.View.Common;

namespace App.Controller.FriendList
{
    public class FriendRelationDialogController : DialogController
    {
        [SerializeField] FriendErrorDialogController friendErrorDialog;

        [SerializeField] UILabel label;

        [SerializeField] GameObject buttonRequest;
        [SerializeField] GameObject buttonRemove;
        [SerializeField] GameObject buttonReject;

        private User otherUser;
		private FriendListService service = new FriendListService();

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            // Clears any hook left from an earlier error, so a normal close does not open the
            // error dialog.
            this.unloadAnimationCompleted = null;

	        buttonRequest.SetActive(false);
            buttonRemove.SetActive(false);
            buttonReject.SetActive(false);

            otherUser = request.Get<User>("User");
            // Debug builds fall back to loading a fixed uid so the dialog can be tried without a
            // caller; release builds stop here with all buttons hidden.
            if (otherUser == null)
            {
                if (Debug.isDebugBuild)
                {
                    yield return StartCoroutine(Global.UserService.RequestOtherUser("1150", false));
                    otherUser = Global.UserService.OtherUser;
                }
                else
                {
                    yield break;
                }
            }

            ButtonControl();
        }

		void TryLoadErrorDialog(System.Action onSuccess)
		{
			// On error the close-animation hook points at OnUnloadAnimationCompleted, so the error
			// dialog appears only once this dialog has closed, and onSuccess is not run.
			if (service.has_error)
			{
				unloadAnimationCompleted = OnUnloadAnimationCompleted;
				Global.SceneManager.CloseDialog(this);
			}
			else
			{
				onSuccess.Invoke();
			}
		}

        void ButtonControl()
        {
            // Friend status is checked first, so a friend who also counts as waiting still gets
            // the remove button.
            if (otherUser.is_friend)
            {
                label.text = Localization.instance.Get("FriendRelationDialog_Lable_Remove");
                buttonRemove.SetActive(true);
            }
            else
            {
                if (otherUser.IsFriendWaiting())
                {
                    label.text = Localization.instance.Get("FriendRelationDialog_Lable_Reject");
                    buttonReject.SetActive(true);
                }
                else
                {
                    label.text = Localization.instance.Get("FriendRelationDialog_Lable_Request");
                    buttonRequest.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Opens the error dialog with the message from the last failed call before the base
        /// completion runs.
        /// </summary>
        protected override IEnumerator OnUnloadAnimationCompleted()
        {
            Global.SceneManager.InstantiateDialog(friendErrorDialog.gameObject, ControllerRequest.Create("Message", service.message));
            yield return StartCoroutine(base.OnUnloadAnimationCompleted());
        }

        IEnumerator OnRequest()
        {
	        // Colliders under the request button stay off while the request is in flight, so
	        // repeated taps cannot send it twice; they are turned back on after the result is
	        // handled.
	        foreach (var col in buttonRequest.GetComponentsInChildren<Collider>())
	        {
		        col.enabled = false;
	        }

			yield return StartCoroutine(service.RequestFriendRequest(otherUser.uid.ToString(), null));

	        // When the failure has already forced a scene change, nothing more is done; the same
	        // check follows each service call.
	        if (Global.SceneManager.IsErrorChangeScene)
		        yield break;
                
            TryLoadErrorDialog(() =>
			{
				otherUser.friend_status = "request";
				Global.SceneManager.CloseDialog(this);
			});

			foreach (var col in buttonRequest.GetComponentsInChildren<Collider>())
			{
				col.enabled = true;
			}
        }

        IEnumerator OnRemove()
        {
			yield return StartCoroutine(service.RequestFriendRemove(otherUser.uid.ToString()));

	        if (Global.SceneManager.IsErrorChangeScene)
		        yield break;
                
            TryLoadErrorDialog(() => 
			{
				otherUser.is_friend = false;
				Global.SceneManager.CloseDialog(this);
			});
        }

        IEnumerator OnReject()
        {
	        yield return StartCoroutine(service.RequestFriendReject(otherUser.uid.ToString()));

	        if (Global.SceneManager.IsErrorChangeScene)
				yield break;
                
            TryLoadErrorDialog(() =>
			{
				otherUser.friend_status = string.Empty;
				Global.SceneManager.CloseDialog(this);
			});
        }
    }
}
