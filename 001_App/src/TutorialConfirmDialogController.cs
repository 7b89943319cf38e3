/*
 * Dialog that shows the given nickname and keeps the clicked answer in Value before closing.
 */
using UnityEngine;
using System.Collections;
using App.Controller;
using static App.Global;

public class TutorialConfirmDialogController : DialogController
{
	protected bool value;
	
	public bool Value
	{ 
		get{return value;}
	}
	
	public override IEnumerator OnLoad (ControllerRequest request)
	{
		var name = request.Get<string>("Nickname");
		dispatcher.Set("Nickname", name);
		dispatcher.Notify();
		yield break;
	}
	
	public void OnClick(string result)
	{
		// Any text other than true or false leaves value false, since a failed TryParse writes
		// false.
		bool.TryParse(result, out value);
		SceneManager.CloseDialog(this);
	}
}
