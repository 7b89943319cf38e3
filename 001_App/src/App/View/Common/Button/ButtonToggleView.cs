/*
 * Turns one button on or off: the TriggerButton and BoxCollider on this same object are enabled
 * together, and activeObj and inactiveObj are always shown opposite each other.
 */
using UnityEngine;

namespace App.View.Common.Button
{
	/// <summary>
	/// ボタンの有効・無効を切り替え、有効用・無効用の表示を出し分ける
	/// </summary>
	[RequireComponent(typeof(TriggerButton))]
	public class ButtonToggleView : ViewBase
	{
		[SerializeField]
		protected GameObject activeObj;

		[SerializeField]
		protected GameObject inactiveObj;

		protected bool isActive = true;

		/// <summary>
		/// Children are not touched, unlike ButtonManagerView.Toggle; missing components or objects
		/// are simply skipped.
		/// </summary>
		public void Switch(bool isActive)
		{
			this.isActive = isActive;
			TriggerButton button = GetComponent<TriggerButton>();
			if (button != null) {
				button.enabled = isActive;
			}
			BoxCollider box = GetComponent<BoxCollider>();
			if (box != null) {
				box.enabled = isActive;
			}
			if (activeObj != null) {
				activeObj.SetActive(isActive);
			}
			if (inactiveObj != null) {
				inactiveObj.SetActive(!isActive);
			}
		}
	}
}
