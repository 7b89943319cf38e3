/*
 * Base for the My tutorial steps: it plays the BGM, requests NPC avatar 1, and publishes it to the
 * dispatcher as "Mio" before the base load.
 */
using System.Collections;
using App.View;
using App.Model;
using App.Service;
using App.View.Common;
using App.Util;
using Sy.Util;

namespace App.Controller.Tutorial
{
	public class TutorialMyController : TutorialStepController
	{
		protected override string GetTutorial ()
		{
			return string.Empty;
		}
		
		public override IEnumerator OnLoad ( ControllerRequest request )
		{
			SyAudio.PlayBGM ( "BGM_002" );
			
			AvatarService service = new AvatarService ();
			yield return StartCoroutine ( service.RequestNpc ( 1 ) );
			
			// Without an NPC avatar, the base OnLoad never runs and the load stops here.
			if( service.NpcAvatar == null )
			{
				yield break;
			}
			
			Dispatcher.Set ( "Mio", service.NpcAvatar );
			Dispatcher.Notify ();
			
			yield return StartCoroutine ( base.OnLoad ( request ) );
		}
	}
}
