/*
 * Links the facebook provider. Loading gets the SNS manager and waits for its connected-provider
 * check. On connect, the dialog runs ConnectFacebookRoutine at once if the provider is already
 * connected; otherwise it asks the manager to add the provider. Success runs the same routine. An
 * error while the add is running closes the dialog and, once the unload animation ends, opens an
 * alert with a localized failure text.
 */
using System.Collections;
using App.View.Animation;
using UnityEngine;
using Sollevik;

namespace App.Controller.FriendList {
	public partial class FriendFacebookConnectDialogController : DialogController {
		[SerializeField]
		private AlertDialogController alertDialog;

		private App.Util.SNSManager manager;

		private bool isConnected;
		private string alertText;

		private bool isRunning;

		private App.Service.FriendListService friendService = new App.Service.FriendListService();

		public override IEnumerator OnLoad(ControllerRequest request) {
			// Cleared so that a normal close opens no alert; only OnError sets this hook.
			this.unloadAnimationCompleted = null;

			this.manager = App.Util.SNSManager.GetInstance ();
			yield return this.StartCoroutine (this.manager.ConnectedProvider ("facebook"));
		}

		protected override IEnumerator OnUnloadAnimationCompleted() {
			StartCoroutine (base.OnUnloadAnimationCompleted ());
			Global.SceneManager.InstantiateDialog (this.alertDialog.gameObject, ControllerRequest.Create (new object[2] {
				"Text", this.alertText
			}), null, null);
			yield break;
		}

		private void OnConnectFacebook() {
			if (this.manager.IsConnected ("facebook")) {
				this.StartCoroutine (ConnectFacebookRoutine ());
			} else {
				this.isRunning = true;
				// isRunning marks that an add request is pending, and OnError reacts only while it
				// is set.
				this.manager.Add ("facebook", new System.Action<Sollevik.Model> (this.OnSuccess), new System.Action<Sollevik.Error>(this.OnError));
			}
		}

		private void OnSuccess(Sollevik.Model model) {
			this.StartCoroutine (ConnectFacebookRoutine ());
		}

		private void OnError(Sollevik.Error error) {
			if (this.isRunning) {
				this.unloadAnimationCompleted = new AnimationComplete (this.OnUnloadAnimationCompleted);
				this.alertText = Localization.instance.Get ("FriendListScene_FacebookConnectDialog_Alert_Failed");
				Global.SceneManager.CloseDialog (this);
			}
		}

		/// <summary>
		/// Once disabled, the dialog ignores a later error and drops any pending alert hook.
		/// </summary>
		private void OnDisable() {
			this.isRunning = false;
			this.unloadAnimationCompleted = null;
		}
	}
}
