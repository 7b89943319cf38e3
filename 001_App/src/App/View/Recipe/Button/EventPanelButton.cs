/*
 * OnClick, when the button is enabled and a controller exists, sends MethodName to that controller
 * with the assigned PanelController, or with no argument if none is set.
 */
namespace App.View.Recipe.Button
{
	using Common.Button;
	using Controller;
	using UnityEngine;

	public class EventPanelButton : ButtonBase
	{
		[SerializeField]
		protected PanelController panelControlle;
		public string MethodName;

		public void OnClick ()
		{
			if (IsEnabled ()) {
				ControllerBase controller = GetController ();
				if (controller != null) {
					if (panelControlle != null) {
						controller.SendMessage (MethodName, panelControlle);
					} else {
						controller.SendMessage (MethodName);
					}
				}
			}
		}
	}
}
