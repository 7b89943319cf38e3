/*
 * My tutorial step that returns an empty tutorial key and otherwise inherits everything.
 */
using App.View;
using App.Model;
using App.Service;
using App.View.Common;

namespace App.Controller.Tutorial
{
	public class TutorialMy1Controller : TutorialMyController
	{
		protected override string GetTutorial ()
		{
			return string.Empty;
		}
	}
}
