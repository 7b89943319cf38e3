/*
 * Fills a popup list with the domain keys returned by a debug API service and shows the current
 * app domain. The full key-to-domain map is kept in a public property for other code to read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Service;
using App.Model;
using App.Controller;
using Sy;

public class  APIChangeController : App.Controller.SceneController
{
	[SerializeField]
	private UIPopupList apis;
	
	[SerializeField]
	public App.View.Common.TextView labelCurrentAPI;

	public Dictionary<string, string> domains { get; private set; }

	override public IEnumerator OnLoad(ControllerRequest request)
	{
		labelCurrentAPI.text = SyConfig.DomainApp;
		
		DebugApiService service = new DebugApiService ();
		yield return StartCoroutine (service.GetApis ());
		
		apis.items.Clear ();
		foreach (var domain in service.domains) {
			if (domain.Key == null) continue;
			apis.items.Add (domain.Key);
		}
		
		// domains is assigned only after the request coroutine finishes, so it stays null until
		// OnLoad has run past that yield.
		domains = service.domains;
		
		yield return 0;
	}
}
