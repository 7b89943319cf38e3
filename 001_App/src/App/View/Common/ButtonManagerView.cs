/*
 * Enables or disables every TriggerButton and BoxCollider on this object and its children, and
 * shows enableObj or disableObj to match; IsEnable reports the last state set.
 */
using UnityEngine;
using App.View.Common.Button;

namespace App.View.Common
{
	/// <summary>
	/// ボタンの有効・無効を切り替える。無効の間は子のボタンとコライダーが止まり、表示も無効用に変わる
	/// </summary>
	public class ButtonManagerView : ViewBase
	{
		[SerializeField]
		protected GameObject enableObj;

		[SerializeField]
		protected GameObject disableObj;

		protected bool isEnable = true;

		public void Enable()
		{
			Toggle(true);
		}

		public void Disable()
		{
			Toggle(false);
		}

		public bool IsEnable()
		{
			return isEnable;
		}

		public void Toggle(bool enable)
		{
			isEnable = enable;
			// Inactive children are included, so buttons hidden at the time are switched too and
			// do not fall out of step when they reappear.
			foreach (TriggerButton button in GetComponentsInChildren<TriggerButton>(true)) {
				button.enabled = enable;
			}
			foreach (BoxCollider box in GetComponentsInChildren<BoxCollider>(true)) {
				box.enabled = enable;
			}
			if (enableObj != null) {
				enableObj.SetActive(enable);
			}
			if (disableObj != null) {
				disableObj.SetActive(!enable);
			}
		}
	}
}
