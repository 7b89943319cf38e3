/*
 * My-scene tutorial step that only selects the load2 tutorial.
 */
using UnityEngine;

namespace App.Controller.Tutorial.Dx
{
	public class TutorialDxMy1Controller : TutorialMyController
	{
		#region 抽象メソッド実装
		protected override string GetTutorial ()
		{
			return "load2";
		}
		#endregion
	}
}
