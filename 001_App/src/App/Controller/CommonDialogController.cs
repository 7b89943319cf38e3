/*
 * A dialog controller that adds nothing beyond an empty constructor.
 */
namespace App.Controller
{
	public class CommonDialogController : DialogController
	{
		public CommonDialogController()
		{
		}
	}
}
