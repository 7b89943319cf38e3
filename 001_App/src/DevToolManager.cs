/*
 * Debug menu actions. Its public methods load debug scenes, call server debug endpoints or local
 * services, and many report the outcome through the assigned AlertDialogController. Server calls
 * build on ServerConfig.ServerApiUrl and run as coroutines, and some actions refresh the own user
 * first so the uid or cache they touch is current.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Controller;
using App.Service;
using App.Prefs;
using App.Model;
using App.Util;

public class DevToolManager : MonoBehaviour {
	public AlertDialogController Alert;

	public GameObject sollevikUserRemoveConfirmDialogPrefab;

	public void LoadSyStampPicker() {
		Application.LoadLevel("SyStampPicker");
	}

	/// <summary>
	/// The message must be a decimal integer uid; any other text makes int.Parse throw
	/// FormatException.
	/// </summary>
	public void LoadToMyOtherById(string message) {
		App.Global.SceneManager.LoadScene("MyOther", ControllerRequest.Create(
			"Uid", int.Parse(message)
		));
	}

	public void RequestFriendRequest(string message) {
		FriendListService service = new FriendListService();
		// The request coroutine is started but not awaited, so the alert appears before the server
		// has answered.
		StartCoroutine(service.RequestFriendRequest(message));
		ShowAlertMessage("申請しました！");
	}

	public void RequestFriendAdd(string message) {
		FriendListService service = new FriendListService();
		StartCoroutine(service.RequestFriendAdd(message));
		ShowAlertMessage("友だちになりました！");
	}

	public void LoadStoryCinemaDebugScene() {
		App.Global.SceneManager.LoadScene("DebugStoryCinema");
	}

	public IEnumerator QuestAllDelete() {
		string url = ServerConfig.ServerApiUrl  + "/debug/deleteallquest";
		var client = new HttpClient();
		// The cache delete starts only after the server call has returned.
		yield return client.Execute(url);
		yield return StartCoroutine(DeleteUserQuestCache());
		ShowAlertMessage("完了");
	}

	public IEnumerator DeleteUserCache(GameObject sender) {
		// The cache key is the sender object's lowercased name: a button named Food clears the key
		// food.
		yield return StartCoroutine(DeleteCacheWild("misc", sender.name.ToLower()));
		ShowAlertMessage(sender.name+"キャッシュを削除しました");
	}

	public IEnumerator DeleteUserQuestCache() {
		yield return StartCoroutine(App.Global.UserService.RequestOwnUser());
		yield return StartCoroutine(DeleteCacheWild("misc", "quest"));
		ShowAlertMessage("完了");
	}
	
	public IEnumerator ResetUser() {
		App.Service.UserService user_service = new App.Service.UserService();
		yield return StartCoroutine(user_service.ResetUser());
		ShowAlertMessage("ユーザーをリセットしました\nアプリケーションを終了します");
		// The two-second pause keeps the alert on screen before the app quits.
		yield return new WaitForSeconds(2);
		Application.Quit();
	}

	public IEnumerator ChangeCurrentQuestStatusToNotAccept() {
		yield return StartCoroutine(App.Global.UserService.RequestOwnUser());
		string uid = App.Global.UserService.OwnUser.uid.ToString();
		// Example: uid 42 gives ServerApiUrl + "/debug/questnotaccept?uid=42".
		string url = string.Format ("{0}?{1}={2}", ServerConfig.ServerApiUrl + "/debug/questnotaccept", "uid", uid);
		var client = new HttpClient();
		yield return client.Execute(url);
		DebugResponse res = client.GetResult<DebugResponse>();
		ShowAlertMessage("クエスト報酬受け取り直前");
	}

	public IEnumerator ResetTutorial() {
		TutorialService service = new TutorialService();
		// The reset request is started but not awaited; only the two-second wait runs before Quit.
		StartCoroutine(service.RequestReset());
		ShowAlertMessage("チュートリアル状態をリセットしました\nアプリケーションを終了します");
		yield return new WaitForSeconds(2);
		Application.Quit();
	}

	public void ShowDirectiveTutorialStat() {
		var message = string.Empty;
		foreach (DirectiveTutorialManager.Type type in System.Enum.GetValues(typeof(DirectiveTutorialManager.Type))) {
			// Seen tutorials are wrapped in NGUI color markup so they stand out in the alert.
			var log = string.Format("{0} : {1}", type, !DirectiveTutorial.GetInstance().Get(type.ToString()) ? "not show" : "[E13D21]shown[-]");
			App.UnityWrap.Debug.Log(log);
			message += log + "\n";
		}
		ShowAlertMessage(message);
	}
	
	public void ResetDirectiveTutorial() {
		foreach (DirectiveTutorialManager.Type type in System.Enum.GetValues(typeof(DirectiveTutorialManager.Type))) {
			// Every Type name is deleted first, and the store is saved once afterwards.
			DirectiveTutorial.GetInstance().Delete(type.ToString());
		}
		DirectiveTutorial.GetInstance().Save();
		ShowAlertMessage("ディレクティブチュートリアルをリセットしました");
	}

	private void ShowAlertMessage(string msg) {
		// With no Alert assigned, or for a null message, nothing is shown.
		if (Alert != null && msg != null) {
            App.Global.SceneManager.LoadDialog(Alert, ControllerRequest.Create("Text", msg));
        }
	}

	private IEnumerator DeleteCache(string category, string key) {
		string url = ServerConfig.ServerApiUrl + "/debug/deletecachedata?category=" + category + "&key=" + key;
		var client = new HttpClient();
		yield return client.Execute(url);
	}

	private IEnumerator DeleteCacheWild(string category, string key) {
		// Unlike DeleteCache, this uses the wildcard endpoint; category and key go into the query
		// string exactly as given.
		string url = ServerConfig.ServerApiUrl + "/debug/rmcachewild?category=" + category + "&key=" + key;
		var client = new HttpClient();
		yield return client.Execute(url);
	}

	public void LoadDebugMioRoom() {
		App.Global.SceneManager.LoadScene("DebugMioRoom");
	}

	public class DebugResponse {
		public string message;		
		public string error;		
	}

	private IEnumerator RemoveSollevikUser() {
		// Acts only when the modal confirm dialog closes with OK. On successful deletion it starts
		// the local user reset, shows an alert and quits at once; on failure it only shows an
		// alert.
		System.Action<DialogController> callback = (DialogController controller) => {
			ConfirmDialogController ctr = controller as ConfirmDialogController;
			if (ctr != null && ctr.IsOk()) {
				var service = Sollevik.Service.GetService<Sollevik.IAdminService>();
				service.DeleteUser(() => {
					StartCoroutine(App.Global.UserService.ResetUser());
					ShowAlertMessage("Sollevik ユーザ削除に成功しました\nアプリケーションを終了します");
					Application.Quit();
				},(Sollevik.Error err) => {
					ShowAlertMessage("Sollevik ユーザ削除に失敗しました");
				});
			}
		};
		yield return StartCoroutine(App.Global.SceneManager.InstantiateDialogModal(sollevikUserRemoveConfirmDialogPrefab, null, null, callback));
	}
}
