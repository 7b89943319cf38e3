/*
 * Kitchen tutorial step that sends the own user's avatar to the dispatcher before the base load.
 * Setup places the avatar container at a fixed position, and once the load animation completes,
 * the container plays its appear animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Service;
using App.View;
using App.View.Common;
using App.View.Kitchen;
using App.Util;
using Sy;
using Sy.Util;

namespace App.Controller.Tutorial
{
	public class TutorialKitchenController : TutorialStepController
	{
		[SerializeField] protected MyAvatarContainerView myAvatarContainer;
		
		public override IEnumerator OnLoad ( ControllerRequest request )
		{
			// The callback is set before the base OnLoad runs.
			loadAnimationCompleted = new AnimationComplete ( OnAnimationCompleted );
			
			Dispatcher.Set ( "MyAvatar", Global.UserService.OwnUser.avatar );
			Dispatcher.Notify ();
			
			yield return StartCoroutine ( base.OnLoad ( request ) );
		}
		
		protected override void Setup ()
		{
			// The fixed spot lies left of and above the parent's origin.
			myAvatarContainer.transform.localPosition = new Vector3 ( -260f, 50f, 0f );
		}
		
		protected IEnumerator OnAnimationCompleted ()
		{
			yield return StartCoroutine ( myAvatarContainer.Appear () );
		}
		
		protected override string GetTutorial ()
		{
			return string.Empty;
		}
	}
}
