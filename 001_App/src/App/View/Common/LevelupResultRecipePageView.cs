/*
 * OnSwitch hides this recipe page by deactivating its GameObject.
 */
using UnityEngine;

namespace App.View.Common
{
	public class LevelupResultRecipePageView : ViewBase
	{
		public void OnSwitch()
		{
			gameObject.SetActive(false);
		}
	}
}
