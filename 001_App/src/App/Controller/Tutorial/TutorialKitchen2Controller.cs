/*
 * Kitchen tutorial step that returns an empty tutorial key and otherwise inherits everything.
 */
namespace App.Controller.Tutorial
{
	public class TutorialKitchen2Controller : TutorialKitchenController
	{
		protected override string GetTutorial ()
		{
			return string.Empty;
		}
	}
}
