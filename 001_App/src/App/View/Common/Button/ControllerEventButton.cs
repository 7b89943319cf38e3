/*
 * Turns a button press into a SendMessage call on the controller from GetController, provided the
 * button is enabled and a controller is found.
 */
using UnityEngine;

namespace App.View.Common.Button
{
	public class ControllerEventButton : TriggerButton
	{
		public string MethodName;
		public string MethodNameSub;
		public string Argument;
		public bool SendGameobject;

		protected override void Execute()
		{
			if(IsEnabled())
			{
				App.Controller.ControllerBase controller = GetController();
				if(controller != null)
				{
					// The checks run in order: a non-empty Argument wins, then SendGameobject,
					// then MethodNameSub called with MethodName as its argument, and otherwise
					// MethodName with no argument. For example, an empty Argument with
					// SendGameobject true sends this GameObject.
					if(string.IsNullOrEmpty(Argument) == false)
					{
						controller.SendMessage(MethodName, Argument);
					} else if(SendGameobject)
					{
						controller.SendMessage(MethodName, this.gameObject);
					} else if(MethodNameSub != string.Empty && MethodNameSub != null)
					{
						controller.SendMessage(MethodNameSub, MethodName);
					} else
					{
						controller.SendMessage(MethodName);
					}
					
				}
			}
		}
	}
}
