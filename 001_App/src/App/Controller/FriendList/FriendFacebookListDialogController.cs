/*
 * Lists facebook friends. Initializing clears the service's facebook paginator, loads page 1 at
 * the view's page size, and notifies bindings. Each page load requests that page and binds the
 * paginator to the view's bind path.
 */
using System.Collections;
using App.View.Common.Bind;

namespace App.Controller.FriendList {
	public class FriendFacebookListDialogController : FriendListBaseDialogController {
		protected override IEnumerator InitializeList() {
			if ( service.facebookPaginator != null ) {
				service.facebookPaginator.Clear();
			}

			yield return StartCoroutine( LoadList( 1, poolPaginatorView.perpage ) );
			Dispatcher.Notify();
		}

		protected override IEnumerator LoadList(int page, int perpage) {
			yield return StartCoroutine (service.RequestFriendFacebooklist (page, perpage));
			dispatcher.Set( poolPaginatorView.BindPath, service.facebookPaginator );
		}
	}
}
