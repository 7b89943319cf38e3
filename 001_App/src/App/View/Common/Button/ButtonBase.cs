/*
 * Base button view whose IsEnabled requires three things: the component is enabled, its own flag
 * has been set in Start, and scene-wide touch input is enabled.
 */
using UnityEngine;
using App.Controller;
using App.Model;

namespace App.View.Common.Button
{
	public class ButtonBase : ViewBase
	{
		protected bool buttonEnabled;

		public override void Start()
		{
			buttonEnabled = true;
		}

		public override void UpdateView ()
		{
		}

		protected bool IsEnabled()
		{
			return enabled && buttonEnabled && Global.SceneManager.TouchEnabled();
		}
	}
}
