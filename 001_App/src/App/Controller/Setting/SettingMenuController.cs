/*
 * Settings menu scene. When the request's "Action" equals ProfileOpen, it adds a handler to
 * loadAnimationCompleted so the profile dialog opens after the load animation. It then checks
 * examination mode; when that is on, it hides every object in hideList and repositions the grid.
 */
using System.Collections.Generic;
using UnityEngine;
using App.Service;
using System.Collections;
using App.Util;

namespace App.Controller.Setting
{
	public class SettingMenuController : SceneController
	{
		[SerializeField]
		protected UIGrid grid;
		[SerializeField]
		protected GameObject settingProfilePrefab;
		public List<GameObject> hideList;
		
		protected SettingProfileService profileService = new SettingProfileService ();

		public override IEnumerator OnLoad (ControllerRequest request)
		{
			var actionType = request.Get<string> ("Action");
			if (actionType == CommonEnum.TransitionActionType.ProfileOpen.ToString())
			{
				loadAnimationCompleted += OnLoadAnimationCompletedShowProfile;
			}

			yield return StartCoroutine (profileService.RequestCheckExamination ());
			
			if (profileService.isExamination)
			{
				foreach (var go in hideList)
					go.SetActive(false);
				// Repositions the grid so the remaining items close the gaps left by the hidden
				// ones.
				grid.Reposition();
			}
		}
		
		protected IEnumerator OnLoadAnimationCompletedShowProfile()
		{
			// With no profile prefab assigned, the handler does nothing.
			if (settingProfilePrefab == null)
			{
				yield break;
			}
			Global.SceneManager.InstantiateDialog (settingProfilePrefab);
		}
	}
}
