/*
 * Final My tutorial step. Its Finish sends the tutorial-open request and loads the next scene only
 * if that request caused no error scene change.
 */
using System.Collections;
using App.View;
using App.Model;
using App.Service;
using App.View.Common;

namespace App.Controller.Tutorial
{
	public class TutorialMy3Controller : TutorialMyController
	{
		protected override string GetTutorial ()
		{
			return string.Empty;
		}
		
		public override IEnumerator Finish ()
		{
			TutorialService service = new TutorialService ();
			
			yield return StartCoroutine ( service.RequestOpen () );
			
			if ( Global.SceneManager.IsErrorChangeScene )
			{
				yield break;
			}
			
			LoadNextScene ();
		}
	}
}
