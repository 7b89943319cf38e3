/*
 * Kitchen step for the cook tutorial that resets the shared step index to 0 before loading the
 * next scene.
 */
using UnityEngine;
using System.Collections;

namespace App.Controller.Tutorial.Dx
{
	public class TutorialDxKitchen1Controller : TutorialKitchenController 
	{
		#region 抽象メソッド実装
		protected override string GetTutorial ()
		{
			return "cook";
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
