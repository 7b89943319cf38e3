/*
 * Top debug-tool scene: on load it stores the Sollevik UID, fetches the own user and publishes it
 * if present, then sets the title and notifies views once. OnGUI draws only when debug objects may
 * be displayed, and shows a return-to-main button in the FOXLTV menu state.
 */
using App.Service;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Controller.DebugTool;

namespace App.Controller.DebugTool
{
	public class DebugToolController : SceneController
	{
		public AlertDialogController Alert;

		public enum MenuState
		{
			MAIN,
			FOXLTV,
		}
		MenuState menuState = MenuState.MAIN;

		/// <summary>
		/// Title and Notify come after SetUser completes, so the single Notify carries the UID and
		/// user.
		/// </summary>
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			yield return StartCoroutine(SetUser());
			
			dispatcher.Set("Title", "デバッグツール");
			dispatcher.Notify();
		}

		public IEnumerator SetUser()
		{
			dispatcher.Set("SollevikUid", Sy.SyCert.SollevikUid);
			yield return Global.UserService.RequestOwnUser();
			
			// A failed fetch leaves "User" unset rather than storing null.
			if (Global.UserService.OwnUser != null)
			{
				dispatcher.Set("User", Global.UserService.OwnUser);
			}
		}
		

		void OnGUI()
		{
			if ( !Global.CanDisplayDebugObject ) {
				return;
			}

			switch ( menuState )
			{
			case MenuState.MAIN:
				break;

			case MenuState.FOXLTV:
				if (GUI.Button(new Rect(20,10, 380, 40), "メニュー復帰"))
				{
					menuState = MenuState.MAIN;
				}
				break;
			}
		}
	}
}
