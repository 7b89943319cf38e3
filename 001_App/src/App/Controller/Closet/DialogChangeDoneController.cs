/*
 * A dialog with no setup of its own; its load yields once and ends.
 */
using System.Collections;

namespace App.Controller.Closet
{
	public class DialogChangeDoneController : DialogController
	{
		public DialogChangeDoneController()
		{
		}

		public override IEnumerator OnLoad(ControllerRequest request)
		{
			yield return 0;
		}
	}
}
