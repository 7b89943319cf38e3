using UnityEngine;

namespace App.View.Common.Button
{
	/// <summary>
	/// Button that runs Execute on the touch event chosen by trigger; subclasses say what a press
	/// does.
	/// </summary>
	public class TriggerButton : ButtonBase
	{
		public enum Trigger
		{
			OnClick,
			OnPress,
			OnRelease,
		}

		public Trigger trigger = Trigger.OnClick;

		public override void Awake()
		{
			base.Awake();
		}

		protected void OnClick()
		{
			if (trigger == Trigger.OnClick) {
				Execute();
			}
		}

		protected void OnPress(bool isPressed)
		{
			if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)) {
				Execute();
			}
		}

		protected virtual void Execute()
		{
		}
	}
}
