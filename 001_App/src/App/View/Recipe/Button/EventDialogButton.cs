/*
 * When the button is enabled and a controller exists, calls MethodName on that controller by
 * SendMessage, passing the assigned DialogController as the argument if one is set and no argument
 * otherwise.
 */
namespace App.View.Recipe.Button
{
	using Common.Button;
	using Controller;
	using UnityEngine;

	public class EventDialogButton : TriggerButton
	{
		[SerializeField]
		protected DialogController dialogControlle;
		public string MethodName;

		protected override void Execute ()
		{
			if (!IsEnabled ()) {
				return;
			}

			ControllerBase controller = GetController ();
			if (controller != null) {
				if (dialogControlle != null) {
					controller.SendMessage (MethodName, dialogControlle);
				} else {
					controller.SendMessage (MethodName);
				}
			}
		}
	}
}
