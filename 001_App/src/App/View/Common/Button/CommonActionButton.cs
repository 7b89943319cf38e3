/*
 * On click, calls the controller method named by the_name_of_action through reflection, passing
 * the_method_args.
 */
using UnityEngine;
using App.Controller;
using System;
using System.Reflection;

namespace App.View.Common.Button
{
	public class CommonActionButton : ButtonBase
	{
		public String the_name_of_action;
		public System.Object[] the_method_args;
		
		void OnClick ()
		{
			this.doAction();
		}

		private void doAction()
		{
			if(the_name_of_action == null)
				return;

			// InvokeMember looks the method up by name at run time, so a misspelt name fails only
			// when the button is clicked.
			Type t = (this.GetController()).GetType();
			t.InvokeMember(
				the_name_of_action,
				BindingFlags.InvokeMethod,
				null,
				controller,
				the_method_args	//引数
				);
		}
	}
}
