/*
 * Write-only properties that set the text of the serialized title and button labels, so both
 * labels must be assigned in the inspector.
 */
using UnityEngine;

namespace App.View.Common
{
	public class HeaderNavigation : MonoBehaviour
	{
		[SerializeField]
		private UILabel titleLabel;

		[SerializeField]
		private UILabel buttonLabel;

		public string TitleLabel { set { titleLabel.text = value; } }
		public string ButtonLabel { set { buttonLabel.text = value; } }

	}
}
