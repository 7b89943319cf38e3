/*
 * Runs the boot sequence of the first scene. It resets three iPad unload flags, then loads version
 * masters, user masters and maintenance masters in that order. Unless maintenance mode is on, it
 * moves to the Transition scene with the saved uid, or to FirstOpening when none is stored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace App.Controller
{
	class AppController : SceneController
	{
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			App.AppDelegate.unloadedIPadMenu = false;
			App.AppDelegate.unloadedIPadLeft = false;
			App.AppDelegate.unloadedIPadRight = false;
			
			yield return StartCoroutine(Global.MasterService.LoadVersionMasters ());
			yield return StartCoroutine(Global.MasterService.TryGetUserVersionMasters ());
			yield return StartCoroutine(Global.MasterService.TryGetMaintenanceVersionMasters ());
			
			// When maintenance mode is set, no scene is loaded here.
			if (Global.IsMaintenanceMode == false) {
				string uid = PlayerPrefs.GetString("MyUID");
				if (!string.IsNullOrEmpty (uid)) {
					ControllerRequest req = ControllerRequest.Create("Uid", uid, "IsFirstLogin", true);
					App.Global.SceneManager.LoadScene("Transition", req);
				} else {
					App.Global.SceneManager.LoadScene("FirstOpening", null);
				}
			}
			yield return 0;
		}
	}
}
