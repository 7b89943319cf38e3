/*
 * Takes an inherit code and password and authorizes with them. On success it stores the session,
 * waits for the game login, closes, and sends "Go" to the scene controller unless "NoAction" was
 * set. On close, if "BackDialog" is still set, that dialog is loaded again with "Result" set to
 * InheritResult, which is false unless inheriting succeeded.
 */
using UnityEngine;
using App;
using App.Controller;
using System.Collections;
using App.View.Common;

public class InheritLoginDialogController : DialogController
{
	[SerializeField] protected TextView codeInput;
	[SerializeField] protected TextView passwordInput;
	[SerializeField] protected AlertDialogController alert;
	[HideInInspector] public DialogController backDialog;
	protected bool noAction;

  public bool InheritResult { get; protected set; }


	public override IEnumerator OnLoad(ControllerRequest request)
  {
	backDialog = request.Get<DialogController>("BackDialog");
	noAction = request.Get<bool>("NoAction");
    yield break;
  }

  protected override IEnumerator OnUnloadAnimationCompleted()
  {
	if(backDialog!= null)
	{
		ControllerRequest req = ControllerRequest.Create(new object[]{ "Result", InheritResult});
		Global.SceneManager.LoadDialog(backDialog, req);
	}
		
	yield return StartCoroutine(base.OnUnloadAnimationCompleted());
  }


	public void OnSubmit()
	{
		string code = ((codeInput != null) ? codeInput.text : string.Empty);
		// Uses Unity's object-to-bool check for a missing field.
		string password = ((passwordInput ? passwordInput.text : string.Empty));
		
		// Input made only of whitespace counts as empty and shows the alert without sending a
		// request.
		if (code.Trim().Length == 0 || password.Trim().Length == 0)
		{
			LoadAlertDialog();
			return;
		}

		AppInitialize.AuthorizeInterface().AuthorizeWithCode(
			code,
			password,
			LanguagePlugin.CurrentLanguage(),
			(session) => { StartCoroutine (OnSuccessInherit (session)); },
			() => { },
			(error) => {
				LoadAlertDialog();
				// On error the alert is shown and only the password field is cleared.
				Reset ();
			});
	}

	public void LoadAlertDialog()
	{
		Global.SceneManager.InstantiateDialog(alert.gameObject, null, UICamera.mainCamera.gameObject);
	}


	public void Reset()
	{
		passwordInput.text = string.Empty;
	}
	
	public IEnumerator OnSuccessInherit(Sollevik.Session session)
	{
		Global.bridgeSession = session;
		// The game's login with the new account ends before the scene goes on with it.
		yield return Sy.SyCert.Login ();
		AppInitialize.GetTerm();
		// Clearing backDialog before closing stops the close hook from loading it again.
		backDialog = null;
		InheritResult = true;
		 Global.SceneManager.CloseDialog(this);
		// With NoAction set, the dialog only closes.
		if(!noAction)sceneController.SendMessage("Go");
	}
}
