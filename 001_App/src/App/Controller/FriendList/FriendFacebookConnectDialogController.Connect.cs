using System.Collections;

namespace App.Controller.FriendList {
	public partial class FriendFacebookConnectDialogController {
		/// <summary>
		/// Once Facebook is linked, accepts the Facebook friends and closes the dialog.
		/// </summary>
		private IEnumerator ConnectFacebookRoutine() {
			this.isRunning = false;
			yield return this.StartCoroutine (this.friendService.RequestFriendBulkaccept ());
			this.isConnected = true;
			Global.SceneManager.CloseDialog (this);
		}
	}
}
