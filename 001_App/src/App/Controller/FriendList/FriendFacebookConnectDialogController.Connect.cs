using System.Collections;

namespace App.Controller.FriendList {
	public partial class FriendFacebookConnectDialogController {
		/// <summary>
		/// Once Facebook is linked, accepts the Facebook friends and closes the dialog; friends accepted change the
		/// friend list, which reloads (FriendListController.FixedUpdate).
		/// </summary>
		private IEnumerator ConnectFacebookRoutine() {
			this.isRunning = false;
			yield return this.StartCoroutine (this.friendService.RequestFriendBulkaccept ());
			this.isConnected = true;
			if (this.friendService.acceptCount > 0) {
				FriendListManager.BulkAccept ();
			}
			Global.SceneManager.CloseDialog (this);
		}
	}
}
