/*
 * Shows the on object and hides off, or the reverse, depending on the value bound at BindPath.
 */
using UnityEngine;
using App.Model;
using App.View.Common.Bind;
using App.View.Common;

namespace App.View.Common.Bind
{
	public class BindSwitchView : BindSingleView
	{
		
		public GameObject on;
		public GameObject off;
		
		public override void UpdateView ()
		{
			object val = GetByPath (BindPath);
			bool showOn = false;
			// A bool decides directly; any other non-null value shows on, and null shows off.
			if(val is bool){
				showOn = (bool)val;
			}else{
				showOn = val != null;
			}
			
			if (showOn) {
				on.SetActive (true);
				off.SetActive (false);
			} else {
				on.SetActive (false);
				off.SetActive (true);
			}
		}
	}
}
