using UnityEngine;

namespace App.Util.Download
{
	/// <summary>
	/// One stage of a progress bar; its focus object shows while it is the current stage.
	/// </summary>
	public class ProgressView : MonoBehaviour
	{
		[SerializeField] protected GameObject focus;

		public void SetFocus(bool isFocus)
		{
			focus.SetActive(isFocus);
		}
	}
}
