/*
 * Lists outgoing friend requests. InitializeList empties the requesting paginator, loads page 1
 * with the view's page size and notifies. LoadList fetches one page and binds the paginator to the
 * view's path.
 */
using System.Collections;

namespace App.Controller.FriendList
{
    public class FriendRequestListDialogController : FriendListBaseDialogController
    {
	    protected override IEnumerator InitializeList()
	    {
			if (service.requestingPaginator != null)
			{
				service.requestingPaginator.Clear();
			}

			yield return StartCoroutine(LoadList(1, poolPaginatorView.perpage));
		    Dispatcher.Notify();
	    }

	    protected override IEnumerator LoadList(int page, int perpage)
	    {
			yield return StartCoroutine(service.RequestFriendRequesting(page, perpage));
		    Dispatcher.Set(poolPaginatorView.BindPath, service.requestingPaginator);
	    }
    }
}
