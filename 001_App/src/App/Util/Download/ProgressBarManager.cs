using UnityEngine;

namespace App.Util.Download
{
	/// <summary>
	/// A progress bar made of the ProgressViews under it; Focus marks one of them as the current stage.
	/// </summary>
	public class ProgressBarManager : MonoBehaviour
	{
		public void Focus(ProgressView target)
		{
			foreach (ProgressView view in GetComponentsInChildren<ProgressView>(true))
			{
				view.SetFocus(view == target);
			}
		}
	}
}
