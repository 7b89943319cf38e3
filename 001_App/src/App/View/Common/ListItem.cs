/*
 * Holds a list item's number and its serialized event button.
 */
using UnityEngine;

namespace App.View.Common
{
	public class ListItem : MonoBehaviour
	{
		public int number;
		public TargetControllerEventButton eventButton;
	}
}//end namespace
