/*
 * Kitchen step that selects the qb_cook tutorial and keeps the base Finish.
 */
using UnityEngine;

namespace App.Controller.Tutorial.Dx
{
	public class TutorialDxQbKitchenController : TutorialKitchenController
	{
		#region 抽象メソッド実装
		protected override string GetTutorial ()
		{
			return "qb_cook";
		}
		#endregion
	}
}
