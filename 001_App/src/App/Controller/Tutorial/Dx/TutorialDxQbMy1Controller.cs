/*
 * First Qb My-scene step; finishing resets the shared step index to 0 and then loads the next
 * scene.
 */
using UnityEngine;
using System.Collections;

namespace App.Controller.Tutorial.Dx
{

	public class TutorialDxQbMy1Controller : TutorialDxQbMyControllerBase
	{		
		#region 抽象メソッド実装
		protected override string GetTutorial ()
		{
			return "qb_my_1";
		}
		#endregion

		#region 抽象メソッド実装
		override public IEnumerator Finish ()
		{
			TutorialStepController.index = 0;
			LoadNextScene();
			yield break;
		}
		#endregion
	}
}
