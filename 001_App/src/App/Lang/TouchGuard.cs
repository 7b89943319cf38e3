using UnityEngine;

namespace App.Lang
{
	/// <summary>
	/// A screen-wide cover that swallows taps while an animation must not be interrupted. The
	/// one in the scene registers itself on Awake; GetInstance is null when the scene has none.
	/// </summary>
	public class TouchGuard : MonoBehaviour
	{
		private static TouchGuard instance;

		[SerializeField] protected GameObject guard;

		public static TouchGuard GetInstance()
		{
			return instance;
		}

		void Awake()
		{
			instance = this;
		}

		void OnDestroy()
		{
			if (instance == this) {
				instance = null;
			}
		}

		public void DisableTouch()
		{
			if (guard != null) {
				guard.SetActive(true);
			}
		}

		public void EnableTouch()
		{
			if (guard != null) {
				guard.SetActive(false);
			}
		}
	}
}
