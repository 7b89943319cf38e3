/*
 * Lets the player choose how to take over an account: mail, Facebook or Twitter login, or a code
 * entry dialog. A successful login stores the session, starts the game login, closes this dialog
 * and sends "Go" to the scene controller. Choosing code queues InstantiateLoginDialog in
 * OpenSubDialog and closes; the unload hook then runs the queued action, so the login dialog opens
 * only after this one has closed.
 */
using UnityEngine;
using Global = App.Global;
using AppInitialize = App.AppInitialize;
using Controller = App.Controller;
using View = App.View;
using System.Collections;

public class InheritSelectDialogController : Controller.DialogController
{
  [SerializeField] protected GameObject inheritLoginDialog;

  public bool loginResult { get; protected set; }

  public override IEnumerator OnLoad(Controller.ControllerRequest request)
  {
	 // Clears any action queued during an earlier open.
	 OpenSubDialog = null;
	 yield break;
  }

  public void OnClickInherit(string arg)
  {
    // Any other argument does nothing.
    switch(arg)
    {
      case "mail":
		LoginToMail();
		break;
	  case "facebook":
	      LoginToFacebook();
		break;
	  case "twitter":
		LoginToTwitter();
		break;
      case "code":
	      LoadInheritLoginDialog();
	    break;
    }
  }

  public void LoadInheritLoginDialog()
  {
    // With no prefab set, the choice is ignored and the dialog stays open.
    if(inheritLoginDialog == null)
	  return;
	OpenSubDialog += InstantiateLoginDialog;
	 Global.SceneManager.CloseDialog(this);
  }

  public void LoginToMail()
  {
    AppInitialize.AuthorizeInterface().LoginByMailAddress(
      LanguagePlugin.CurrentLanguage(), (session) => { OnSuccessLogin(session); }, () => { }, (error) => { });
  }

  public void LoginToFacebook()
  {
    AppInitialize.AuthorizeInterface().LoginByFacebook(
      LanguagePlugin.CurrentLanguage(), (session) => { OnSuccessLogin(session); }, () => { }, (error) => { });
  }

  public void LoginToTwitter()
  {
    AppInitialize.AuthorizeInterface().LoginByTwitter(
      LanguagePlugin.CurrentLanguage(), (session) => { OnSuccessLogin(session); }, () => { }, (error) => { });
  }

  public void OnSuccessLogin(Sollevik.Session session)
  {
	 Global.bridgeSession = session;
	Sy.SyCert.Login ();
    AppInitialize.GetTerm();
	Global.SceneManager.CloseDialog(this);
	sceneController.SendMessage("Go");
  }

  public void OnError(Sollevik.Error error)
  {
  }

#region OPEN_SUB_DIALOG_KEY

	/// <summary>
	/// Actions to run once this dialog's close animation ends; only LoadInheritLoginDialog adds to
	/// it.
	/// </summary>
	private System.Action OpenSubDialog;

	protected override IEnumerator OnUnloadAnimationCompleted()
	{
		if(OpenSubDialog != null)
		{
			OpenSubDialog();
		}

		yield return StartCoroutine(base.OnUnload());
	}
	
	public void InstantiateLoginDialog()
	{
		// The login dialog is parented under this dialog's parent and receives this controller as
		// "BackDialog", so it can load this dialog again when it closes.
		Global.SceneManager.InstantiateDialog(
			inheritLoginDialog,
			Controller.ControllerRequest.Create(new object[]{ "BackDialog", this }),
			transform.parent.gameObject);
	}

#endregion
}
