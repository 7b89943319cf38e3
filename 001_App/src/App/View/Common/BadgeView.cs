/*
 * Shows a text on a UILabel, searching this object's children for the label on first use when none
 * is assigned.
 */
using UnityEngine;

namespace App.View.Common
{
	/// <summary>
	/// 数を出すバッジ
	/// </summary>
	public class BadgeView : MonoBehaviour
	{
		[SerializeField]
		protected UILabel label;

		public string LabelString
		{
			// Without any label, the getter gives an empty string and the setter does nothing.
			get { return Label() != null ? label.text : string.Empty; }
			set
			{
				if (Label() != null) {
					label.text = value;
				}
			}
		}

		private UILabel Label()
		{
			if (label == null) {
				label = GetComponentInChildren<UILabel>();
			}
			return label;
		}
	}
}
