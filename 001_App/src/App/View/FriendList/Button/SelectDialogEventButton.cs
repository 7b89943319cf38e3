/*
 * When enabled and a controller is found, the button sends its configured MethodName to that
 * controller with its own GameObject, from which the receiver can read ButtonId and the TextView's
 * label.
 */
using UnityEngine;
using App.Controller;
using App.View.Common;
using App.View.Common.Button;

namespace App.View.FriendList.Button {
	public class SelectDialogEventButton : TriggerButton {
		[SerializeField]	protected string	MethodName;
		[SerializeField]	protected int		buttonId;
		[SerializeField]	protected TextView textView;
		
		public string LabelName {
			get { return textView.text; }
		}
		
		public int ButtonId {
			get { return buttonId; }
		}
		
		protected override void Execute()
		{
			if( IsEnabled() ) {
				ControllerBase controller = this.GetController();
				if( controller != null ) {
					controller.SendMessage( MethodName, this.gameObject );
				}
			}
		}
	}
}
