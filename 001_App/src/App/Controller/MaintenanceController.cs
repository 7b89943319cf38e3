/*
 * Shows the maintenance screen. It binds the current app version, opens the maintenance dialog
 * with the same request after the load animation, and loads the Top scene when the app resumes.
 */
using Sy;
using System.Collections;
using UnityEngine;

namespace App.Controller {

public class MaintenanceController : SceneController
{
	[SerializeField]
	protected MaintenanceDialogController maintenanceDialog;
	private ControllerRequest request;

	public override IEnumerator Start()
	{
		// When the scene manager has not loaded this scene, Start runs the prepare, load and
		// load-animation steps itself, in that order.
		if(!loadCalled)
		{
			yield return PrepareLoad();
			yield return Load();
			yield return LoadAnimation(false);
		}
	}

	public override IEnumerator OnLoad(ControllerRequest request)
	{
		this.request = request;
		loadAnimationCompleted = OnLoadAnimationCompleted;

		Dispatcher.Set("CurrentVersion", SyServerConfig.CurrentAppVersion);
		Dispatcher.Notify();
		yield break;
	}

	private IEnumerator OnLoadAnimationCompleted()
	{
		Global.SceneManager.LoadDialog(maintenanceDialog, request);
		yield break;
	}
	
	void OnApplicationPause(bool isPause)
	{
		if (!isPause)
		{
			Global.SceneManager.LoadScene("Top", null);
		}
	}
}

}
