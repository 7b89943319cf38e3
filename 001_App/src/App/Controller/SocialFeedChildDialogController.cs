/*
 * Child-comment dialog for a social feed. It hides the parent list while open, reloads the feed
 * for the parent comment's uid, and shows the list again on unload. Reopening it with the same
 * parent skips the reload, and a missing or non-parent comment unloads the dialog instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace App.Controller
{
	public class SocialFeedChildDialogController : DialogController {
		public SocialFeedController _feedController;
		
		protected BbsComment      _parentComment;
		protected SocialFeedListView _parentListView;

		public override IEnumerator OnLoad (ControllerRequest request) {
			_parentListView = request.Get<SocialFeedListView>("ParentListView");
			if(_parentListView != null) {
				_parentListView.gameObject.SetActive(false);
			}
			
			var parentComment = request.Get<BbsComment>("ParentComment");
			// _parentComment persists between loads, which makes this comparison possible.
			if(_parentComment != null && parentComment == _parentComment) {
				// 親コメントが同じならすでに表示されているはずなのでリロードしない
				yield break;
			}
			
			_parentComment = parentComment;
			if(_parentComment == null || !_parentComment.isParent()) {
				yield return Unload(false);
				yield break;
			}
			// The uid is added to the same request that the feed reload receives.
			request.Set("Uid", _parentComment.uid);
			yield return StartCoroutine(_feedController.ReloadCoroutine(request, true));
		}

	    public override IEnumerator OnUnload ()
	    {
			if(_parentListView != null) {
				_parentListView.gameObject.SetActive(true);
			}
			yield break;
	    }
	}
}
