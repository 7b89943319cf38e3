/*
 * Tab button that, while enabled, sends the configured methodName to the current controller and
 * passes itself, which carries the public type string.
 */
using UnityEngine;
using App.View.Common.Button;
using App.Controller;

namespace App.View.Closet
{
    public class MenuTabButtonView : TriggerButton
    {
        public string methodName;
		public string type;

        protected override void Execute()
        {
            if(IsEnabled())
            {
                ControllerBase controller = GetController();
                if (controller != null)
                    controller.SendMessage( methodName, this );
            }
        }
    }
}
