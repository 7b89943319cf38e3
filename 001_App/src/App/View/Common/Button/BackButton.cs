/*
 * On click, when enabled, sets the scene transition type from the string if one is present, then
 * goes back through the global history.
 */
using UnityEngine;
using App.View.Animation;

namespace App.View.Common.Button
{
	public class BackButton : ButtonBase
	{
		public string _transitionTypeStr;
		void OnClick ()
		{
			if (enabled)
			{
				if (_transitionTypeStr != null)
				{
					SceneAnimation.SetTransitionType(_transitionTypeStr);
				}
				Global.History.Back();
			}
		}
	}
}
